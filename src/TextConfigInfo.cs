/*
 * Loads the text table, which maps an ID to an Info string, from a tab-separated StreamingAssets
 * file into a dictionary held by a lazily created shared instance. The file arrives
 * asynchronously, so while the dictionary is still empty GetDataByID and GetDatas return null and
 * start LoadData. They give real rows only once the callback has run.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class TextConfig
{
    public readonly int ID;
    public readonly string Info;
    public TextConfig (int ID , string Info )
    {
        this.ID = ID;
        this.Info = Info;
    }
}

public class TextConfigInfo : BaseTabConfigInfo
{
    private static TextConfigInfo m_instance = null;
    public static TextConfigInfo Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new TextConfigInfo();
            }

            return m_instance;
        }
    }

    private bool m_loaded = false;
    readonly Dictionary<int, TextConfig> m_datas = new Dictionary<int, TextConfig>();
    public TextConfig GetDataByID(int id)
    {
        if (!CheckData())
            return null;

        // Returns null for an unknown ID; only nonzero IDs are logged as missing.
        if (!m_datas.ContainsKey(id))
        {
            if (id != 0)
                Debug.LogError(string.Format("Text表中不存在ID:{0}", id));
            return null;
        }

        return m_datas[id];
    }

    public Dictionary<int, TextConfig> GetDatas()
    {
        if (!CheckData())
            return null;

        return m_datas;
    }

    bool CheckData()
    {
        if (m_datas.Count == 0)
        {
            Debug.LogError("Text表格未加载");
            LoadData();
            return false;
        }

        return true;
    }

    public void UnloadData()
    {
        m_datas.Clear();
        // Clearing the flag lets a later LoadData request the file again.
        m_loaded = false;
    }

    public void LoadData()
    {
        if (m_loaded) return;

        m_loaded = true;
        // Prevents a second read when rows are already present.
        if (m_datas.Count > 0) return;
        GameApp.Instance.SteamingAssetsLoader.Load(GamePathTool.GetStreamingAssetsPath("XMLConfig\\Txt\\Text.txt"), (o) =>
        {
            WWW r = (WWW)o;
            string[] values = r.text.Split('\n');
            for (int i = 3; i < values.Length; i++)
            {
                string strLine = values[i].Replace("\t", string.Empty);
                strLine = strLine.Replace("\r", string.Empty);
                if (string.IsNullOrEmpty(strLine))
                    continue;
                string[] split = values[i].Split('\t');
                // Column 0 is the ID and column 1 the text. getstring drops the trailing carriage
                // return, so the line "5\tHello\r" yields ID 5 with Info "Hello".
                TextConfig temp = new TextConfig(getint(split[0]), getstring(split[1]));
                if (m_datas.ContainsKey(temp.ID))
                {
                    Debug.LogError("Text表ID重复,ID: " + temp.ID);
                    continue;
                }
                m_datas.Add(temp.ID, temp);
            }
        });
    }
}
