/*
 * Keeps the Plan table in a lazily created singleton as PlanConfig rows keyed by ID. LoadData
 * fetches the tab-separated file through the streaming-assets loader. The callback parses each
 * line after the first three, skipping lines that are empty once tabs and carriage returns are
 * removed. Repeated IDs keep the first row. Lookups and the full listing both depend on CheckData,
 * which on an empty table logs, starts the load and makes the caller get null.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlanConfig
{
	public readonly int ID;
	public readonly int Type;
	/// <summary>
	/// The only integer besides ID, Type and BasicWeight. It comes from the third column.
	/// </summary>
	public readonly int Parameter;
	public readonly string Enforcement;
	public readonly int BasicWeight;
	public readonly string WeightAddition;
	public readonly string SuccReward;
	public readonly string SuccCost;
	public readonly string TimeCost;
	public readonly string BasicsVitalityCost;
	public readonly string BasicsSupplyCost;
	public readonly string Describe;
	
	public PlanConfig(int ID
						,int Type
						,int Parameter
						,string Enforcement
						,int BasicWeight
						,string WeightAddition
						,string SuccReward
						,string SuccCost
						,string TimeCost
						,string BasicsVitalityCost
						,string BasicsSupplyCost
						,string Describe
						)
	{
		this.ID = ID;
		this.Type = Type;
		this.Parameter = Parameter;
		this.Enforcement = Enforcement;
		this.BasicWeight = BasicWeight;
		this.WeightAddition = WeightAddition;
		this.SuccReward = SuccReward;
		this.SuccCost = SuccCost;
		this.TimeCost = TimeCost;
		this.BasicsVitalityCost = BasicsVitalityCost;
		this.BasicsSupplyCost = BasicsSupplyCost;
		this.Describe = Describe;
	}
}

public class PlanConfigInfo : BaseTabConfigInfo
{
	private static PlanConfigInfo m_instance;
    private bool m_loaded;
	private readonly Dictionary<int, PlanConfig> m_datas = new Dictionary<int, PlanConfig>();
	
    public PlanConfigInfo()
    {
    }

    public static PlanConfigInfo Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new PlanConfigInfo();
            }
            return m_instance;
        }
    }

	public PlanConfig GetDataByID(int id)
	{
		if(!CheckData())
		{
			return null;
		}
		if(!m_datas.ContainsKey(id))
        {
            if(id != 0)
            {
                Debug.LogError(string.Format("Plan表中不存在ID:{0}", id));
            }
			return null;
        }
		return m_datas[id];
	}

	public Dictionary<int, PlanConfig> GetDatas()
	{
		if(!CheckData())
		{
			return null;
		}
		return m_datas;
	}

	bool CheckData()
    {
        // Emptiness, not m_loaded, decides whether the table counts as loaded. After the flag is
        // set but before the callback fills rows, each query logs this error again and gets null.
        if (m_datas.Count == 0)
        {
            Debug.LogError("Plan表格未加载");
            LoadData();
            return false;
        }
        return true;
    }

    /// <summary>
    /// Clearing both the dictionary and the flag returns the object to its initial state, so the
    /// next query reloads the file.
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
        m_loaded = true;
        if(m_datas.Count > 0)
        {
            return;
        }
        GameApp.Instance.SteamingAssetsLoader.Load(GamePathTool.GetStreamingAssetsPath(@"XMLConfig\Txt\Plan.txt"), o =>
        {
            var www = (WWW)o;
			var contents = www.text.Split(new char[] { '\n' });
			for (int idx = 3; idx < contents.Length; ++idx)
			{
				//这里可能不能容错 导致结尾一行为空就会报错 所以做些完善 增加判空
				string linestr = contents[idx].Replace("\t", string.Empty);
				linestr = linestr.Replace("\r", string.Empty);
				if(string.IsNullOrEmpty(linestr)) continue;
				// Twelve columns: fields 0 to 2 and 4 become integers and the rest stay strings. A
				// non-blank row therefore needs at least twelve tab-separated fields to avoid an
				// index exception.
				var values = contents[idx].Split(new char[] { '\t' });
                PlanConfig data = new PlanConfig(getint(values[0])
															,getint(values[1])
															,getint(values[2])
															,getstring(values[3])
															,getint(values[4])
															,getstring(values[5])
															,getstring(values[6])
															,getstring(values[7])
															,getstring(values[8])
															,getstring(values[9])
															,getstring(values[10])
															,getstring(values[11])
															);
                // A repeated ID is reported and skipped, leaving the first parsed row in place.
                if (m_datas.ContainsKey(data.ID))
                {
                    Debug.LogError("Plan表ID重复,ID: " + data.ID);
                    continue;
                }
                m_datas.Add(data.ID, data);
			}
        });
    }
}
