// Stands in for the Unity player, not part of the game: builds what the game's scene holds,
// runs typed commands, steps frames and prints what a player would see.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class GameScene
{
    public const float FRAME_TIME = 0.05f;
    const int FRAMES_AFTER_COMMAND = 10;

    /// <summary>
    /// The scene: the UI root, GameApp, and the Test object with the debug scripts.
    /// </summary>
    public static void Load()
    {
        new GameObject("UI");
        new GameObject("GameApp").AddComponent<GameApp>();
        GameObject test = new GameObject("Test");
        test.AddComponent<TestScript>();
        test.AddComponent<CheckXmlData>();
        test.AddComponent<TT>().Img = test.AddComponent<Image>();
        Frame.Step(FRAME_TIME);
    }

    /// <summary>
    /// Runs one typed command, then steps frames.
    /// </summary>
    public static void Run(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float seconds;
        KeyCode key;
        if (words.Length == 2 && words[0] == "key" && Enum.TryParse(words[1], out key))
        {
            Frame.Step(FRAME_TIME, key);
        }
        else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], out seconds))
        {
            for (int i = 0; i < Math.Round(seconds / FRAME_TIME); i++)
            {
                Frame.Step(FRAME_TIME);
            }
            return;
        }
        else if (!Scroll(words) && !Invoke(words))
        {
            Console.WriteLine("Unknown command: " + command);
            return;
        }
        for (int i = 0; i < FRAMES_AFTER_COMMAND; i++)
        {
            Frame.Step(FRAME_TIME);
        }
    }

    /// <summary>
    /// scroll N: drags the list of the topmost screen that shows one up by N, as far as Unity's
    /// ScrollRect comes to rest: between the content's start and its length less the viewport's.
    /// </summary>
    static bool Scroll(string[] words)
    {
        float distance;
        if (words.Length != 2 || words[0] != "scroll" || !float.TryParse(words[1], out distance))
        {
            return false;
        }
        ScrollRect scrollRect = null;
        foreach (GameObject gameObject in ShownObjects())
        {
            ScrollRect shown = gameObject.GetComponent<ScrollRect>();
            scrollRect = shown != null && shown.enabled ? shown : scrollRect;
        }
        if (scrollRect == null)
        {
            return false;
        }
        RectTransform content = scrollRect.content;
        if (scrollRect.vertical)
        {
            float end = Math.Max(0, content.rect.height - scrollRect.viewport.rect.height);
            content.anchoredPosition = new Vector2(content.anchoredPosition.x, Math.Clamp(content.anchoredPosition.y + distance, 0, end));
        }
        return true;
    }

    static bool Invoke(string[] words)
    {
        int arg = 0;
        int index = 1;
        string[] typeAndIndex = words.Length > 0 ? words[0].Split(':') : new string[0];
        if (words.Length < 2 || words.Length > 3 || (words.Length == 3 && !int.TryParse(words[2], out arg))
            || (typeAndIndex.Length > 1 && !int.TryParse(typeAndIndex[1], out index)))
        {
            return false;
        }
        MonoBehaviour target = Find(typeAndIndex[0], index);
        MethodInfo method = target == null ? null : target.GetType().GetMethod(words[1], BindingFlags.Public | BindingFlags.Instance, null, words.Length == 3 ? new[] { typeof(int) } : Type.EmptyTypes, null);
        if (method == null)
        {
            return false;
        }
        try
        {
            method.Invoke(target, words.Length == 3 ? new object[] { arg } : null);
        }
        catch (TargetInvocationException e)
        {
            UnityEngine.Debug.LogException(e.InnerException);
        }
        return true;
    }

    /// <summary>
    /// The nth active component of that type, in screen order.
    /// </summary>
    public static MonoBehaviour Find(string typeName, int index = 1)
    {
        foreach (GameObject gameObject in ShownObjects())
        {
            foreach (MonoBehaviour component in gameObject.GetComponents<MonoBehaviour>())
            {
                if (component.enabled && component.GetType().Name == typeName && --index == 0)
                {
                    return component;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The open screens in sorting order, top last, then the Test object.
    /// </summary>
    public static List<GameObject> Screens()
    {
        List<GameObject> screens = new List<GameObject>();
        Transform ui = GameObject.Find("UI").transform;
        for (int i = 0; i < ui.childCount; i++)
        {
            if (ui.GetChild(i).gameObject.activeSelf)
            {
                screens.Add(ui.GetChild(i).gameObject);
            }
        }
        screens.Sort((a, b) => a.GetComponent<Canvas>().sortingOrder.CompareTo(b.GetComponent<Canvas>().sortingOrder));
        screens.Add(GameObject.Find("Test"));
        return screens;
    }

    static List<GameObject> ShownObjects()
    {
        List<GameObject> shown = new List<GameObject>();
        foreach (GameObject screen in Screens())
        {
            AddShown(screen, shown);
        }
        return shown;
    }

    static void AddShown(GameObject gameObject, List<GameObject> shown)
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        shown.Add(gameObject);
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            AddShown(gameObject.transform.GetChild(i).gameObject, shown);
        }
    }

    /// <summary>
    /// What a player sees and hears: the music, then each screen's active objects with their text
    /// or sprite.
    /// </summary>
    public static string Show()
    {
        StringBuilder sb = new StringBuilder();
        bool music = false;
        foreach (AudioSource source in GameObject.Find("GameApp").GetComponents<AudioSource>())
        {
            music |= source.loop && source.isPlaying;
        }
        sb.AppendLine("Music: " + (music ? "on" : "off"));
        foreach (GameObject screen in Screens())
        {
            sb.AppendLine("== " + screen.name);
            Show(screen, "  ", sb);
        }
        return sb.ToString();
    }

    static void Show(GameObject gameObject, string indent, StringBuilder sb)
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        Text text = gameObject.GetComponent<Text>();
        Image image = gameObject.GetComponent<Image>();
        string shown = text != null ? ": " + text.text.TrimEnd('\n').Replace("\n", "\n" + indent + "  | ")
            : image != null && image.overrideSprite != null ? " <" + image.overrideSprite.name + ">" : string.Empty;
        sb.AppendLine(indent + gameObject.name + shown);
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            Show(gameObject.transform.GetChild(i).gameObject, indent + "  ", sb);
        }
    }
}
