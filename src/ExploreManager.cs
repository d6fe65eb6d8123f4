/*
 * Runs one automated exploration for a player and records each step as an ExploreSerializeData
 * cell appended to the current explore log. DoExplore loops: GetAdventure draws an adventure from
 * the current map's group, GetPlan draws a plan for it, and DoPlan applies that plan's time,
 * supply and vitality costs, an optional battle, one weighted reward and one weighted cost;
 * GoToNextMapBlock then adds a pathfinding cell. Both pickers work the same way: the first entry
 * whose IsEnforcement condition holds wins outright, else a roulette draw runs over weights from
 * GetAllWeight. The player's DynamicData is changed in place, and the loop ends once vitality, HP
 * or supply drops to zero or below, or the map ID becomes 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ExploreManager {

    /// <summary>
    /// The map's AdventureGroup is parsed by comma into adventure IDs. A single ID is returned
    /// without checking enforcement or weights. Otherwise the first adventure, in group order,
    /// whose Enforcement condition holds is returned at once, so entries placed earlier take
    /// priority.
    /// </summary>
    private int GetAdventure(PlayerData player)//根据玩家随机获取事件
    {
        MapConfig curMap = MapConfigInfo.Instance.GetDataByID(player.DynamicData.CurMapID);
        int[] adventureAarr = CommonTool.GetIntArray4String(curMap.AdventureGroup, ',');
        if (adventureAarr.Length == 1)
        {
            return adventureAarr[0];
        }

        List<AdventureConfig> tempAdventureList = new List<AdventureConfig>();
        // Keyed by adventure ID, so Add throws if the same ID appears twice in the group.
        Dictionary<int, int> tempAdventureWeightDic = new Dictionary<int, int>();
        int tempAllWeight = 0; 
        for (int i = 0; i < adventureAarr.Length; i++)
        {
            AdventureConfig tempAdventureConfig = AdventureConfigInfo.Instance.GetDataByID(adventureAarr[i]);
            if(IsEnforcement(player, tempAdventureConfig.Enforcement))
            {
                return tempAdventureConfig.ID;
            }
            tempAdventureList.Add(tempAdventureConfig);
            int tempWeight = GetAllWeight(player, tempAdventureConfig.BasicWeight, tempAdventureConfig.WeightAddition);
            tempAllWeight += tempWeight;
            tempAdventureWeightDic.Add(tempAdventureConfig.ID, tempWeight);
        }
        // Roulette draw: the int overload of Random.Range excludes the maximum, so index falls in
        // [0, total). Example with weights 3, 5 and 2 (total 10) and a draw of 6: 6 is not below
        // 3, so index becomes 3; 3 is below 5, so the second adventure is picked.
        int index = UnityEngine.Random.Range(0, tempAllWeight);
        for (int i = 0; i < tempAdventureList.Count; i++)
        {
            if (index < tempAdventureWeightDic[tempAdventureList[i].ID])
            {
                return tempAdventureList[i].ID;
            }
            else
            {
                index -= tempAdventureWeightDic[tempAdventureList[i].ID];
                continue;
            }
        }
        // Reached when the draw passes every entry, for example when every weight is 0 and the
        // draw is 0, which is below none of them.
        UnityEngine.Debug.LogError("异常：无法正确取到事件ID");
        return 0;
    }

    /// <summary>
    /// The condition string holds '|'-separated clauses, each a comma list where [0] is a
    /// LogicalConditionType and [1] an ID. The method returns true on the first clause that
    /// matches: the skill is in ActivationSkillList, the item sits in any UseItems slot, or the ID
    /// equals the current treasure item. Other condition types never match.
    /// </summary>
    private bool IsEnforcement(PlayerData player, string condition)//是否强制执行
    {
        string[] enforcementAarr = CommonTool.SplitDatasString(condition, '|');
        for (int i = 0; i < enforcementAarr.Length; i++)
        {
            int[] tempAarr = CommonTool.GetIntArray4String(enforcementAarr[i], ',');
            switch ((LogicalConditionType)tempAarr[0])
            {
                case LogicalConditionType.Skill:
                    if (player.ActivationSkillList.Contains(tempAarr[1]))
                    {
                        return true;
                    }
                    break;
				case LogicalConditionType.Item:
					for (int j = 0; j < player.DynamicData.UseItems.Length; j++) {
						if (player.DynamicData.UseItems[j] == tempAarr[1]) {
							return true;
                        }
                    }
                    break;
                case LogicalConditionType.TreasureItem:
                    if(player.DynamicData.CurTreasureItemID == tempAarr[1])
                    {
                        return true;
                    }
                    break;
            }
        }
        
        return false;
    }

    /// <summary>
    /// Each '|' clause is read as [type, id, divisor, amount per step, cap], so every clause needs
    /// five numbers. start counts steps: a stat divided by the divisor, or 1 when an item, skill or
    /// treasure is held. ratio = start × amount, limited to the cap when the cap is above 0, and
    /// added to the base. Example: Fight 250, divisor 100, amount 5, cap 8 gives start 2, ratio 10,
    /// capped to 8, so the weight is basic + 8. Unlisted types add 0.
    /// </summary>
    private int GetAllWeight(PlayerData player, int basic, string addition)//计算权值
    {
        int finalWeight = basic;
        string[] additionAarr = CommonTool.SplitDatasString(addition, '|');
        for (int i = 0; i < additionAarr.Length; i++)
        {
            int[] tempAarr = CommonTool.GetIntArray4String(additionAarr[i], ',');
            int start = 0;
            switch ((LogicalConditionType)tempAarr[0])
            {
                case LogicalConditionType.Fight:
                    // Integer division: only whole multiples of the divisor count, and the divisor
                    // must be nonzero.
                    start = player.Fight / tempAarr[2];
                    break;
                case LogicalConditionType.Item:
                    for (int j = 0; j < player.DynamicData.UseItems.Length; j++)
                    {
                        if (player.DynamicData.UseItems[j] == tempAarr[1])
                        {
                            start = 1;
                            break;
                        }
                    }
                    break;
                case LogicalConditionType.Skill:
                    if (player.ActivationSkillList.Contains(tempAarr[1]))
                    {
                        start = 1;
                    }
                    break;
                case LogicalConditionType.Statistic:
                    // The first 5 points of the statistic count for nothing: a value of 17 with
                    // divisor 4 gives (17 − 5) / 4 = 3 steps, and values of 5 or less give 0.
                    int temp = player.GetStatisticByType((PlayerStatisticsType)tempAarr[1]) - 5;
                    temp = temp > 0 ? temp : 0;
                    start = temp / tempAarr[2];
                    break;
                case LogicalConditionType.TreasureItem:
                    if (player.DynamicData.CurTreasureItemID == tempAarr[1])
                    {
                        start = 1;
                    }
                    break;
                case LogicalConditionType.VictoryTimes:
                    // VictoryTimesDic is keyed by map region ID; DoPlan increments it after each
                    // battle that is won.
                    if (player.DynamicData.VictoryTimesDic.ContainsKey(tempAarr[1]))
                    {
                        int temp2 = player.DynamicData.VictoryTimesDic[tempAarr[1]];
                        start = temp2 / tempAarr[2];
                    } else {
                        start = 0;
                    }
                    break;
				case LogicalConditionType.Hearsay:
                 	// Hearsay counts live in the current explore log and are added to by Hearsay
                 	// rewards in DoPlan.
                 	if (player.DynamicData.CurExploreLog.HearsayDic.ContainsKey(tempAarr[1]))
                     {
                        int temp2 = player.DynamicData.CurExploreLog.HearsayDic[tempAarr[1]];
                         start = temp2 / tempAarr[2];
                     } else {
						 start = 0;
                    }
                    break;
            }
            int ratio = start * tempAarr[3];
            if(tempAarr[4] > 0)
            {
               ratio = tempAarr[4] > ratio ? ratio : tempAarr[4];
            }
            finalWeight += ratio;
        }
        return finalWeight;
    }

	/// <summary>
	/// Same selection as GetAdventure, applied to the adventure's PlanGroup: a single plan is
	/// returned as is, the first enforced plan wins, and otherwise a weighted draw decides.
	/// </summary>
	private int GetPlan(PlayerData player, int AdventureID)//决策
    {
        AdventureConfig nowAdventureConfig = AdventureConfigInfo.Instance.GetDataByID(AdventureID);
        int[] planArr = CommonTool.GetIntArray4String(nowAdventureConfig.PlanGroup, ',');
        if (planArr.Length == 1)//决策只有一个的话，直接返回
        {
            return planArr[0];
        }

        List<PlanConfig> planConfigList = new List<PlanConfig>();
        Dictionary<int, int> tempPlanWeightDic = new Dictionary<int, int>();
        int tempAllWeight = 0;

        for (int i = 0; i < planArr.Length; i++)
        {
            PlanConfig tempConfig = PlanConfigInfo.Instance.GetDataByID(planArr[i]);
            if (IsEnforcement(player, tempConfig.Enforcement))
            {
                return tempConfig.ID; //如果强命令，返回该结果
            }
            planConfigList.Add(tempConfig);
            int tempWeight = GetAllWeight(player, tempConfig.BasicWeight, tempConfig.WeightAddition);

            tempAllWeight += tempWeight;
            tempPlanWeightDic.Add(tempConfig.ID, tempWeight);
        }
        int index = UnityEngine.Random.Range(0, tempAllWeight);
        for (int i = 0; i < planConfigList.Count; i++)
        {
            if (index < tempPlanWeightDic[planConfigList[i].ID])
            {
                return planConfigList[i].ID;
            }
            else
            {
                index -= tempPlanWeightDic[planConfigList[i].ID];
                continue;
            }
        }

        UnityEngine.Debug.LogError("异常：无法正确取到决策ID");
        return 0;
    }

    private void DoPlan(PlayerData player, int planID)//进行行动
    {	
		// Results go into the last cell of the log, so callers must append a fresh cell before
		// calling, as DoExplore and GoToNextMapBlock do.
		ExploreSerializeData nowCell = player.DynamicData.CurExploreLog.CellList[player.DynamicData.CurExploreLog.CellList.Count - 1];
		PlanConfig planCfg = PlanConfigInfo.Instance.GetDataByID (planID);
        #region 时间计算
        //时间
        int consumpTime = CommonTool.GetRandomByLimitString(planCfg.TimeCost);
        int moveSpeed = player.GetStatisticByType(PlayerStatisticsType.MoveSpeed);
        // Ceiling division of the rolled time by move speed: 25 at speed 10 gives 2 + 1 = 3
        // minutes. Move speed must be nonzero.
        consumpTime = consumpTime / moveSpeed + (consumpTime % moveSpeed > 0 ? 1 : 0);
        nowCell.CostTime = consumpTime;
        player.DynamicData.CurExploreLog.NeedTimeByMinute += nowCell.CostTime;
        //粮草
        int consumpGrain = CommonTool.GetRandomByLimitString(planCfg.BasicsSupplyCost);
        // Supply and vitality are reduced without a floor and may go negative; DoExplore checks
        // for values at or below zero after each step.
        player.DynamicData.UseSupply -= consumpGrain;
        //体力
        int consumpPower = CommonTool.GetRandomByLimitString(planCfg.BasicsVitalityCost);
        player.DynamicData.CurVitality -= consumpPower;
        #endregion
        #region 如果是战斗，处理战斗结果

        // Plan types 1001 and 2 start a battle, and planCfg.Parameter is used as the enemy ID. The
        // HP cost recorded here is replaced if the cost roll below picks an entry.
        if (planCfg.Type == 1001 || planCfg.Type == 2) //战斗
        {
            nowCell.CostType = CheckoutType.HP;
            nowCell.CostNumber = Battle(player, planCfg.Parameter);
            nowCell.CostDes = CommonText.BattleWinTextID; //打赢
            // A loss returns early, so no victory is counted and no reward or cost is rolled.
            if (player.DynamicData.CurHP <= 0)
            {
                nowCell.CostDes = CommonText.BattleLoseTextID;//打输
                return;
            }
            //记录本区域的胜利次数
            int mapRegionID = MapConfigInfo.Instance.GetDataByID(player.DynamicData.CurMapID).RegionID;
            if (!player.DynamicData.VictoryTimesDic.ContainsKey(mapRegionID))
            {
                player.DynamicData.VictoryTimesDic[mapRegionID] = 0;
            }
            player.DynamicData.VictoryTimesDic[mapRegionID]++;
        }
        #endregion
        #region 收益计算
        int tempW = 0;
        int index = 0;
        // Reward clauses are [type, id, min, max, weight, text ID]. Entries that cannot apply are
        // skipped before weighting and add nothing to the total: a non-stackable item already
        // owned, owned equipment, a class when one was already gained this run, when ClassDic
        // holds planCfg.Parameter or more entries, or when the class is already owned, and
        // treasure chips at 100 or more.
        string[] tempSuccRewardAarry = CommonTool.SplitDatasString(planCfg.SuccReward, '|');
        List<int[]> tempSuccRewardList = new List<int[]>();
        int rewardIndex = -1;
        for (int i = 0; i < tempSuccRewardAarry.Length; i++)
        {
            int[] tempAarr = CommonTool.GetIntArray4String(tempSuccRewardAarry[i], ',');
            switch ((CheckoutType)tempAarr[0])
            {
                case CheckoutType.Item:
                    if (player.DynamicData.ItemDic.ContainsKey(tempAarr[1]))
                    {
                        ItemConfig tempItemConfig = ItemConfigInfo.Instance.GetDataByID(tempAarr[1]);
                        if (!tempItemConfig.Stackable)
                        {
                            continue;
                        }
                    }
                    break;
                case CheckoutType.Equip:
                    if (player.DynamicData.EquipIDList.Contains(tempAarr[1]))
                    {
                        continue;
                    }
                    break;
                case CheckoutType.Class:
                    if (player.DynamicData.CurExploreLog.HadNewClass)
                    {
                        continue;
                    }
                    if (player.DynamicData.ClassDic.Count >= planCfg.Parameter)
                    {
                        continue;
                    }
                    if (player.DynamicData.ClassDic.ContainsKey(tempAarr[1]))
                    {
                        continue;
                    }
                    break;
                case CheckoutType.TreasureChip:
                    if (player.DynamicData.TreasureRateDic.ContainsKey(tempAarr[1]))
                    {
                        int maxTreasureRate = 100;
                        if (player.DynamicData.TreasureRateDic[tempAarr[1]] >= maxTreasureRate)
                        {
                            continue;
                        }
                    }
                    break;
            }
            tempSuccRewardList.Add(tempAarr);
            tempW += tempAarr[4];
        }
        // If every entry was skipped, the total is 0, the draw is 0, no entry matches, and
        // rewardIndex stays −1, so the cell gets no reward.
        index = UnityEngine.Random.Range(0, tempW);
        for (int i = 0; i < tempSuccRewardList.Count; i++)
        {
            if (index < tempSuccRewardList[i][4])
            {
                rewardIndex = i;
                break;
            }
            else
            {
                index -= tempSuccRewardList[i][4];
                continue;
            }
        }
        if (rewardIndex != -1)
        {
            nowCell.RewardType = (CheckoutType)tempSuccRewardList[rewardIndex][0];
            nowCell.RewardID = tempSuccRewardList[rewardIndex][1];
            // The int Random.Range excludes the maximum, so the amount runs from min to max − 1,
            // or is exactly min when the two are equal.
            int number = UnityEngine.Random.Range(tempSuccRewardList[rewardIndex][2], tempSuccRewardList[rewardIndex][3]);

            nowCell.RewardNumber = number;
            nowCell.RewardDes = tempSuccRewardList[rewardIndex][5];
            // Only the types listed here change player state in this method; for other types, such
            // as items, equipment and treasure chips, the reward is only recorded in the cell.
            switch ((CheckoutType)tempSuccRewardList[rewardIndex][0])
            {
                case CheckoutType.Vitality:
                    int temp1 = player.DynamicData.CurVitality + number;
                    int max = player.GetStatisticByType(PlayerStatisticsType.Vitality);
                    // Vitality and HP gains are capped at the player's maximum statistic; supply
                    // gains have no cap.
                    player.DynamicData.CurVitality = temp1 <= max ? temp1 : max;
                    break;
                case CheckoutType.HP:
                    int temp2 = player.DynamicData.CurHP + number;
                    int maxHP = player.GetStatisticByType(PlayerStatisticsType.HP);
                    player.DynamicData.CurHP = temp2 <= maxHP ? temp2 : maxHP;
                    break;
				case CheckoutType.Supply:
                    player.DynamicData.UseSupply += number;
                    break;
                case CheckoutType.Hearsay:
                    if (!player.DynamicData.CurExploreLog.HearsayDic.ContainsKey(tempSuccRewardList[rewardIndex][1]))
                    {
                        player.DynamicData.CurExploreLog.HearsayDic[tempSuccRewardList[rewardIndex][1]] = 0;
                    }
                    player.DynamicData.CurExploreLog.HearsayDic[tempSuccRewardList[rewardIndex][1]] += number;
                    break;
                case CheckoutType.MapID:
                    // Moves the player to another map; the GoToNextMapBlock call that follows in
                    // DoExplore reads this new map.
                    player.DynamicData.CurMapID = tempSuccRewardList[rewardIndex][1] ;
                    break;
                case CheckoutType.Class:
                    // Setting this flag makes the Class filter above skip class rewards for the
                    // rest of this explore log.
                    player.DynamicData.CurExploreLog.HadNewClass = true;
                    break;
            }
        }
        #endregion
        #region 损失计算
        // Cost clauses use the same six-number layout but are not filtered. A drawn cost
        // overwrites CostType, CostNumber and CostDes, including those set by a battle. The
        // deductions below have no floor.
        tempW = 0;
        string[] tempSuccCostAarry = CommonTool.SplitDatasString(planCfg.SuccCost, '|');
        List<int[]> tempSuccCostList = new List<int[]>();
        int costIndex = -1;
        for (int i = 0; i < tempSuccCostAarry.Length; i++)
        {
            int[] tempAarr = CommonTool.GetIntArray4String(tempSuccCostAarry[i], ',');
            tempSuccCostList.Add(tempAarr);
            tempW += tempAarr[4];
        }
        index = UnityEngine.Random.Range(0, tempW);
        for (int i = 0; i < tempSuccCostList.Count; i++)
        {
            if (index < tempSuccCostList[i][4])
            {
                costIndex = i;
                break;
            }
            else
            {
                index -= tempSuccCostList[i][4];
                continue;
            }
        }
        if (costIndex != -1)
        {
            nowCell.CostType = (CheckoutType)tempSuccCostList[costIndex][0];
            nowCell.CostID = tempSuccCostList[costIndex][1];
            int number = UnityEngine.Random.Range(tempSuccCostList[costIndex][2], tempSuccCostList[costIndex][3]);
            nowCell.CostNumber = number;
            nowCell.CostDes = tempSuccCostList[costIndex][5];
            switch ((CheckoutType)tempSuccCostList[costIndex][0])
            {
                case CheckoutType.Vitality:
                    player.DynamicData.CurVitality -= number;
                    break;
                case CheckoutType.HP:
                    player.DynamicData.CurHP -= number;
                    break;
                case CheckoutType.Supply:
                    player.DynamicData.UseSupply -= number;
                    break;
            }
        }
        #endregion
    }

    

    /// <summary>
    /// Appends a pathfinding cell for the current map. If the map defines a PathfindingAdventure,
    /// that adventure is used directly instead of a draw, and a plan is chosen for it and run.
    /// Otherwise CurMapID is set to 0, which DoExplore treats as the end of the exploration.
    /// </summary>
    private void GoToNextMapBlock(PlayerData player)//前往下一个地图块
    {
        MapConfig curMapConfig = MapConfigInfo.Instance.GetDataByID(player.DynamicData.CurMapID);
        ExploreSerializeData nowCell = new ExploreSerializeData();
        player.DynamicData.CurExploreLog.CellList.Add(nowCell);
        nowCell.MapID = player.DynamicData.CurMapID;
        nowCell.IsPathfinding = true;
        if (curMapConfig.PathfindingAdventure != 0)
        {
            nowCell.AdventureID = curMapConfig.PathfindingAdventure;
            int planID = GetPlan(player, curMapConfig.PathfindingAdventure);
            nowCell.PlanID = planID;
            DoPlan(player, planID);
        }
        else
        {
            player.DynamicData.CurMapID = 0;
        }
    }

    /// <summary>
    /// CurExploreLog must already exist. Each pass runs one drawn adventure step and then one
    /// pathfinding step, checking the stop conditions after each. Afterwards UsedVitality is the
    /// maximum vitality minus what remains, which exceeds the maximum if vitality ended below zero.
    /// </summary>
    public void DoExplore(PlayerData player)//探索
    {
        while (true)
        {
            ExploreSerializeData nowCell = new ExploreSerializeData();
            player.DynamicData.CurExploreLog.CellList.Add(nowCell);
            nowCell.MapID = player.DynamicData.CurMapID;
            nowCell.IsPathfinding = false;
            int adventureID = GetAdventure(player);//获取事件
            nowCell.AdventureID = adventureID;
            int planId = GetPlan(player, adventureID);//获取行动
            nowCell.PlanID = planId;
            DoPlan(player, planId);//进行行动
            // Checked before the pathfinding step, so a step that exhausts the player never moves
            // on to another block.
            if (player.DynamicData.CurVitality <= 0 || player.DynamicData.CurHP <= 0 || player.DynamicData.UseSupply <= 0)
            {
                break;
            }
            GoToNextMapBlock(player);
            if (player.DynamicData.CurMapID == 0 || player.DynamicData.CurVitality <= 0 || player.DynamicData.CurHP <= 0 || player.DynamicData.UseSupply <= 0)
            {
                break;
            }
        }
        player.DynamicData.UsedVitality = player.GetStatisticByType(PlayerStatisticsType.Vitality)
                                             - player.DynamicData.CurVitality;

    }

	private int Battle(PlayerData player, int enemyID)//战斗
    {   int totalHurt = 0;
        EnemyConfig enemy = EnemyConfigInfo.Instance.GetDataByID(enemyID);
        int hp = enemy.HP;
        while (true)
        {
            int hptemp = player.GetStatisticByType(PlayerStatisticsType.Attack) - enemy.Defense;
            hptemp = hptemp > 0 ? hptemp : 0;

            int hurtValue = enemy.Attack - player.GetStatisticByType(PlayerStatisticsType.Defense);
            hurtValue = hurtValue > 0 ? hurtValue : 0;

            totalHurt += hurtValue;
            player.DynamicData.CurHP -= hurtValue;
            hp -= hptemp;
            // The last check stops the loop when neither side can do damage. If only the player
            // fails to do damage, the fight goes on until the player's HP runs out.
            if (player.DynamicData.CurHP <= 0 || hp <= 0 || (hptemp == 0 && hurtValue == 0))
            {
                break;
            }
        }
        return totalHurt;
    }
}
