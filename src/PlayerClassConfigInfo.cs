/*
 * Provides the PlayerClass table as a singleton dictionary of immutable PlayerClassConfig rows,
 * each with a name, icon, fourteen integer stats and settings, and two trailing strings. LoadData
 * asks the streaming-assets loader for the file once. Its callback skips three leading lines and
 * blank lines, parses nineteen tab-separated fields per row and keeps the first row per ID.
 * GetDataByID and GetDatas return null and start the load while the dictionary is empty.
 * UnloadData clears the rows and the flag so the file can be read again.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerClassConfig
{
	public readonly int ID;
	public readonly string Name;
	public readonly string UnlockIcon;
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
	public readonly int BasicSkill;
	public readonly int HighSkill;
	public readonly int Exp;
	/// <summary>
	/// EquipFit is an integer column and FitProperties a string column; they come straight from
	/// columns 16 and 17.
	/// </summary>
	public readonly int EquipFit;
	public readonly string FitProperties;
	public readonly string Describe;
	
	public PlayerClassConfig(int ID
						,string Name
						,string UnlockIcon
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
						,int BasicSkill
						,int HighSkill
						,int Exp
						,int EquipFit
						,string FitProperties
						,string Describe
						)
	{
		this.ID = ID;
		this.Name = Name;
		this.UnlockIcon = UnlockIcon;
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
		this.BasicSkill = BasicSkill;
		this.HighSkill = HighSkill;
		this.Exp = Exp;
		this.EquipFit = EquipFit;
		this.FitProperties = FitProperties;
		this.Describe = Describe;
	}
}

public class PlayerClassConfigInfo : BaseTabConfigInfo
{
	private static PlayerClassConfigInfo m_instance;
    private bool m_loaded;
	private readonly Dictionary<int, PlayerClassConfig> m_datas = new Dictionary<int, PlayerClassConfig>();
	
    public PlayerClassConfigInfo()
    {
    }

    public static PlayerClassConfigInfo Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new PlayerClassConfigInfo();
            }
            return m_instance;
        }
    }

	public PlayerClassConfig GetDataByID(int id)
	{
		if(!CheckData())
		{
			return null;
		}
		if(!m_datas.ContainsKey(id))
        {
            // ID 0 is treated as an expected miss and returns null without an error log.
            if(id != 0)
            {
                Debug.LogError(string.Format("PlayerClass表中不存在ID:{0}", id));
            }
			return null;
        }
		return m_datas[id];
	}

	/// <summary>
	/// Gives callers the stored dictionary itself, so any change they make is seen by every other
	/// caller.
	/// </summary>
	public Dictionary<int, PlayerClassConfig> GetDatas()
	{
		if(!CheckData())
		{
			return null;
		}
		return m_datas;
	}

	bool CheckData()
    {
        // An empty dictionary counts as unloaded. The error is logged on every such query, because
        // LoadData returns early once its flag is set.
        if (m_datas.Count == 0)
        {
            Debug.LogError("PlayerClass表格未加载");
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
        // The flag is raised before the request, so calls made while the callback is pending
        // return at once.
        m_loaded = true;
        if(m_datas.Count > 0)
        {
            return;
        }
        GameApp.Instance.SteamingAssetsLoader.Load(GamePathTool.GetStreamingAssetsPath(@"XMLConfig\Txt\PlayerClass.txt"), o =>
        {
            var www = (WWW)o;
			var contents = www.text.Split(new char[] { '\n' });
			for (int idx = 3; idx < contents.Length; ++idx)
			{
				//这里可能不能容错 导致结尾一行为空就会报错 所以做些完善 增加判空
				string linestr = contents[idx].Replace("\t", string.Empty);
				linestr = linestr.Replace("\r", string.Empty);
				if(string.IsNullOrEmpty(linestr)) continue;
				// Nineteen columns: 0 is ID, 1 Name, 2 UnlockIcon, 3 to 16 are integers in field
				// order from HP to EquipFit, 17 is FitProperties and 18 is Describe.
				var values = contents[idx].Split(new char[] { '\t' });
                PlayerClassConfig data = new PlayerClassConfig(getint(values[0])
															,getstring(values[1])
															,getstring(values[2])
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
															,getint(values[15])
															,getint(values[16])
															,getstring(values[17])
															,getstring(values[18])
															);
                // The first row per ID is kept; later duplicates are logged and dropped.
                if (m_datas.ContainsKey(data.ID))
                {
                    Debug.LogError("PlayerClass表ID重复,ID: " + data.ID);
                    continue;
                }
                m_datas.Add(data.ID, data);
			}
        });
    }
}
