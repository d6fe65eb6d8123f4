/*
 * Walks the loaded Map, Adventure and Plan config tables and logs a Unity error for each entry
 * whose cross-table reference, condition string or cost/reward string fails a check, without
 * stopping or changing any data. CheckAll drives the three table passes. Adventure and Plan hand
 * their condition strings to CheckRandomCondition, and Plan also hands its reward and cost strings
 * to CheckCheckout. Those helpers split a string on '|' into entries and each entry on ',' into
 * ints, then check length, enum type and the referenced ID for each type. Each error carries the
 * table name and row ID so the faulty row can be found.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// xml配置数据检查,确保配置无问题
/// </summary>
public class CheckXmlData : MonoBehaviour
{

    public CheckXmlData()
    {
    }

    /// <summary>
    /// 启动检查
    /// </summary>
    public void CheckAll()
    {
        // The passes share no state in this class, so the order only sets the order of the log
        // output: map references into Adventure, then adventure references into Plan, then Plan's
        // own fields.
        CheckMap();
        CheckAdventure();
        CheckPlan();
    }

    #region 具体检查表格方法

    /// <summary>
    /// 检查Map表
    /// </summary>
    public void CheckMap()
    {
        print("开始检查Map表");
        // Every map row is checked, and a failure logs and moves on, so one run reports all broken
        // rows rather than stopping at the first.
        Dictionary<int, MapConfig> configs = MapConfigInfo.Instance.GetDatas();
        foreach (MapConfig conf in configs.Values)
        {
            //检查地图事件组
            var advIds = CommonTool.GetIntArray4String(conf.AdventureGroup, ',');
            for (int i = 0; i < advIds.Length; i++)
            {
                var adv = AdventureConfigInfo.Instance.GetDataByID(advIds[i]);
                if (adv == null)
                {
                    Debug.LogError(string.Format("Map表事件组错误,MapID：{0},AdvID:{1}", conf.ID, advIds[i]));
                }
            }
            //检查推进事件
            var advPath = AdventureConfigInfo.Instance.GetDataByID(conf.PathfindingAdventure);
            if (advPath == null)
            {
                Debug.LogError(string.Format("Map表推进事件错误,MapID：{0},AdvID:{1}", conf.ID, conf.PathfindingAdventure));
            }
        }
        print("Map表检查结束");
    }

    /// <summary>
    /// 检查Adventure表
    /// </summary>
    public void CheckAdventure()
    {
        print("开始检查Adventure表");
        Dictionary<int, AdventureConfig> configs = AdventureConfigInfo.Instance.GetDatas();
        foreach (AdventureConfig conf in configs.Values)
        {
            //检查强制条件与权重加值
            CheckRandomCondition("Adventure表", conf.ID, conf.Enforcement, true);
            CheckRandomCondition("Adventure表", conf.ID, conf.WeightAddition, false);
            //检查决策组
            var planIds = CommonTool.GetIntArray4String(conf.PlanGroup, ',');
            for (int i = 0; i < planIds.Length; i++)
            {
                var plan = PlanConfigInfo.Instance.GetDataByID(planIds[i]);
                if (plan == null)
                {
                    Debug.LogError(string.Format("Adventure表决策组错误,AdvID:{0},PlanID:{1}", conf.ID, planIds[i]));
                }
            }
        }
        print("Adventure表检查结束");
    }

    /// <summary>
    /// 检查Plan表
    /// </summary>
    public void CheckPlan()
    {
        print("开始检查Plan表");
        Dictionary<int, PlanConfig> configs = PlanConfigInfo.Instance.GetDatas();
        foreach (PlanConfig conf in configs.Values)
        {
            //检查引用参数
            if (conf.Type == 1001 || conf.Type == 2)
            {
                var enemy = EnemyConfigInfo.Instance.GetDataByID(conf.Parameter);
                if (enemy == null)
                {
                    Debug.LogError(string.Format("Plan表类型参数出错,战斗类型找不到敌人,PlanID{0},EnemyID{1}", conf.ID, conf.Parameter));
                }
            }
            //检查强制条件与权重加值
            CheckRandomCondition("Plan表", conf.ID, conf.Enforcement, true);
            CheckRandomCondition("Plan表", conf.ID, conf.WeightAddition, false);
            //检查成功奖励与消耗
            CheckCheckout("Plan表", conf.ID, conf.SuccReward, true);
            CheckCheckout("Plan表", conf.ID, conf.SuccCost, false);
            //时间消耗配置
            if (!string.IsNullOrEmpty(conf.TimeCost))
            {
                int[] costs = CommonTool.GetIntArray4String(conf.TimeCost, ',');
                if (costs.Length != 2)
                {
                    Debug.LogError(string.Format("Plan表,时间消耗配置长度出错,PlanID{0}", conf.ID));
                }
                else if (costs[0] > costs[1])
                {
                    Debug.LogError(string.Format("Plan表,时间消耗配置数值出错,PlanID{0}", conf.ID));
                }
            }
            //体力消耗配置
            if (!string.IsNullOrEmpty(conf.BasicsVitalityCost))
            {
                int[] costs = CommonTool.GetIntArray4String(conf.BasicsVitalityCost, ',');
                if (costs.Length != 2)
                {
                    Debug.LogError(string.Format("Plan表,体力消耗配置长度出错,PlanID{0}", conf.ID));
                }
                else if (costs[0] > costs[1])
                {
                    Debug.LogError(string.Format("Plan表,体力消耗配置数值出错,PlanID{0}", conf.ID));
                }
            }
            //补给消耗配置
            if (!string.IsNullOrEmpty(conf.BasicsSupplyCost))
            {
                int[] costs = CommonTool.GetIntArray4String(conf.BasicsSupplyCost, ',');
                if (costs.Length != 2)
                {
                    Debug.LogError(string.Format("Plan表,补给消耗配置长度出错,PlanID{0}", conf.ID));
                }
                else if (costs[0] > costs[1])
                {
                    Debug.LogError(string.Format("Plan表,补给消耗配置数值出错,PlanID{0}", conf.ID));
                }
            }
        }
        print("Plan表检查结束");
    }

    /// <summary>
    /// 检查Equip表
    /// </summary>
    public void CheckEquip()
    {
        print("开始检查Equip表");
        Dictionary<int, EquipConfig> configs = EquipConfigInfo.Instance.GetDatas();
        foreach (EquipConfig conf in configs.Values)
        {
        }
        print("Equip表检查结束");
    }

    #endregion


    #region 检验辅助方法

    /// <summary>
    /// 检查随机条件
    /// </summary>
    private void CheckRandomCondition(string tabName, int id, string condition, bool isEnforcement)
    {
        // Validates a '|'-separated list of conditions, each a ','-separated int list whose first
        // int is a LogicalConditionType and whose second is the value or ID that type refers to.
        string str = isEnforcement ? "强制条件" : "权重加值";
        string[] spilt = CommonTool.SplitDatasString(condition, '|');
        for (int i = 0; i < spilt.Length; i++)
        {
            int[] conds = CommonTool.GetIntArray4String(spilt[i], ',');
            // Length decides the format: enforcement needs 2 ints and weight addition 5, e.g.
            // enforcement "2,1005,1" has three, is logged, and continue skips its remaining
            // checks.
            if (isEnforcement ? conds.Length != 2 : conds.Length != 5)
            {
                Debug.LogError(string.Format("{0},{1}配置错误,长度错误,ID:{2}", tabName, str, id));
                continue;
            }
            // An undefined type is logged but not skipped; the cast in the switch then matches no
            // case and lands in default, so no further check runs for it.
            if (!System.Enum.IsDefined(typeof(LogicalConditionType), conds[0]))
            {
                Debug.LogError(string.Format("{0},{1}配置错误,类型错误,ID:{2}", tabName, str, id));
            }
            switch ((LogicalConditionType)conds[0])
            {
                case LogicalConditionType.VictoryTimes:
                case LogicalConditionType.Hearsay:
                    // The target must lie in 1..10 inclusive: 1 and 10 pass, 0 and 11 are logged.
                    // The same bound is used for Hearsay in CheckCheckout.
                    if (conds[1] > 10 || conds[1] < 1)
                    {
                        Debug.LogError(string.Format("{0},{1}配置错误,地图消息类型,大地图越界,ID:{2}", tabName, str, id));
                    }
                    break;
                case LogicalConditionType.Item:
                    var item = ItemConfigInfo.Instance.GetDataByID(conds[1]);
                    if (item == null)
                    {
                        Debug.LogError(string.Format("{0},{1}配置错误,道具类型,道具未找到,ID:{2},ItemID:{3}", tabName, str, id, conds[1]));
                    }
                    break;
                case LogicalConditionType.Skill:
                    var skill = SkillConfigInfo.Instance.GetDataByID(conds[1]);
                    if (skill == null)
                    {
                        Debug.LogError(string.Format("{0},{1}配置错误,技能类型,技能未找到,ID:{2},SkillID:{3}", tabName, str, id, conds[1]));
                    }
                    break;
                case LogicalConditionType.Statistic:
                    //额外判断
                    if (!System.Enum.IsDefined(typeof(PlayerStatisticsType), conds[1]))
                    {
                        Debug.LogError(string.Format("{0},{1}配置错误,属性类型,属性类型未找到,ID:{2},StatisticType:{3}", tabName, str, id, conds[1]));
                    }
                    break;
                case LogicalConditionType.TreasureItem:
                    //物品与图鉴
                    var treaI = ItemConfigInfo.Instance.GetDataByID(conds[1]);
                    if (treaI == null)
                    {
                        Debug.LogError(string.Format("{0},{1}配置错误,宝物类型,宝物道具未找到,ID:{2},TItemID:{3}", tabName, str, id, conds[1]));
                    }
                    var treaB = TreasureConfigInfo.Instance.GetDataByID(conds[1]);
                    if (treaB == null)
                    {
                        Debug.LogError(string.Format("{0},{1}配置错误,宝物类型,宝物图鉴未找到,ID:{2},TreaID:{3}", tabName, str, id, conds[1]));
                    }
                    break;
                // Fight and default entries get no reference check beyond length and type.
                case LogicalConditionType.Fight:
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// 检查消耗奖励
    /// </summary>
    private void CheckCheckout(string tabName, int id, string checkout, bool isReward)
    {
        // Validates reward or cost strings: '|'-separated entries of six ints, where the first is
        // a CheckoutType, the second the target ID or value, and the third and fourth a random
        // range that must not be descending.
        string str = isReward ? "奖励" : "消耗";
        string[] spilt = CommonTool.SplitDatasString(checkout, '|');
        for (int i = 0; i < spilt.Length; i++)
        {
            int[] ckt = CommonTool.GetIntArray4String(spilt[i], ',');
            if (ckt.Length != 6)
            {
                Debug.LogError(string.Format("{0},{1}配置错误,长度错误,ID:{2}", tabName, str, id));
                continue;
            }
            if (!System.Enum.IsDefined(typeof(CheckoutType), ckt[0]))
            {
                Debug.LogError(string.Format("{0},{1}配置错误,类型错误,ID:{2}", tabName, str, id));
            }
            // The range check runs even when the type is undefined, e.g. "3,0,50,20,0,0" logs a
            // range error because 50 > 20.
            if (ckt[2] > ckt[3])
            {
                Debug.LogError(string.Format("{0},{1}配置错误,随机区间错误,ID:{2}", tabName, str, id));
            }
            switch ((CheckoutType)ckt[0])
            {
                case CheckoutType.Item:
                    var item = ItemConfigInfo.Instance.GetDataByID(ckt[1]);
                    if (item == null)
                    {
                        Debug.LogError(string.Format("{0},{1}配置错误,道具类型,道具未找到,ID:{2},ItemID{3}", tabName, str, id, ckt[1]));
                    }
                    break;
                case CheckoutType.Equip:
                    var equip = EquipConfigInfo.Instance.GetDataByID(ckt[1]);
                    if (equip == null)
                    {
                        Debug.LogError(string.Format("{0},{1}配置错误,装备类型,装备未找到,ID:{2},EquipID{3}", tabName, str, id, ckt[1]));
                    }
                    break;
                case CheckoutType.Class:
                    var playerClass = PlayerClassConfigInfo.Instance.GetDataByID(ckt[1]);
                    if (playerClass == null)
                    {
                        Debug.LogError(string.Format("{0},{1}配置错误,职业类型,职业未找到,ID:{2},ClassID{3}", tabName, str, id, ckt[1]));
                    }
                    break;
                case CheckoutType.MapID:
                    // A MapID target of 0 is accepted without a lookup; any other value must be a
                    // known map ID.
                    if (ckt[1] != 0)
                    {
                        var map = MapConfigInfo.Instance.GetDataByID(ckt[1]);
                        if (map == null)
                        {
                            Debug.LogError(string.Format("{0},{1}配置错误,地图类型,地图未找到,ID:{2},MapID{3}", tabName, str, id, ckt[1]));
                        }
                    }
                    break;
                // These types refer to no other table, so only the length, type and range checks
                // above apply.
                case CheckoutType.HP:
                case CheckoutType.Supply:
                case CheckoutType.Gold:
                case CheckoutType.Exp:
                case CheckoutType.Vitality:
                    break;
                case CheckoutType.Hearsay:
                    if (ckt[1] > 10 || ckt[1] < 1)
                    {
                        Debug.LogError(string.Format("{0},{1}配置错误,地图消息类型,大地图越界,ID:{2}", tabName, str, id));
                    }
                    break;
                case CheckoutType.TreasureChip:
                    // As with TreasureItem conditions, the same ID must exist both as an item and
                    // as a treasure entry.
                    var treaI = ItemConfigInfo.Instance.GetDataByID(ckt[1]);
                    if (treaI == null)
                    {
                        Debug.LogError(string.Format("{0},{1}配置错误,宝物类型,宝物道具未找到,ID:{2},TItemID{3}", tabName, str, id, ckt[1]));
                    }
                    var treaB = TreasureConfigInfo.Instance.GetDataByID(ckt[1]);
                    if (treaB == null)
                    {
                        Debug.LogError(string.Format("{0},{1}配置错误,宝物类型,宝物图鉴未找到,ID:{2},TreaID{3}", tabName, str, id, ckt[1]));
                    }
                    break;
                default:
                    break;
            }
        }
    }

    #endregion
}
