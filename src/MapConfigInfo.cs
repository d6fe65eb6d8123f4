/*
 * Holds the Map table as a lazily created singleton whose dictionary maps each ID to an immutable
 * MapConfig row. The rows come from a tab-separated file fetched through the streaming-assets
 * loader. They are parsed in its callback after three leading lines, with blank lines and repeated
 * IDs skipped. Every query first checks that the dictionary is non-empty, and otherwise starts the
 * load and returns null.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapConfig
{
	public readonly int ID;
	public readonly int RegionID;
	public readonly string Name;
	public readonly string AdventureGroup;
	/// <summary>
	/// Read as an integer from the fifth column, unlike AdventureGroup, which stays a raw string
	/// from the fourth.
	/// </summary>
	public readonly int PathfindingAdventure;
	public readonly string Describe;
	
	public MapConfig(int ID
						,int RegionID
						,string Name
						,string AdventureGroup
						,int PathfindingAdventure
						,string Describe
						)
	{
		this.ID = ID;
		this.RegionID = RegionID;
		this.Name = Name;
		this.AdventureGroup = AdventureGroup;
		this.PathfindingAdventure = PathfindingAdventure;
		this.Describe = Describe;
	}
}

public class MapConfigInfo : BaseTabConfigInfo
{
	private static MapConfigInfo m_instance;
    private bool m_loaded;
	private readonly Dictionary<int, MapConfig> m_datas = new Dictionary<int, MapConfig>();
	
    public MapConfigInfo()
    {
    }

    public static MapConfigInfo Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new MapConfigInfo();
            }
            return m_instance;
        }
    }

	public MapConfig GetDataByID(int id)
	{
		if(!CheckData())
		{
			return null;
		}
		if(!m_datas.ContainsKey(id))
        {
            // Looking up 7 when no row 7 exists logs the error and returns null; looking up 0
            // returns null silently.
            if(id != 0)
            {
                Debug.LogError(string.Format("Map表中不存在ID:{0}", id));
            }
			return null;
        }
		return m_datas[id];
	}

	public Dictionary<int, MapConfig> GetDatas()
	{
		if(!CheckData())
		{
			return null;
		}
		return m_datas;
	}

	bool CheckData()
    {
        if (m_datas.Count == 0)
        {
            Debug.LogError("Map表格未加载");
            LoadData();
            return false;
        }
        return true;
    }

    public void UnloadData()
    {
        // Resetting the flag as well as the rows is what allows LoadData to fetch the file again.
        m_datas.Clear();
        m_loaded = false;
    }

    public void LoadData()
    {
        if (m_loaded)
        {
            return;
        }
        m_loaded = true;
        if(m_datas.Count > 0)
        {
            return;
        }
        GameApp.Instance.SteamingAssetsLoader.Load(GamePathTool.GetStreamingAssetsPath(@"XMLConfig\Txt\Map.txt"), o =>
        {
            var www = (WWW)o;
			var contents = www.text.Split(new char[] { '\n' });
			// Index 3 is the fourth line, so the first three lines are never parsed as rows.
			for (int idx = 3; idx < contents.Length; ++idx)
			{
				//这里可能不能容错 导致结尾一行为空就会报错 所以做些完善 增加判空
				string linestr = contents[idx].Replace("\t", string.Empty);
				linestr = linestr.Replace("\r", string.Empty);
				if(string.IsNullOrEmpty(linestr)) continue;
				var values = contents[idx].Split(new char[] { '\t' });
                MapConfig data = new MapConfig(getint(values[0])
															,getint(values[1])
															,getstring(values[2])
															,getstring(values[3])
															,getint(values[4])
															,getstring(values[5])
															);
                if (m_datas.ContainsKey(data.ID))
                {
                    Debug.LogError("Map表ID重复,ID: " + data.ID);
                    continue;
                }
                m_datas.Add(data.ID, data);
			}
        });
    }
}
