using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 探索日志数据
/// </summary>
[Serializable]
public class ExploreLogData
{
    public List<ExploreSerializeData> CellList = new List<ExploreSerializeData>();//探索日志
    public Dictionary<int, int> HearsayDic = new Dictionary<int, int>();//道听途说配置表ID
    public bool HadNewClass;//是否有新职业
    public int NeedTimeByMinute;//所需时间，暂时为测试功能
    public string StartTime;
}

/// <summary>
/// 探索日志元素
/// </summary>
[Serializable]
public class ExploreSerializeData
{
    public int AdventureID;//事件ID
    public int CostTime;//花费时间
    public bool IsPathfinding;//是否寻路
    public int MapID;//地图ID
    public int PlanID;//方案ID
    //奖励项物品信息配置
    public CheckoutType RewardType;//奖励类型
    public int RewardDes;//奖励描述ID
    public int RewardID;//获得的ID
    public int RewardNumber;//获得数量

    //消费项物品信息配置
    public CheckoutType CostType;//消费类型
    public int CostDes;//消耗描述ID
    public int CostID;//消耗的ID
    public int CostNumber;//消费数量
}
