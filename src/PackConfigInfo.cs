/*
 * Loads the Pack table into a singleton dictionary of immutable PackConfig rows holding an ID, a
 * gold amount, item and equip strings and a player class. LoadData sends one request to the
 * streaming-assets loader and fills the dictionary in its callback. While the dictionary is empty,
 * GetDataByID and GetDatas trigger that load through CheckData and return null.
 */
using UnityEngine;
using System.Collections.Generic;

public class PackConfig
{
	public readonly int ID;
	public readonly int Gold;
	/// <summary>
	/// Item and Equip are kept as the raw column strings; nothing here parses them further.
	/// </summary>
	public readonly string Item;
	public readonly string Equip;
	public readonly int PlayerClass;
	
	public PackConfig(int ID
						,int Gold
						,string Item
						,string Equip
						,int PlayerClass
						)
	{
		this.ID = ID;
		this.Gold = Gold;
		this.Item = Item;
		this.Equip = Equip;
		this.PlayerClass = PlayerClass;
	}
}

public class PackConfigInfo : BaseTabConfigInfo
{
	private static PackConfigInfo m_instance;
    private bool m_loaded;
	private readonly Dictionary<int, PackConfig> m_datas = new Dictionary<int, PackConfig>();
	
    public PackConfigInfo()
    {
    }

    public static PackConfigInfo Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new PackConfigInfo();
            }
            return m_instance;
        }
    }

	public PackConfig GetDataByID(int id)
	{
		if(!CheckData())
		{
			return null;
		}
		if(!m_datas.ContainsKey(id))
        {
            if(id != 0)
            {
                Debug.LogError(string.Format("Pack表中不存在ID:{0}", id));
            }
			return null;
        }
		return m_datas[id];
	}

	/// <summary>
	/// Returns the live dictionary rather than a copy, or null while the table is empty.
	/// </summary>
	public Dictionary<int, PackConfig> GetDatas()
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
            Debug.LogError("Pack表格未加载");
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
        // Flagging before the request keeps a burst of early queries from issuing several loads.
        m_loaded = true;
        if(m_datas.Count > 0)
        {
            return;
        }
        GameApp.Instance.SteamingAssetsLoader.Load(GamePathTool.GetStreamingAssetsPath(@"XMLConfig\Txt\Pack.txt"), o =>
        {
            var www = (WWW)o;
			var contents = www.text.Split(new char[] { '\n' });
			for (int idx = 3; idx < contents.Length; ++idx)
			{
				//这里可能不能容错 导致结尾一行为空就会报错 所以做些完善 增加判空
				string linestr = contents[idx].Replace("\t", string.Empty);
				linestr = linestr.Replace("\r", string.Empty);
				if(string.IsNullOrEmpty(linestr)) continue;
				var values = contents[idx].Split(new char[] { '\t' });
                // Five fields per row: the ID, Gold and PlayerClass are integers from columns 0, 1
                // and 4, and Item and Equip are strings from columns 2 and 3.
                PackConfig data = new PackConfig(getint(values[0])
															,getint(values[1])
															,getstring(values[2])
															,getstring(values[3])
															,getint(values[4])
															);
                // The first row for an ID wins; a later row with the same ID is logged and
                // ignored.
                if (m_datas.ContainsKey(data.ID))
                {
                    Debug.LogError("Pack表ID重复,ID: " + data.ID);
                    continue;
                }
                m_datas.Add(data.ID, data);
			}
        });
    }
}
