/*
 * Serializable store for a player's changing state: resources, current map, equipment, the explore
 * log and per-key progress dictionaries. ExploreManager reads and changes these fields directly
 * during exploration. Gold can only be changed from outside through ChangeGold, which also raises
 * the UPDATE_GOLD event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PlayerDynamicData
{
    /// <summary>
    /// Not initialized here; it must be assigned before exploration starts, because ExploreManager
    /// appends cells to it.
    /// </summary>
    public ExploreLogData CurExploreLog;

    public StroySerializeData StroyData = new StroySerializeData();

    public int ExploreTimes;
    public Dictionary<int, int> ItemDic = new Dictionary<int, int>();

    const int USE_ITEM_TYPE_MAX = 4;
    public int UseSupply;
    public int CurTreasureItemID;
    public int OriginID;
    public int CurVitality;
    public int UsedVitality;
    public int CurHP;
    public int CurMapID;
    public int CurArmourID;
    public int CurWeaponID;
    public int CurClassID;
    public int Gold { get; private set; }
    /// <summary>
    /// Four fixed slots; enforcement and weight checks scan every slot for a matching item ID.
    /// </summary>
    public int[] UseItems = new int[USE_ITEM_TYPE_MAX]; //游戏最大使用的Item数量

    public Dictionary<int, int> TreasureRateDic = new Dictionary<int, int>();//[财宝自增Index] = 碎片进度
    public Dictionary<int, int> VictoryTimesDic = new Dictionary<int, int>();//[区域ID] = 胜利次数

    public List<int> EquipIDList = new List<int>();
    public Dictionary<int, int> ClassDic = new Dictionary<int, int>();//[顾客自增Index] = 奖励累积


    /// <summary>
    /// Adds the change, which may be negative, and then notifies UPDATE_GOLD listeners with this
    /// object as the sender.
    /// </summary>
    public void ChangeGold(int change)
    {
        Gold += change;
        GameApp.Instance.EventManager.Execute(this,EventConfig.UPDATE_GOLD,null);
    }
}
