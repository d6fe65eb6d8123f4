/*
 * Turns the Equip text table into EquipConfig rows held by a lazily created singleton and keyed by
 * ID. The load is requested once through the streaming-assets loader. Its callback splits the text
 * on newlines, skips the three leading lines and blank lines, and splits each remaining line on
 * tabs into eleven fields. For each ID it keeps the first row seen. Queries route through
 * CheckData, so a call made while the table is empty triggers the load but still returns null.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipConfig
{
	public readonly int ID;
	public readonly string Name;
	public readonly string Icon;
	public readonly int ADType;
	public readonly int Type;
	public readonly string Properties;
	public readonly string Skill;
	public readonly int Suit;
	public readonly string SuitProperties;
	public readonly string SuitSkill;
	public readonly string Describe;
	
	public EquipConfig(int ID
						,string Name
						,string Icon
						,int ADType
						,int Type
						,string Properties
						,string Skill
						,int Suit
						,string SuitProperties
						,string SuitSkill
						,string Describe
						)
	{
		this.ID = ID;
		this.Name = Name;
		this.Icon = Icon;
		this.ADType = ADType;
		this.Type = Type;
		this.Properties = Properties;
		this.Skill = Skill;
		this.Suit = Suit;
		this.SuitProperties = SuitProperties;
		this.SuitSkill = SuitSkill;
		this.Describe = Describe;
	}
}

public class EquipConfigInfo : BaseTabConfigInfo
{
	private static EquipConfigInfo m_instance;
    private bool m_loaded;
	/// <summary>
	/// Doubles as the loaded indicator, because CheckData treats zero entries as an unloaded table.
	/// A file with no data rows therefore keeps being reported as unloaded.
	/// </summary>
	private readonly Dictionary<int, EquipConfig> m_datas = new Dictionary<int, EquipConfig>();
	
    public EquipConfigInfo()
    {
    }

    public static EquipConfigInfo Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new EquipConfigInfo();
            }
            return m_instance;
        }
    }

	public EquipConfig GetDataByID(int id)
	{
		if(!CheckData())
		{
			return null;
		}
		if(!m_datas.ContainsKey(id))
        {
            if(id != 0)
            {
                Debug.LogError(string.Format("Equip表中不存在ID:{0}", id));
            }
			return null;
        }
		return m_datas[id];
	}

	public Dictionary<int, EquipConfig> GetDatas()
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
            Debug.LogError("Equip表格未加载");
            LoadData();
            return false;
        }
        return true;
    }

    /// <summary>
    /// Clearing the rows and the flag together lets the next LoadData, or the next lookup, read the
    /// file again.
    /// </summary>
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
        // Setting the flag before the load call means a query arriving before the callback runs
        // returns at the flag check instead of starting a second load.
        m_loaded = true;
        if(m_datas.Count > 0)
        {
            return;
        }
        GameApp.Instance.SteamingAssetsLoader.Load(GamePathTool.GetStreamingAssetsPath(@"XMLConfig\Txt\Equip.txt"), o =>
        {
            var www = (WWW)o;
			var contents = www.text.Split(new char[] { '\n' });
			for (int idx = 3; idx < contents.Length; ++idx)
			{
				//这里可能不能容错 导致结尾一行为空就会报错 所以做些完善 增加判空
				string linestr = contents[idx].Replace("\t", string.Empty);
				linestr = linestr.Replace("\r", string.Empty);
				if(string.IsNullOrEmpty(linestr)) continue;
				// Eleven columns in order: ID, Name, Icon, ADType, Type, Properties, Skill, Suit,
				// SuitProperties, SuitSkill and Describe. The column types follow the getint and
				// getstring calls.
				var values = contents[idx].Split(new char[] { '\t' });
                EquipConfig data = new EquipConfig(getint(values[0])
															,getstring(values[1])
															,getstring(values[2])
															,getint(values[3])
															,getint(values[4])
															,getstring(values[5])
															,getstring(values[6])
															,getint(values[7])
															,getstring(values[8])
															,getstring(values[9])
															,getstring(values[10])
															);
                if (m_datas.ContainsKey(data.ID))
                {
                    Debug.LogError("Equip表ID重复,ID: " + data.ID);
                    continue;
                }
                m_datas.Add(data.ID, data);
			}
        });
    }
}
