/*
 * Holds the treasure table, where each row of a tab-separated StreamingAssets file becomes a
 * read-only TreasureConfig with name, icon, upper limit, treasure map ID and description. The rows
 * are stored by ID in a dictionary behind a lazily created shared instance. LoadData fetches the
 * file asynchronously and parses it in the callback, and until rows exist, lookups return null and
 * trigger the load.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class TreasureConfig
{
    public readonly int ID;
    public readonly string Name;
    public readonly string Icon;
    public readonly int UpperLimit;
    public readonly int TreasureMapID;
    public readonly string Describe;
    public TreasureConfig (int ID , string Name , string Icon , int UpperLimit , int TreasureMapID , string Describe )
    {
        this.ID = ID;
        this.Name = Name;
        this.Icon = Icon;
        this.UpperLimit = UpperLimit;
        this.TreasureMapID = TreasureMapID;
        this.Describe = Describe;
    }
}

public class TreasureConfigInfo : BaseTabConfigInfo
{
    private static TreasureConfigInfo m_instance = null;
    public static TreasureConfigInfo Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new TreasureConfigInfo();
            }

            return m_instance;
        }
    }

    private bool m_loaded = false;
    readonly Dictionary<int, TreasureConfig> m_datas = new Dictionary<int, TreasureConfig>();
    public TreasureConfig GetDataByID(int id)
    {
        if (!CheckData())
            return null;

        if (!m_datas.ContainsKey(id))
        {
            if (id != 0)
                Debug.LogError(string.Format("Treasure表中不存在ID:{0}", id));
            return null;
        }

        return m_datas[id];
    }

    public Dictionary<int, TreasureConfig> GetDatas()
    {
        if (!CheckData())
            return null;

        return m_datas;
    }

    bool CheckData()
    {
        if (m_datas.Count == 0)
        {
            Debug.LogError("Treasure表格未加载");
            LoadData();
            return false;
        }

        return true;
    }

    public void UnloadData()
    {
        m_datas.Clear();
        m_loaded = false;
    }

    public void LoadData()
    {
        // m_loaded is set before the asynchronous read finishes, so calls made while the file is
        // in flight return at once instead of starting another request.
        if (m_loaded) return;

        m_loaded = true;
        if (m_datas.Count > 0) return;
        GameApp.Instance.SteamingAssetsLoader.Load(GamePathTool.GetStreamingAssetsPath("XMLConfig\\Txt\\Treasure.txt"), (o) =>
        {
            WWW r = (WWW)o;
            string[] values = r.text.Split('\n');
            // Indexes 0 to 2 of the file's lines are skipped, so rows start at index 3.
            for (int i = 3; i < values.Length; i++)
            {
                string strLine = values[i].Replace("\t", string.Empty);
                strLine = strLine.Replace("\r", string.Empty);
                // A line of only tabs and carriage returns, such as "\t\t\r", counts as blank and
                // is skipped.
                if (string.IsNullOrEmpty(strLine))
                    continue;
                string[] split = values[i].Split('\t');
                // Six columns are read by position: ID, Name, Icon, UpperLimit, TreasureMapID,
                // Describe. An empty numeric cell becomes 0 through getint, and a non-numeric one
                // throws FormatException.
                TreasureConfig temp = new TreasureConfig(getint(split[0]), getstring(split[1]), getstring(split[2]), getint(split[3]), getint(split[4]), getstring(split[5]));
                if (m_datas.ContainsKey(temp.ID))
                {
                    Debug.LogError("Treasure表ID重复,ID: " + temp.ID);
                    continue;
                }
                m_datas.Add(temp.ID, temp);
            }
        });
    }
}
