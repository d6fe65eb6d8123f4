using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 获得奖励类型
/// </summary>
public enum CheckoutType
{
    Nothing = 0, //无
    Item = 1, //道具
    Equip = 2, //装备
    Gold = 3, //金钱
    Exp = 4, //经验
    Class = 5, //职业
    TreasureChip = 6, //宝物残片
    Vitality = 7, //体力
    HP = 8, //生命
    Supply = 9, //补给
    Hearsay = 10, //小道消息
    MapID = 11, //前往地图
}

/// <summary>
/// 逻辑条件类型
/// </summary>
public enum LogicalConditionType
{
    Skill = 1, //技能
    Item = 2, //道具
    Statistic = 3, //属性
    VictoryTimes = 4, //成功次数
    Fight = 5, //是否战斗中
    TreasureItem = 6, //宝物(道具)
    Hearsay = 7, //流言
}

/// <summary>
/// 属性类型
/// </summary>
public enum PlayerStatisticsType
{
    HP = 1, //生命
    Attack = 2, //攻击
    Defense = 3, //防御
    Vitality = 4, //活力
    Capacity = 5, //负重
    Agility = 6, //敏捷
    Intellect = 7, //智力
    Courage = 8, //胆量
    Moral = 9, //道德
    Luck = 10, //幸运
    MoveSpeed = 100, //移动速度
}

/// <summary>
/// 玩家状态
/// </summary>
public enum PlayerGameState
{
    Idle = 0,	        // 空闲
    Explore = 1,	    // 探索
    Rest = 2,	        // 休息
    Settlement = 3,	    // 结算
}


/// <summary>
/// 没有参数无返回值
/// </summary>
public delegate void NoParameterNoReturn();

/// <summary>
/// 剧情关键字
/// </summary>
public enum StroyKey
{
    MainThread = 0,
    GetNewEquip = 1,
}
