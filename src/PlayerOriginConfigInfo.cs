/*
 * Loads the PlayerOrigin table into a lazily created singleton dictionary of immutable
 * PlayerOriginConfig rows keyed by ID. Each row carries a name, thirteen integer values from HP to
 * PackID and a closing story string. LoadData requests the tab-separated file through the
 * streaming-assets loader and parses it in the callback after three leading lines. Blank lines and
 * repeated IDs are skipped there. Queries made while the dictionary is empty log an error, start
 * the load through CheckData and return null.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerOriginConfig
{
	public readonly int ID;
	public readonly string Name;
	public readonly int HP;
	public readonly int Attack;
	public readonly int Defense;
	public readonly int Vitality;
	public readonly int Capacity;
	public readonly int Agility;
	public readonly int Intellect;
	public readonly int Courage;
	public readonly int Moral;
	public readonly int Luck;
	public readonly int MoveSpeed;
	public readonly int Skill;
	/// <summary>
	/// PackID is stored as a plain integer; this class keeps it without looking it up anywhere.
	/// </summary>
	public readonly int PackID;
	/// <summary>
	/// The lowercase story field takes the last column, index 15.
	/// </summary>
	public readonly string story;
	
	public PlayerOriginConfig(int ID
						,string Name
						,int HP
						,int Attack
						,int Defense
						,int Vitality
						,int Capacity
						,int Agility
						,int Intellect
						,int Courage
						,int Moral
						,int Luck
						,int MoveSpeed
						,int Skill
						,int PackID
						,string story
						)
	{
		this.ID = ID;
		this.Name = Name;
		this.HP = HP;
		this.Attack = Attack;
		this.Defense = Defense;
		this.Vitality = Vitality;
		this.Capacity = Capacity;
		this.Agility = Agility;
		this.Intellect = Intellect;
		this.Courage = Courage;
		this.Moral = Moral;
		this.Luck = Luck;
		this.MoveSpeed = MoveSpeed;
		this.Skill = Skill;
		this.PackID = PackID;
		this.story = story;
	}
}

public class PlayerOriginConfigInfo : BaseTabConfigInfo
{
	private static PlayerOriginConfigInfo m_instance;
    private bool m_loaded;
	private readonly Dictionary<int, PlayerOriginConfig> m_datas = new Dictionary<int, PlayerOriginConfig>();
	
    public PlayerOriginConfigInfo()
    {
    }

    public static PlayerOriginConfigInfo Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new PlayerOriginConfigInfo();
            }
            return m_instance;
        }
    }

	public PlayerOriginConfig GetDataByID(int id)
	{
		if(!CheckData())
		{
			return null;
		}
		// A missing ID logs an error unless it is 0, and in both cases null is returned.
		if(!m_datas.ContainsKey(id))
        {
            if(id != 0)
            {
                Debug.LogError(string.Format("PlayerOrigin表中不存在ID:{0}", id));
            }
			return null;
        }
		return m_datas[id];
	}

	public Dictionary<int, PlayerOriginConfig> GetDatas()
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
            Debug.LogError("PlayerOrigin表格未加载");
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

    /// <summary>
    /// A second call returns at the flag check without touching the loader, until UnloadData resets
    /// the flag.
    /// </summary>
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
        GameApp.Instance.SteamingAssetsLoader.Load(GamePathTool.GetStreamingAssetsPath(@"XMLConfig\Txt\PlayerOrigin.txt"), o =>
        {
            var www = (WWW)o;
			var contents = www.text.Split(new char[] { '\n' });
			for (int idx = 3; idx < contents.Length; ++idx)
			{
				//这里可能不能容错 导致结尾一行为空就会报错 所以做些完善 增加判空
				string linestr = contents[idx].Replace("\t", string.Empty);
				linestr = linestr.Replace("\r", string.Empty);
				if(string.IsNullOrEmpty(linestr)) continue;
				// Sixteen columns: 0 is the ID, 1 the name, 2 to 14 are integers in field order
				// from HP to PackID, and 15 is the story.
				var values = contents[idx].Split(new char[] { '\t' });
                PlayerOriginConfig data = new PlayerOriginConfig(getint(values[0])
															,getstring(values[1])
															,getint(values[2])
															,getint(values[3])
															,getint(values[4])
															,getint(values[5])
															,getint(values[6])
															,getint(values[7])
															,getint(values[8])
															,getint(values[9])
															,getint(values[10])
															,getint(values[11])
															,getint(values[12])
															,getint(values[13])
															,getint(values[14])
															,getstring(values[15])
															);
                // A later row with an existing ID is logged and skipped, so the earlier row stays.
                if (m_datas.ContainsKey(data.ID))
                {
                    Debug.LogError("PlayerOrigin表ID重复,ID: " + data.ID);
                    continue;
                }
                m_datas.Add(data.ID, data);
			}
        });
    }
}
