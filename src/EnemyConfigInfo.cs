/*
 * Reads the Enemy table into a singleton dictionary of immutable EnemyConfig rows, each carrying
 * an ID, name, HP, attack and defense. Lookups pass through CheckData. On an empty table CheckData
 * logs, calls LoadData and returns false, so a query made before loading yields null. LoadData
 * parses rows in the loader callback. UnloadData clears both the rows and the flag so a later load
 * runs again.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyConfig
{
	public readonly int ID;
	public readonly string Name;
	public readonly int HP;
	public readonly int Attack;
	public readonly int Defense;
	
	public EnemyConfig(int ID
						,string Name
						,int HP
						,int Attack
						,int Defense
						)
	{
		this.ID = ID;
		this.Name = Name;
		this.HP = HP;
		this.Attack = Attack;
		this.Defense = Defense;
	}
}

public class EnemyConfigInfo : BaseTabConfigInfo
{
	private static EnemyConfigInfo m_instance;
    private bool m_loaded;
	private readonly Dictionary<int, EnemyConfig> m_datas = new Dictionary<int, EnemyConfig>();
	
    public EnemyConfigInfo()
    {
    }

    public static EnemyConfigInfo Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new EnemyConfigInfo();
            }
            return m_instance;
        }
    }

	public EnemyConfig GetDataByID(int id)
	{
		if(!CheckData())
		{
			return null;
		}
		if(!m_datas.ContainsKey(id))
        {
            // Missing ID 0 returns null without logging; any other missing ID is logged first.
            if(id != 0)
            {
                Debug.LogError(string.Format("Enemy表中不存在ID:{0}", id));
            }
			return null;
        }
		return m_datas[id];
	}

	/// <summary>
	/// Hands back the stored dictionary itself, so changes made by the caller alter the table that
	/// every other caller sees.
	/// </summary>
	public Dictionary<int, EnemyConfig> GetDatas()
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
            Debug.LogError("Enemy表格未加载");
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
        GameApp.Instance.SteamingAssetsLoader.Load(GamePathTool.GetStreamingAssetsPath(@"XMLConfig\Txt\Enemy.txt"), o =>
        {
            var www = (WWW)o;
			var contents = www.text.Split(new char[] { '\n' });
			for (int idx = 3; idx < contents.Length; ++idx)
			{
				//这里可能不能容错 导致结尾一行为空就会报错 所以做些完善 增加判空
				string linestr = contents[idx].Replace("\t", string.Empty);
				linestr = linestr.Replace("\r", string.Empty);
				if(string.IsNullOrEmpty(linestr)) continue;
				// Columns are read by position: field 0 is the ID, 1 the name, and 2 to 4 are HP,
				// attack and defense. A non-blank row with fewer than five fields throws an
				// index-out-of-range exception here.
				var values = contents[idx].Split(new char[] { '\t' });
                EnemyConfig data = new EnemyConfig(getint(values[0])
															,getstring(values[1])
															,getint(values[2])
															,getint(values[3])
															,getint(values[4])
															);
                if (m_datas.ContainsKey(data.ID))
                {
                    Debug.LogError("Enemy表ID重复,ID: " + data.ID);
                    continue;
                }
                m_datas.Add(data.ID, data);
			}
        });
    }
}
