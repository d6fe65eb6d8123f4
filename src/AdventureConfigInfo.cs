/*
 * Loads the Adventure tab-separated table into a lazily created singleton and serves its rows as
 * immutable AdventureConfig objects keyed by ID. LoadData asks the game's streaming-assets loader
 * for the file and fills the dictionary inside the loader callback. That callback skips the three
 * leading lines, blank lines and repeated IDs. GetDataByID and GetDatas both pass through
 * CheckData, which treats an empty dictionary as unloaded, starts LoadData and returns null for
 * that call. UnloadData empties the table and clears the flag, so the next LoadData reads the file
 * again.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One row of the table. Every field is readonly and set only in the constructor, so a row never
/// changes after parsing.
/// </summary>
public class AdventureConfig
{
	public readonly int ID;
	public readonly int Type;
	public readonly string Enforcement;
	public readonly int BasicWeight;
	public readonly string WeightAddition;
	public readonly string PlanGroup;
	public readonly string Describe;
	
	public AdventureConfig(int ID
						,int Type
						,string Enforcement
						,int BasicWeight
						,string WeightAddition
						,string PlanGroup
						,string Describe
						)
	{
		this.ID = ID;
		this.Type = Type;
		this.Enforcement = Enforcement;
		this.BasicWeight = BasicWeight;
		this.WeightAddition = WeightAddition;
		this.PlanGroup = PlanGroup;
		this.Describe = Describe;
	}
}

public class AdventureConfigInfo : BaseTabConfigInfo
{
	private static AdventureConfigInfo m_instance;
    /// <summary>
    /// Set as soon as a load is requested, not when rows arrive, so a second request returns early.
    /// Only UnloadData resets it.
    /// </summary>
    private bool m_loaded;
	private readonly Dictionary<int, AdventureConfig> m_datas = new Dictionary<int, AdventureConfig>();
	
    public AdventureConfigInfo()
    {
    }

    public static AdventureConfigInfo Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new AdventureConfigInfo();
            }
            return m_instance;
        }
    }

	public AdventureConfig GetDataByID(int id)
	{
		// On an empty table this returns null even though CheckData has just requested the load.
		// Callers get rows only after the loader callback has filled the dictionary.
		if(!CheckData())
		{
			return null;
		}
		if(!m_datas.ContainsKey(id))
        {
            // A missing ID 0 yields null without an error log. Any other missing ID is logged.
            if(id != 0)
            {
                Debug.LogError(string.Format("Adventure表中不存在ID:{0}", id));
            }
			return null;
        }
		return m_datas[id];
	}

	public Dictionary<int, AdventureConfig> GetDatas()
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
            Debug.LogError("Adventure表格未加载");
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
        if (m_loaded)
        {
            return;
        }
        m_loaded = true;
        if(m_datas.Count > 0)
        {
            return;
        }
        GameApp.Instance.SteamingAssetsLoader.Load(GamePathTool.GetStreamingAssetsPath(@"XMLConfig\Txt\Adventure.txt"), o =>
        {
            var www = (WWW)o;
			var contents = www.text.Split(new char[] { '\n' });
			// Data rows start at the fourth line; the first three lines are never parsed.
			for (int idx = 3; idx < contents.Length; ++idx)
			{
				//这里可能不能容错 导致结尾一行为空就会报错 所以做些完善 增加判空
				string linestr = contents[idx].Replace("\t", string.Empty);
				linestr = linestr.Replace("\r", string.Empty);
				// A line holding only tabs and carriage returns, such as "\t\t\r", strips to empty
				// and is skipped.
				if(string.IsNullOrEmpty(linestr)) continue;
				var values = contents[idx].Split(new char[] { '\t' });
                AdventureConfig data = new AdventureConfig(getint(values[0])
															,getint(values[1])
															,getstring(values[2])
															,getint(values[3])
															,getstring(values[4])
															,getstring(values[5])
															,getstring(values[6])
															);
                // On a repeated ID the first row read stays and later ones are only logged.
                if (m_datas.ContainsKey(data.ID))
                {
                    Debug.LogError("Adventure表ID重复,ID: " + data.ID);
                    continue;
                }
                m_datas.Add(data.ID, data);
			}
        });
    }
}
