/*
 * Static helpers shared by UI and player code: gold display, click sound, popups, parsing of
 * delimited config strings and sprite loading from Resources.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CommonTool
{
    public static string GetPlayerGoldNumber()
    {
        // Gold above 99999 is shown as "99999+"; 99999 itself still prints in full.
        return GameClient.Instance.PlayerData.DynamicData.Gold > 99999 ? "99999+" : 
            GameClient.Instance.PlayerData.DynamicData.Gold.ToString();
    }

    public static void ClickSoundEffect()
    {
        GameApp.Instance.AudioManager.PlayClickSoundEffect();
    }

    public static void ShowPop(string str) 
    {
        GameApp.Instance.UIManager.OpenView<PopView>(str);
    }

    private static int Str2Int(string str)
    {
        int result = 0;
        // TryParse leaves result at 0 on failure, so a bad token logs an error and becomes 0
        // instead of throwing.
        if (!int.TryParse(str, out result))
        {
            Debug.LogError("字符串转换数字不正确，str:"+str);
        }

        return result;
    }

    public static int[] GetIntArray4String(string str, char splitChar)
    {
        if (string.IsNullOrEmpty(str))
            return new int[0];
        string[] arr = str.Split(splitChar);
        // Example: "3,5" split on ',' gives {3, 5}; an empty or null string gives an empty array.
        return Array.ConvertAll(arr, Str2Int);
    }

    public static string[] SplitDatasString(string data, char splitChar)
    {
        if (string.IsNullOrEmpty(data))
            return new string[0];
        return data.Split(splitChar);
    }

    public static int GetRandomByLimitString(string limitStr)
    {
        if (string.IsNullOrEmpty(limitStr))
            return 0;

        int[] datas = GetIntArray4String(limitStr, ',');
        // Unity's int Range excludes the upper bound, so "1,5" yields a value from 1 to 4.
        return UnityEngine.Random.Range(datas[0], datas[1]);
    }

    public static Sprite GetUISprite(string path)
    {
        UnityEngine.Object obj = Resources.Load(string.Format("UI/{0}", path), typeof(Sprite));
        return obj as Sprite;
    }
}
