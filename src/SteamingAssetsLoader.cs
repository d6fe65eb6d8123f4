/*
 * Downloads a URL in a coroutine and passes the finished WWW, as an object, to the callback, then
 * disposes it; Load itself always returns null.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// REMARK 资源加载器
/// </summary>
public class SteamingAssetsLoader : MonoBehaviour
{
    public GameObject Load(string url,Action<object> action)
    {
        StartCoroutine(LoadWWW(url, action));
        return null;
    }

    IEnumerator LoadWWW(string url,Action<object> action)
    {
        using (WWW www = new WWW(url))
        {
            yield return www;
            action(www);
        }
    }
}
