using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The one game of the test run, started as the example starts it (the game keeps its state in
/// statics), with the player created once through the login screen. The console, where the game
/// logs, is read back per test.
/// </summary>
public static class Game
{
    static readonly StringWriter s_log = new StringWriter();
    public static readonly string StartScreen;
    public static readonly string StartLog;
    public static readonly string CreateScreen;
    public static readonly string CreateLog;

    static Game()
    {
        Console.SetOut(s_log);
        GameScene.Load();
        StartScreen = GameScene.Show();
        StartLog = TakeLog();
        Run("LoginView CreatePlayer");
        CreateScreen = GameScene.Show();
        CreateLog = TakeLog();
    }

    static string TakeLog()
    {
        string log = s_log.ToString();
        s_log.GetStringBuilder().Clear();
        return log;
    }

    public static PlayerData Player
    {
        get { return GameClient.Instance.PlayerData; }
    }

    /// <summary>
    /// Closes every open screen, makes a new player from origin 1 past the story's first two tips
    /// and shows the main screen.
    /// </summary>
    public static void NewPlayer()
    {
        foreach (GameObject screen in GameScene.Screens())
        {
            BaseView view = screen.GetComponent<BaseView>();
            if (view != null)
            {
                view.Close();
            }
        }
        Player.CreatePlayerByNew(1);
        Player.DynamicData.StroyData.CurStoryID = 2;
        Player.GetNewItem(401, 1);
        GameApp.Instance.UIManager.OpenView<MainView>();
        Run("wait 4");
        TakeLog();
    }

    /// <summary>
    /// The log since the last call.
    /// </summary>
    public static string Log
    {
        get { return TakeLog(); }
    }

    public static void Run(string command)
    {
        GameScene.Run(command);
    }

    public static T Find<T>(int index = 1) where T : MonoBehaviour
    {
        return (T)GameScene.Find(typeof(T).Name, index);
    }

    /// <summary>
    /// The text shown by the object at that path under the screen of that type.
    /// </summary>
    public static string Text<T>(string path) where T : MonoBehaviour
    {
        return Shown(Find<T>().gameObject, path).GetComponent<Text>().text;
    }

    public static GameObject Shown(GameObject root, string path)
    {
        foreach (string name in path.Split('/'))
        {
            Transform found = null;
            for (int i = 0; i < root.transform.childCount; i++)
            {
                if (root.transform.GetChild(i).name == name)
                {
                    found = root.transform.GetChild(i);
                }
            }
            root = found.gameObject;
        }
        return root;
    }

    public static bool Active<T>(string path) where T : MonoBehaviour
    {
        return Shown(Find<T>().gameObject, path).activeSelf;
    }

    /// <summary>
    /// From the main screen, buys the supply through the depot and starts exploring.
    /// </summary>
    public static void Explore(int supply)
    {
        Run("MainView ClickExploreBtn");
        Run("ExploreSetView OnClickSupplyBtn");
        Run("DepotView OnClickMenu " + supply);
        Run("DepotView OnClickConfirm");
        Run("ExploreSetView OnClickStartBtn");
    }
}
