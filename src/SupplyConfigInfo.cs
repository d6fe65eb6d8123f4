/*
 * Reads the supply table from a tab-separated StreamingAssets file, one immutable SupplyConfig per
 * row, into a dictionary keyed by ID behind a lazily created shared instance. Loading is
 * asynchronous: LoadData requests the file and the callback parses the rows later. Until then,
 * GetDataByID and GetDatas return null and trigger the load if no rows are present yet.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class SupplyConfig
{
    public readonly int ID;
    public readonly string Name;
    public readonly string Icon;
    public readonly int Price;
    public readonly int Weight;
    public readonly int Number;
    public readonly string Describe;
    public SupplyConfig (int ID , string Name , string Icon , int Price , int Weight , int Number , string Describe )
    {
        this.ID = ID;
        this.Name = Name;
        this.Icon = Icon;
        this.Price = Price;
        this.Weight = Weight;
        this.Number = Number;
        this.Describe = Describe;
    }
}

public class SupplyConfigInfo : BaseTabConfigInfo
{
    private static SupplyConfigInfo m_instance = null;
    public static SupplyConfigInfo Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new SupplyConfigInfo();
            }

            return m_instance;
        }
    }

    private bool m_loaded = false;
    readonly Dictionary<int, SupplyConfig> m_datas = new Dictionary<int, SupplyConfig>();
    public SupplyConfig GetDataByID(int id)
    {
        if (!CheckData())
            return null;

        if (!m_datas.ContainsKey(id))
        {
            if (id != 0)
                Debug.LogError(string.Format("Supply表中不存在ID:{0}", id));
            return null;
        }

        return m_datas[id];
    }

    public Dictionary<int, SupplyConfig> GetDatas()
    {
        if (!CheckData())
            return null;

        return m_datas;
    }

    bool CheckData()
    {
        if (m_datas.Count == 0)
        {
            Debug.LogError("Supply表格未加载");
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
        if (m_loaded) return;

        m_loaded = true;
        if (m_datas.Count > 0) return;
        GameApp.Instance.SteamingAssetsLoader.Load(GamePathTool.GetStreamingAssetsPath("XMLConfig\\Txt\\Supply.txt"), (o) =>
        {
            WWW r = (WWW)o;
            string[] values = r.text.Split('\n');
            // Starts at index 3, so the first three lines of the file are never parsed as rows.
            for (int i = 3; i < values.Length; i++)
            {
                // Tabs and carriage returns are stripped only for the emptiness test, so a line of
                // just tabs such as "\t\t\r" becomes empty and is skipped. The parsing below still
                // splits the untouched line.
                string strLine = values[i].Replace("\t", string.Empty);
                strLine = strLine.Replace("\r", string.Empty);
                if (string.IsNullOrEmpty(strLine))
                    continue;
                string[] split = values[i].Split('\t');
                // Columns are read by position: 0 ID, 1 Name, 2 Icon, 3 Price, 4 Weight, 5 Number,
                // 6 Describe. A row with fewer than seven cells throws IndexOutOfRangeException.
                SupplyConfig temp = new SupplyConfig(getint(split[0]), getstring(split[1]), getstring(split[2]), getint(split[3]), getint(split[4]), getint(split[5]), getstring(split[6]));
                if (m_datas.ContainsKey(temp.ID))
                {
                    Debug.LogError("Supply表ID重复,ID: " + temp.ID);
                    continue;
                }
                m_datas.Add(temp.ID, temp);
            }
        });
    }
}
