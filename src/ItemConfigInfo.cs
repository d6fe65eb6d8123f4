/*
 * Builds the Item table as a singleton dictionary of immutable ItemConfig rows keyed by ID, parsed
 * from a tab-separated file. LoadData requests the file once and parses in the loader callback: it
 * skips three leading lines and blank lines, converts ten fields per row and drops repeated IDs
 * with a log. Both query methods call CheckData first. On an empty table CheckData logs, starts
 * the load and makes the query return null.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemConfig
{
	public readonly int ID;
	public readonly string Name;
	public readonly string Icon;
	/// <summary>
	/// Parsed with getbool from the fourth column, as TreasureItem is from the fifth.
	/// </summary>
	public readonly bool Stackable;
	public readonly bool TreasureItem;
	public readonly int Price;
	public readonly int Sell;
	public readonly string Properties;
	public readonly string Skill;
	public readonly string Describe;
	
	public ItemConfig(int ID
						,string Name
						,string Icon
						,bool Stackable
						,bool TreasureItem
						,int Price
						,int Sell
						,string Properties
						,string Skill
						,string Describe
						)
	{
		this.ID = ID;
		this.Name = Name;
		this.Icon = Icon;
		this.Stackable = Stackable;
		this.TreasureItem = TreasureItem;
		this.Price = Price;
		this.Sell = Sell;
		this.Properties = Properties;
		this.Skill = Skill;
		this.Describe = Describe;
	}
}

public class ItemConfigInfo : BaseTabConfigInfo
{
	private static ItemConfigInfo m_instance;
    private bool m_loaded;
	private readonly Dictionary<int, ItemConfig> m_datas = new Dictionary<int, ItemConfig>();
	
    public ItemConfigInfo()
    {
    }

    public static ItemConfigInfo Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new ItemConfigInfo();
            }
            return m_instance;
        }
    }

	public ItemConfig GetDataByID(int id)
	{
		// Returns null while the table is empty. In that case the CheckData call also starts the
		// load, so a retry after the loader callback has run returns the row.
		if(!CheckData())
		{
			return null;
		}
		if(!m_datas.ContainsKey(id))
        {
            if(id != 0)
            {
                Debug.LogError(string.Format("Item表中不存在ID:{0}", id));
            }
			return null;
        }
		return m_datas[id];
	}

	public Dictionary<int, ItemConfig> GetDatas()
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
            Debug.LogError("Item表格未加载");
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
        // Marked before the loader is invoked, so repeated LoadData calls issue only one request
        // until UnloadData resets it.
        m_loaded = true;
        if(m_datas.Count > 0)
        {
            return;
        }
        GameApp.Instance.SteamingAssetsLoader.Load(GamePathTool.GetStreamingAssetsPath(@"XMLConfig\Txt\Item.txt"), o =>
        {
            var www = (WWW)o;
			var contents = www.text.Split(new char[] { '\n' });
			for (int idx = 3; idx < contents.Length; ++idx)
			{
				//这里可能不能容错 导致结尾一行为空就会报错 所以做些完善 增加判空
				string linestr = contents[idx].Replace("\t", string.Empty);
				// Removing tabs and carriage returns is only for the emptiness test. The fields
				// below are split from the unmodified line.
				linestr = linestr.Replace("\r", string.Empty);
				if(string.IsNullOrEmpty(linestr)) continue;
				var values = contents[idx].Split(new char[] { '\t' });
                ItemConfig data = new ItemConfig(getint(values[0])
															,getstring(values[1])
															,getstring(values[2])
															,getbool(values[3])
															,getbool(values[4])
															,getint(values[5])
															,getint(values[6])
															,getstring(values[7])
															,getstring(values[8])
															,getstring(values[9])
															);
                // Duplicates keep the earlier row; the later one is logged and skipped.
                if (m_datas.ContainsKey(data.ID))
                {
                    Debug.LogError("Item表ID重复,ID: " + data.ID);
                    continue;
                }
                m_datas.Add(data.ID, data);
			}
        });
    }
}
