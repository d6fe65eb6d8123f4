/*
 * Holds the player's persistent DynamicData and derives a cache of summed stats, activated skills
 * and Fight from it. Mutators that change equipment, class, treasure or carried items call
 * UpdatePlayerCache, which rebuilds the cache from scratch and raises UPDATE_PLAYER_INFO.
 * CreatePlayerByDynamicData or CreatePlayerByNew must run first, since they set DynamicData and
 * call Init; UpdatePlayerTime does nothing until then. An exploration runs as GoToExplore setting
 * the explore flag, UpdatePlayerTime counting it down each frame and switching to settlement, then
 * GetExploreReward applying the log and clearing the flag.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// 角色数据
/// </summary>
public class PlayerData
{
    #region Member
    /// <summary>
    /// Seconds one exploration lasts; static, so shared by all instances, and copied back into
    /// m_exploreCountdown each time a countdown ends.
    /// </summary>
    private static float m_exploreCDB = 3f;//探索倒计时
    /// <summary>
    /// Set only by Init, and checked by UpdatePlayerTime so no frame logic runs before DynamicData
    /// exists.
    /// </summary>
    private bool m_isInit = false;
    public PlayerDynamicData DynamicData;
    /// <summary>
    /// Derived cache only: it is cleared and summed again on every UpdatePlayerCache, so values
    /// written here by other means last until the next rebuild.
    /// </summary>
    private readonly Dictionary<PlayerStatisticsType, int> statisticDic = new Dictionary<PlayerStatisticsType, int>();    
    private bool m_hadReward = false;//是否领过奖
    private bool m_isExplore = false;//是否去探索了
    /// <summary>
    /// Counts down by Time.deltaTime while exploring, starting from the shared duration.
    /// </summary>
    private float m_exploreCountdown = m_exploreCDB;
    /// <summary>
    /// Null until the first UpdatePlayerCache; the same list object is then cleared and refilled on
    /// every rebuild.
    /// </summary>
    public List<int> ActivationSkillList { get; private set; }//已激活技能
    /// <summary>
    /// Attack plus Defense, written at the end of each rebuild.
    /// </summary>
    public int Fight { get; private set; }
    public PlayerGameState GameState
    {
        // Checked in priority order: Explore beats Settlement, which beats Rest. Example: both
        // flags false and UsedVitality 5 gives Rest; UsedVitality 0 gives Idle. Needs DynamicData
        // set.
        get
        {
            if (m_isExplore)
                return PlayerGameState.Explore;
            if (m_hadReward)
                return PlayerGameState.Settlement;
            if (DynamicData.UsedVitality > 0)
                return PlayerGameState.Rest;
            return PlayerGameState.Idle;
        }
    }

    /// <summary>
    /// 打印
    /// </summary>
    private void Print(string str)
    {
        Debug.Log(str);
    }
    #endregion

    #region Public Func
    /// <summary>
    /// 没获得数据时初始化数据
    /// </summary>
    public PlayerData()
    {
    }

    /// <summary>
    /// 刷新角色缓存
    /// </summary>
    private void UpdatePlayerCache()
    {
        // The rebuild is a full re-sum, so old totals must go first or every call would add the
        // same bonuses again.
        statisticDic.Clear();//先清理了
        if (ActivationSkillList == null)
            ActivationSkillList = new List<int>();
        ActivationSkillList.Clear();
        Fight = 0;
        // These two pools collect only the equipment base Attack and Intellect, not suit, item or
        // class values, and later feed the percentage class-fit bonus.
        int armorPhyscs = 0;//物攻部分装备加成
        int armorMagic = 0;//魔攻部分装备加成
        List<int> datas = new List<int>();
        // Weapon then armour; an ID of 0 means an empty slot and is skipped below.
        datas.Add(DynamicData.CurWeaponID);
        datas.Add(DynamicData.CurArmourID);
        foreach (var item in datas)
        {
            if (item == 0)
                continue;

            EquipConfig equipConfig = EquipConfigInfo.Instance.GetDataByID(item);
            // Properties is "type,value|type,value". Example: "1,20|3,5" adds 20 to the stat whose
            // enum value is 1 and 5 to the stat with value 3.
            string[] baseDatas = CommonTool.SplitDatasString(equipConfig.Properties, '|');
            for (int i = 0; i < baseDatas.Length; i++)
            {
                int[] baseValue = CommonTool.GetIntArray4String(baseDatas[i], ',');
                AddStatisticByType((PlayerStatisticsType)baseValue[0], baseValue[1]);

                if (baseValue[0] == (int)PlayerStatisticsType.Attack)
                    armorPhyscs += baseValue[1];
                else if (baseValue[0] == (int)PlayerStatisticsType.Intellect)
                    armorMagic += baseValue[1];
            }
            // Skill is a comma list of IDs; an empty string gives no skills, and ActivationSkill
            // ignores 0 and duplicates.
            int[] skillID = CommonTool.GetIntArray4String(equipConfig.Skill, ',');
            for (int i = 0; i < skillID.Length; i++)
            {
                ActivationSkill(skillID[i]);
            }
            //套装
            if (equipConfig.ADType == 1 && equipConfig.Suit != 0)
            {
                // Only an ADType 1 entry whose Suit equals the equipped armour ID triggers the
                // suit bonus; an ADType 2 entry does not enter this branch.
                if (equipConfig.Suit == DynamicData.CurArmourID)
                {
                    string[] suitDatas = CommonTool.SplitDatasString(equipConfig.SuitProperties, '|');
                    for (int i = 0; i < suitDatas.Length; i++)
                    {
                        int[] suitValue = CommonTool.GetIntArray4String(suitDatas[i], ',');
                        AddStatisticByType((PlayerStatisticsType)suitValue[0], suitValue[1]);
                    }
                    int[] suitSkillID = CommonTool.GetIntArray4String(equipConfig.SuitSkill, ',');
                    for (int i = 0; i < suitSkillID.Length; i++)
                    {
                        ActivationSkill(suitSkillID[i]);
                    }
                }
            }
        }
        // Copies UseItems into a new list so adding the treasure ID does not change the stored
        // slots; empty slots hold 0 and are skipped.
        List<int> itemIDList = new List<int>(DynamicData.UseItems);
        itemIDList.Add(DynamicData.CurTreasureItemID);
        foreach (var item in itemIDList)
        {
            if (item == 0)
                continue;

            ItemConfig itemConfig = ItemConfigInfo.Instance.GetDataByID(item);
            string[] baseDatas = CommonTool.SplitDatasString(itemConfig.Properties, '|');
            for (int i = 0; i < baseDatas.Length; i++)
            {
                int[] itemValue = CommonTool.GetIntArray4String(baseDatas[i], ',');
                AddStatisticByType((PlayerStatisticsType)itemValue[0], itemValue[1]);
            }
            int[] skillID = CommonTool.GetIntArray4String(itemConfig.Skill, ',');
            for (int i = 0; i < skillID.Length; i++)
            {
                ActivationSkill(skillID[i]);
            }
        }
        
        // Origin base stats and skill are added on every rebuild, so each total is origin plus
        // class plus equipment plus item values.
        PlayerOriginConfig originConfig = PlayerOriginConfigInfo.Instance.GetDataByID(DynamicData.OriginID);
        AddStatisticByType(PlayerStatisticsType.HP, originConfig.HP);
        AddStatisticByType(PlayerStatisticsType.Attack, originConfig.Attack);
        AddStatisticByType(PlayerStatisticsType.Defense, originConfig.Defense);
        AddStatisticByType(PlayerStatisticsType.Vitality, originConfig.Vitality);
        AddStatisticByType(PlayerStatisticsType.Capacity, originConfig.Capacity);
        AddStatisticByType(PlayerStatisticsType.Agility, originConfig.Agility);
        AddStatisticByType(PlayerStatisticsType.Intellect, originConfig.Intellect);
        AddStatisticByType(PlayerStatisticsType.Courage, originConfig.Courage);
        AddStatisticByType(PlayerStatisticsType.Moral, originConfig.Moral);
        AddStatisticByType(PlayerStatisticsType.Luck, originConfig.Luck);
        AddStatisticByType(PlayerStatisticsType.MoveSpeed, originConfig.MoveSpeed);
        ActivationSkill(originConfig.Skill);

        // Every owned class is visited: the current one adds its full stats and skills, others
        // only add their basic skill once their exp equals the config Exp.
        foreach (var item in DynamicData.ClassDic.Keys)
        {
            PlayerClassConfig classConfig = PlayerClassConfigInfo.Instance.GetDataByID(item);
            if (item == DynamicData.CurClassID)
            {
                AddStatisticByType(PlayerStatisticsType.HP, classConfig.HP);
                AddStatisticByType(PlayerStatisticsType.Attack, classConfig.Attack);
                AddStatisticByType(PlayerStatisticsType.Defense, classConfig.Defense);
                AddStatisticByType(PlayerStatisticsType.Vitality, classConfig.Vitality);
                AddStatisticByType(PlayerStatisticsType.Capacity, classConfig.Capacity);
                AddStatisticByType(PlayerStatisticsType.Agility, classConfig.Agility);
                AddStatisticByType(PlayerStatisticsType.Intellect, classConfig.Intellect);
                AddStatisticByType(PlayerStatisticsType.Courage, classConfig.Courage);
                AddStatisticByType(PlayerStatisticsType.Moral, classConfig.Moral);
                AddStatisticByType(PlayerStatisticsType.Luck, classConfig.Luck);
                ActivationSkill(classConfig.BasicSkill);
                // Integer half of Exp: with Exp 101 the high skill unlocks at 50 exp, matching the
                // threshold GetExp uses.
                if(DynamicData.ClassDic[item] >= classConfig.Exp/2)
                    ActivationSkill(classConfig.HighSkill);

                //职业装备契合
                if(DynamicData.CurWeaponID != 0 && DynamicData.CurArmourID != 0)
                {
                    EquipConfig weaponConfig = EquipConfigInfo.Instance.GetDataByID(DynamicData.CurWeaponID);
                    EquipConfig armorConfig = EquipConfigInfo.Instance.GetDataByID(DynamicData.CurArmourID);
                    if (classConfig.EquipFit == weaponConfig.Type && classConfig.EquipFit == armorConfig.Type)
                    {
                        string[] fittedDatas = CommonTool.SplitDatasString(classConfig.FitProperties, '|');
                        for (int i = 0; i < fittedDatas.Length; i++)
                        {
                            // Example: armorPhyscs 30 and an Attack entry of 50 adds 30*50/100 =
                            // 15. A result of 0, as from 1*50/100, is raised to 1, and stats other
                            // than Attack and Intellect always add 1 whatever their listed value.
                            int[] fittedValue = CommonTool.GetIntArray4String(fittedDatas[i], ',');
                            int addValue = 0;
                            if(fittedValue[0] == (int)PlayerStatisticsType.Attack)
                                addValue = armorPhyscs * fittedValue[1] / 100;
                            else if(fittedValue[0] == (int)PlayerStatisticsType.Intellect)
                                addValue = armorMagic * fittedValue[1] / 100;
                            addValue = addValue > 0 ? addValue : 1;//保底加1
                            AddStatisticByType((PlayerStatisticsType)fittedValue[0], addValue);
                        }
                    }
                }
            }
            else if (DynamicData.ClassDic[item] == classConfig.Exp)//未激活职业激活技能
            {
                ActivationSkill(classConfig.BasicSkill);
            }
        }

        // Computed only after every source is summed, so Fight reflects the final totals.
        Fight = GetStatisticByType(PlayerStatisticsType.Attack) + GetStatisticByType(PlayerStatisticsType.Defense);
        // Raised at the end of every rebuild, including during creation and after each equip
        // change.
        GameApp.Instance.EventManager.Execute(this, EventConfig.UPDATE_PLAYER_INFO);
    }

    /// <summary>
    /// 激活技能加到已激活技能表里
    /// </summary>
    private void ActivationSkill(int id)
    {
        // 0 means no skill; duplicates are dropped, so the list keeps the order of first
        // activation.
        if (id != 0 && !ActivationSkillList.Contains(id))
            ActivationSkillList.Add(id);
    }

    /// <summary>
    /// 装备武器
    /// </summary>
    public void SetWeapon(int weaponID)
    {
        // 0 unequips the slot. An ID not in EquipIDList only logs an error and leaves the slot and
        // cache unchanged.
        if (DynamicData.EquipIDList.Contains(weaponID) || weaponID == 0)
        {
            DynamicData.CurWeaponID = weaponID;
            UpdatePlayerCache();
        }
        else
            Debug.LogError("错误，武器未持有，不可装备，武器ID:" + weaponID);
    }

    /// <summary>
    /// 装备铠甲
    /// </summary>
    public void SetArmour(int armourID)
    {
        if (DynamicData.EquipIDList.Contains(armourID) || armourID == 0)
        {
            DynamicData.CurArmourID = armourID;
            UpdatePlayerCache();
        }
        else
            Debug.LogError("错误，护甲未持有，不可装备，护甲ID:" + armourID);
    }
    
    /// <summary>
    /// 装备职业
    /// </summary>
    public void SetClass(int classID)
    {
        // Needs an owned class key or 0; otherwise only an error is logged.
        if (DynamicData.ClassDic.ContainsKey(classID) || classID == 0)
        {
            DynamicData.CurClassID = classID;
            UpdatePlayerCache();
        }
        else
            Debug.LogError("错误，职业未激活，不可使用，职业ID:" + classID);
    }

    /// <summary>
    /// 携带宝物
    /// </summary>
    public void SetTreasureItem(int treasureID)
    {
        // Ownership is checked against ItemDic keys; the TreasureItem flag is not checked here.
        if (DynamicData.ItemDic.ContainsKey(treasureID) || treasureID == 0)
        {
            DynamicData.CurTreasureItemID = treasureID;
            UpdatePlayerCache();
        }
        else
            Debug.LogError("错误，道具【宝物】未持有，不可装备，道具ID:" + treasureID);
    }

    /// <summary>
    /// 携带消耗道具
    /// </summary>
    public void CarryUseItems(int[] bags)
    {
        // bags[i] fills UseItems slot i. A 0 entry leaves that slot as it was, and an unowned ID
        // logs an error and also leaves it.
        for (int i = 0; i < bags.Length; i++)
        {
            int itemID = bags[i];
            if (itemID != 0)
            {
                if (DynamicData.ItemDic.ContainsKey(itemID))
                {
                    ItemConfig itemConfig = ItemConfigInfo.Instance.GetDataByID(itemID);
                    if (itemConfig.Stackable)
                        UsedUpItem(itemID, 1);//可堆叠的装备即减少使用数量

                    DynamicData.UseItems[i] = itemID;
                }
                else
                    Debug.LogError("错误，道具未持有，不可携带，道具ID:" + itemID);
            }
        }
        // One rebuild after all slots are filled, so carried item bonuses count from here on.
        UpdatePlayerCache();
    }

    #region Item
    /// <summary>
    /// 获得新道具
    /// </summary>
    public void GetNewItem(int id, int number)
    {
        if (!DynamicData.ItemDic.ContainsKey(id))
            DynamicData.ItemDic.Add(id, 0);
        // A new ID starts at 0 and then adds number; no cache rebuild happens here.
        DynamicData.ItemDic[id] += number;

        ItemConfig itemConfig = ItemConfigInfo.Instance.GetDataByID(id);
        // The TreasureConfig is looked up by this item's ID, and one of its TreasureMapID item is
        // consumed through UsedUpItem.
        if(itemConfig.TreasureItem)//获得了宝物则减少宝物图
        {
            TreasureConfig treasureConfig = TreasureConfigInfo.Instance.GetDataByID(itemConfig.ID);
            UsedUpItem(treasureConfig.TreasureMapID, 1);
        }
    }

    /// <summary>
    /// 使用掉道具
    /// </summary>
    public void UsedUpItem(int id, int number)
    {
        if (DynamicData.ItemDic.ContainsKey(id))
        {
            // Counts at or below 0 are removed, so this path leaves no non-positive entries; a
            // missing ID only logs an error.
            DynamicData.ItemDic[id] -= number;

            if (DynamicData.ItemDic[id] <= 0)
                DynamicData.ItemDic.Remove(id);
        }
        else
            Debug.LogError("使用道具不存在，错误，道具ID：" + id);
    }
    #endregion

    #region Equip
    /// <summary>
    /// 获得新装备
    /// </summary>
    public void GetNewEquip(int id)
    {
        // Keeps EquipIDList free of duplicates; a repeat only logs an error.
        if (!DynamicData.EquipIDList.Contains(id))
            DynamicData.EquipIDList.Add(id);
        else
            Debug.LogError("获得已解锁装备，错误，装备ID：" + id);
    }
    #endregion

    #region Class
    /// <summary>
    /// 获得经验
    /// </summary>
    public void GetExp(int number)
    {
        // Only the current class gains exp; with no class (ID 0) the reward is lost.
        if (DynamicData.CurClassID != 0)
        {
            PlayerClassConfig classConfig = PlayerClassConfigInfo.Instance.GetDataByID(DynamicData.CurClassID);
            int maxExp = classConfig.Exp;
            // Indexes ClassDic directly, so CurClassID must be an owned key, which SetClass and
            // CreateDynamicDataByOrigin keep true.
            if (DynamicData.ClassDic[DynamicData.CurClassID] < maxExp)
            {
                int prev = DynamicData.ClassDic[DynamicData.CurClassID];
                int cur = DynamicData.ClassDic[DynamicData.CurClassID] + number;
                // Example: Exp 100, prev 40, number 20 gives cur 60, crossing 50, so the high
                // skill unlocks; prev 90 plus 30 is capped at 100. At the cap nothing changes.
                cur = cur > maxExp ? maxExp : cur;
                if (prev < maxExp / 2 && cur >= maxExp / 2)//跨越职业解锁技能阶段
                {
                    // Adds straight to the cached list without a rebuild; the next
                    // UpdatePlayerCache derives the same skill again from the half-exp rule.
                    ActivationSkill(classConfig.HighSkill);
                    Print("恭喜，解锁当前职业新技能，职业ID:" + classConfig.ID);
                }
                DynamicData.ClassDic[DynamicData.CurClassID] = cur;
            }
        }
    }
    /// <summary>
    /// 获得新职业
    /// </summary>
    public void GetNewClass(int id)
    {
        // A new class starts at 0 exp; a repeat only logs an error.
        if (!DynamicData.ClassDic.ContainsKey(id))
            DynamicData.ClassDic.Add(id, 0);
        else
            Debug.LogError("获得已解锁职业，错误，职业ID：" + id);
    }
    #endregion

    #region Treasure
    /// <summary>
    /// 获得藏宝图碎片概率
    /// </summary>
    public void GetTreasureRate(int id, int number)
    {
        // A missing entry starts at 0. Example: UpperLimit 100, current 90, number 30 clamps to
        // 100 and grants one map item; later calls see the limit and do nothing, so the map is
        // granted once per ID.
        if (!DynamicData.TreasureRateDic.ContainsKey(id))
            DynamicData.TreasureRateDic.Add(id, 0);
        TreasureConfig treasureConfig = TreasureConfigInfo.Instance.GetDataByID(id);
        if (DynamicData.TreasureRateDic[id] < treasureConfig.UpperLimit)
        {
            DynamicData.TreasureRateDic[id] += number;
            if(DynamicData.TreasureRateDic[id] >= treasureConfig.UpperLimit)
            {
                DynamicData.TreasureRateDic[id] = treasureConfig.UpperLimit;
                //战利品藏宝碎片满100%则合成完整藏宝图
                GetNewItem(treasureConfig.TreasureMapID, 1);
                Print("恭喜，获得新藏宝图，ID：" + treasureConfig.TreasureMapID);
            }
        }
    }
    #endregion

    /// <summary>
    /// 根据角色动态数据生成
    /// </summary>
    public void CreatePlayerByDynamicData(PlayerDynamicData dd)
    {
        // Rebuild before Init; CurVitality keeps its saved value here.
        DynamicData = dd;
        UpdatePlayerCache();
        Init();
    }

    /// <summary>
    /// 创建新数据
    /// </summary>
    public void CreatePlayerByNew(int originID)
    {
        // The rebuild must come before CurVitality is read, since the Vitality total only exists
        // in the cache after UpdatePlayerCache.
        DynamicData = CreateDynamicDataByOrigin(originID);
        UpdatePlayerCache();
        DynamicData.CurVitality = GetStatisticByType(PlayerStatisticsType.Vitality);
        Init();
    }

    /// <summary>
    /// Resets both flags so a created or loaded player starts in Rest or Idle; the countdown is not
    /// reset here.
    /// </summary>
    private void Init()
    {
        m_isInit = true;
        m_isExplore = false;
        m_hadReward = false;
    }

    /// <summary>
    /// 根据出身配置生成动态数据
    /// </summary>
    private PlayerDynamicData CreateDynamicDataByOrigin(int originID)
    {
        // Builds fresh dynamic data from the origin's pack; without a pack only OriginID is set
        // and a warning is logged.
        PlayerDynamicData data = new PlayerDynamicData();
        data.OriginID = originID;
        PlayerOriginConfig originConfig = PlayerOriginConfigInfo.Instance.GetDataByID(originID);
        PackConfig packConfig = PackConfigInfo.Instance.GetDataByID(originConfig.PackID);
        if (packConfig != null)
        {
            data.ChangeGold(packConfig.Gold);
            if (!string.IsNullOrEmpty(packConfig.Item))//获得初始道具
            {
                string[] itemDataStrs = CommonTool.SplitDatasString(packConfig.Item, '|');
                for (int i = 0; i < itemDataStrs.Length; i++)
                {
                    // Item is "id,count|id,count". Dictionary.Add throws on a repeated ID, and
                    // when several treasure items are listed the last one becomes
                    // CurTreasureItemID.
                    int[] itemData = CommonTool.GetIntArray4String(itemDataStrs[i], ',');
                    data.ItemDic.Add(itemData[0], itemData[1]);

                    ItemConfig itemConfig = ItemConfigInfo.Instance.GetDataByID(itemData[0]);
                    if (itemConfig.TreasureItem)
                        data.CurTreasureItemID = itemData[0];
                }
            }
            if (!string.IsNullOrEmpty(packConfig.Equip))//获得初始装备
            {
                // Equip is a comma list; ADType 1 fills the weapon slot and ADType 2 the armour
                // slot, the last listed winning, while others are only owned.
                int[] itemData = CommonTool.GetIntArray4String(packConfig.Equip, ',');
                for (int i = 0; i < itemData.Length; i++)
                {
                    data.EquipIDList.Add(itemData[i]);
                    EquipConfig equipConfig = EquipConfigInfo.Instance.GetDataByID(itemData[i]);
                    if (equipConfig.ADType == 1)//武器
                        data.CurWeaponID = itemData[i];
                    else if(equipConfig.ADType == 2)//防具
                        data.CurArmourID = itemData[i];
                }
            }
            //获得初始职业
            if (packConfig.PlayerClass != 0)
            {
                // The starting class begins at 0 exp and is made current.
                data.ClassDic.Add(packConfig.PlayerClass, 0);
                data.CurClassID = packConfig.PlayerClass;
            }
        }
        else
            Debug.LogWarning("角色行囊不存在，行囊ID:" + originConfig.PackID);

        return data;
    }

    /// <summary>
    /// 加法
    /// </summary>
    private void AddStatisticByType(PlayerStatisticsType type, int add)
    {
        // A missing stat starts from 0 before the addition.
        if (!statisticDic.ContainsKey(type))
            statisticDic[type] = 0;
        statisticDic[type] += add;
    }

    /// <summary>
    /// 设置
    /// </summary>
    private void SetStatisticByType(PlayerStatisticsType type, int numb)
    {
        if (!statisticDic.ContainsKey(type))
            statisticDic[type] = 0;

        // Overwrites the total, but the next rebuild clears and re-sums it.
        statisticDic[type] = numb;
    }

    public int GetStatisticByType(PlayerStatisticsType type)
    {
        // Reading a missing stat inserts 0 for it, so lookups also add keys.
        if (!statisticDic.ContainsKey(type))
            statisticDic[type] = 0;
        return statisticDic[type];
    }
    #endregion

    #region Explore
    public void GoToExplore(int supplyNumb)
    {
        // The first two explorations carry a fixed item ID in slot 0; CarryUseItems needs that
        // item owned, or it only logs an error.
        if (DynamicData.ExploreTimes == 0)//探索前填上补给动态数据
            CarryUseItems(new int[] { 401, 0, 0, 0 });
        else if (DynamicData.ExploreTimes == 1)
            CarryUseItems(new int[] { 409, 0, 0, 0 });

        DynamicData.ExploreTimes++;
        m_isExplore = true;
        //恢复血量和活力
        DynamicData.CurHP = GetStatisticByType(PlayerStatisticsType.HP);
        DynamicData.CurVitality = GetStatisticByType(PlayerStatisticsType.Vitality);
        DynamicData.UseSupply = supplyNumb;
        DynamicData.CurMapID = 1010;
        //初始化探索日志
        DynamicData.CurExploreLog = new ExploreLogData();
        DynamicData.CurExploreLog.NeedTimeByMinute = 0;
        DynamicData.CurExploreLog.StartTime = string.Empty;
        GameClient.Instance.ExploreManager.DoExplore(this);
        GameApp.Instance.EventManager.Execute(this, EventConfig.GOTO_EXPLORE);
        // The stage event carries 1 when leaving and 0 on return.
        GameApp.Instance.EventManager.Execute(this, EventConfig.UPDATE_STAGE, 1);
    }
    public void UpdatePlayerTime()
    {
        // Called per frame; does nothing until Init has run.
        if (!m_isInit) return;

        if (GameState == PlayerGameState.Explore)
        {
            m_exploreCountdown -= Time.deltaTime;
            // Once the duration runs out, the state moves from Explore to Settlement and the
            // countdown is restored for the next trip.
            if(m_exploreCountdown <= 0)
            {
                m_isExplore = false;
                m_hadReward = true;
                m_exploreCountdown = m_exploreCDB;
                GameApp.Instance.EventManager.Execute(this, EventConfig.COMBACKEXPLORE);
                GameApp.Instance.EventManager.Execute(this, EventConfig.UPDATE_STAGE, 0);

                // Each return moves the main story one step forward.
                GameClient.Instance.StoryManager.CheckStory(StroyKey.MainThread);
            }
        }
        // Rest only holds when both flags are false and UsedVitality is positive; the first tick
        // in that state zeroes it, so rest ends at once. In the frame where exploring ends,
        // GameState is already Settlement, so this branch does not run.
        if(GameState == PlayerGameState.Rest)
        {
            DynamicData.UsedVitality = 0;
            GameApp.Instance.EventManager.Execute(this, EventConfig.END_OF_REST);
        }
    }

    public void GetExploreReward()
    {
        // Needs the log created by GoToExplore; after settlement it is null until the next
        // exploration.
        List<ExploreSerializeData> cellList = DynamicData.CurExploreLog.CellList;
        for (int i = 0; i < cellList.Count; i++)
        {
            // Pathfinding entries give no reward; the others apply in log order.
            if (!cellList[i].IsPathfinding)
            {
                MapConfig mapConfig = MapConfigInfo.Instance.GetDataByID(cellList[i].MapID);
                switch (cellList[i].RewardType)//获得奖励数据
                {
                    case CheckoutType.Item:
                        GetNewItem(cellList[i].RewardID, cellList[i].RewardNumber);
                        break;
                    case CheckoutType.Equip:
                        // The equipment is added before CheckStory, because the story's auto-equip
                        // calls SetWeapon or SetArmour, which require the ID in EquipIDList.
                        GetNewEquip(cellList[i].RewardID);
                        GameClient.Instance.StoryManager.CheckStory(StroyKey.GetNewEquip, cellList[i].RewardID); 
                        break;
                    case CheckoutType.Gold:
                        DynamicData.ChangeGold(cellList[i].RewardNumber);
                        break;
                    case CheckoutType.Exp://获得经验
                        GetExp(cellList[i].RewardNumber);
                        break;
                    case CheckoutType.Class:
                        GetNewClass(cellList[i].RewardID);
                        break;
                    case CheckoutType.TreasureChip:
                        GetTreasureRate(cellList[i].RewardID, cellList[i].RewardNumber);
                        break;
                }
            }
        }

        #region 结算后处理

        //清理使用道具插槽，已用掉的不清，可堆叠的已经-1了。
        for (int i = 0; i < DynamicData.UseItems.Length; i++)
        {
            DynamicData.UseItems[i] = 0;
        }
        // Rebuilt after the slots are cleared, so carried item bonuses no longer count.
        UpdatePlayerCache();

        DynamicData.CurExploreLog = null;//清理一下日志
        #endregion

        // GameState now falls back to Rest or Idle depending on UsedVitality.
        m_hadReward = false;
        GameApp.Instance.EventManager.Execute(this, EventConfig.GETED_REWARD);
    }
    #endregion
}
