/*
 * Runs many explorations straight through the player model, without screens, and replays each
 * logged cell against its plan row to recompute vitality, HP, supply, hearsay and map. It then
 * settles the run and checks that gold, items, equipment, classes, treasure chips and class
 * experience moved as the log says. Entry and CheckBattle check single cells for the main test,
 * which keeps going until every reward type, cost type and ending has been seen.
 */
using System;
using System.Collections.Generic;
using Xunit;

/// <summary>
/// ExploreManager's rules, over explorations from new players: every outcome is checked against
/// its plan and against what settling it did to the player, until every reward and cost type and
/// every way of ending has come up.
/// </summary>
public class ExploreTests
{
    /// <summary>
    /// Finds the row of a '|'-separated checkout list whose type, ID and text ID match and whose
    /// number is in range, or returns null. Each row is comma-separated, with the type first, the
    /// ID second, the low and high bounds third and fourth, and the text ID sixth. A number matches
    /// if it is from the low bound up to but not including the high bound. It also matches if it
    /// equals the low bound, so a row with bounds 5,5 still accepts 5.
    /// </summary>
    static int[] Entry(string checkout, CheckoutType type, int id, int number, int des)
    {
        foreach (string entry in CommonTool.SplitDatasString(checkout, '|'))
        {
            int[] values = CommonTool.GetIntArray4String(entry, ',');
            if ((CheckoutType)values[0] == type && values[1] == id && values[5] == des && number >= values[2] && (number < values[3] || number == values[2]))
            {
                return values;
            }
        }
        return null;
    }

    static void CheckBattle(PlayerData player, PlanConfig plan, ExploreSerializeData cell, bool last)
    {
        EnemyConfig enemy = EnemyConfigInfo.Instance.GetDataByID(plan.Parameter);
        // Damage per round is clamped at zero, so a defense above the enemy's attack means no HP
        // is lost.
        int hurt = Math.Max(0, enemy.Attack - player.GetStatisticByType(PlayerStatisticsType.Defense));
        int dealt = player.GetStatisticByType(PlayerStatisticsType.Attack) - enemy.Defense;
        Assert.Equal(CheckoutType.HP, cell.CostType);
        if (cell.CostDes == CommonText.BattleLoseTextID)
        {
            // A lost battle must end the log and leave HP at zero or below, and it gives no
            // reward.
            Assert.True(last && player.DynamicData.CurHP <= 0);
            Assert.Equal(CheckoutType.Nothing, cell.RewardType);
        }
        else
        {
            Assert.Equal(CommonText.BattleWinTextID, cell.CostDes);
            // The HP lost on a win is the damage per round times the rounds needed, rounded up by
            // (HP + dealt - 1) / dealt. For example, enemy HP 20 and 5 dealt per round gives 24 /
            // 5 = 4 rounds; at 3 hurt per round the cost is 12.
            Assert.Equal(hurt * ((enemy.HP + dealt - 1) / dealt), cell.CostNumber);
        }
    }

    [Fact]
    public void ExplorationsFollowTheirPlansAndReachEveryRewardCostAndEnding()
    {
        HashSet<CheckoutType> rewards = new HashSet<CheckoutType>();
        HashSet<CheckoutType> costs = new HashSet<CheckoutType>();
        HashSet<string> endings = new HashSet<string>();
        PlayerData player = Game.Player;
        Game.NewPlayer();
        // There are 11 reward types, 3 cost types and 4 endings to reach, with 600 runs as the
        // limit.
        for (int run = 0; run < 600 && (rewards.Count < 11 || costs.Count < 3 || endings.Count < 4); run++)
        {
            // Every third run starts over with a new player holding item 401. The asserts below
            // pin the opening cells for each step of that three-run cycle.
            if (run % 3 == 0)
            {
                player.CreatePlayerByNew(1);
                player.GetNewItem(401, 1);
            }
            player.GoToExplore(run % 2 == 0 ? 100 : 40);
            PlayerDynamicData data = player.DynamicData;
            List<ExploreSerializeData> cells = data.CurExploreLog.CellList;
            // An exploration only stops when vitality, HP or supply has run out, or when the map
            // ID has become 0.
            Assert.True(data.CurVitality <= 0 || data.CurHP <= 0 || data.UseSupply <= 0 || data.CurMapID == 0);
            if (run % 3 == 0)
            {
                Assert.Equal(1001, cells[0].AdventureID);
            }
            else if (run % 3 == 1)
            {
                Assert.Equal(2902, cells[1].PlanID);
            }
            else
            {
                Assert.NotEqual(1001, cells[0].AdventureID);
            }
            // Endings are named in priority order, so a run that ran out of both vitality and HP
            // counts as "vitality".
            endings.Add(data.CurVitality <= 0 ? "vitality" : data.CurHP <= 0 ? "hp" : data.UseSupply <= 0 ? "supply" : "road");

            int gold = data.Gold;
            // The item counts are copied before settling, so the checks after GetExploreReward
            // compare against the counts from before the rewards.
            Dictionary<int, int> items = new Dictionary<int, int>(data.ItemDic);
            int chips = data.TreasureRateDic.ContainsKey(502) ? data.TreasureRateDic[502] : 0;
            int exp = data.ClassDic[1];
            int goldRewards = 0;
            int vitality = player.GetStatisticByType(PlayerStatisticsType.Vitality);
            int hp = player.GetStatisticByType(PlayerStatisticsType.HP);
            int supply = run % 2 == 0 ? 100 : 40;
            int hearsay = 0;
            // The replay starts from full vitality and HP, the supply bought and map 1010. Every
            // cell must then lie on the map that the replay has reached.
            int mapID = 1010;
            for (int i = 0; i < cells.Count; i++)
            {
                ExploreSerializeData cell = cells[i];
                PlanConfig plan = PlanConfigInfo.Instance.GetDataByID(cell.PlanID);
                Assert.Equal(mapID, cell.MapID);
                // Each plan's base costs are comma lists, and only their first number is taken.
                vitality -= CommonTool.GetIntArray4String(plan.BasicsVitalityCost, ',')[0];
                supply -= CommonTool.GetIntArray4String(plan.BasicsSupplyCost, ',')[0];
                Assert.Contains(cell.PlanID, CommonTool.GetIntArray4String(AdventureConfigInfo.Instance.GetDataByID(cell.AdventureID).PlanGroup, ','));
                // Plan types 2 and 1001 are battles, whose cost is checked by CheckBattle instead
                // of the plan's cost list.
                if (plan.Type == 2 || plan.Type == 1001)
                {
                    CheckBattle(player, plan, cell, i == cells.Count - 1);
                    hp -= cell.CostNumber;
                    costs.Add(CheckoutType.HP);
                }
                else if (cell.CostType != CheckoutType.Nothing)
                {
                    Assert.NotNull(Entry(plan.SuccCost, cell.CostType, cell.CostID, cell.CostNumber, cell.CostDes));
                    costs.Add(cell.CostType);
                }
                if (cell.RewardType != CheckoutType.Nothing)
                {
                    Assert.NotNull(Entry(plan.SuccReward, cell.RewardType, cell.RewardID, cell.RewardNumber, cell.RewardDes));
                    rewards.Add(cell.RewardType);
                    goldRewards += cell.RewardType == CheckoutType.Gold ? cell.RewardNumber : 0;
                    hearsay += cell.RewardType == CheckoutType.Hearsay ? cell.RewardNumber : 0;
                    mapID = cell.RewardType == CheckoutType.MapID ? cell.RewardID : mapID;
                    // Vitality and HP rewards are capped at the player's full statistic, while
                    // supply rewards are not capped.
                    vitality = cell.RewardType == CheckoutType.Vitality ? Math.Min(vitality + cell.RewardNumber, player.GetStatisticByType(PlayerStatisticsType.Vitality)) : vitality;
                    hp = cell.RewardType == CheckoutType.HP ? Math.Min(hp + cell.RewardNumber, player.GetStatisticByType(PlayerStatisticsType.HP)) : hp;
                    supply += cell.RewardType == CheckoutType.Supply ? cell.RewardNumber : 0;
                }
                // Non-battle costs are taken after the cell's reward, so a cell can restore a
                // resource and spend it in the same step.
                if (!(plan.Type == 2 || plan.Type == 1001))
                {
                    vitality -= cell.CostType == CheckoutType.Vitality ? cell.CostNumber : 0;
                    hp -= cell.CostType == CheckoutType.HP ? cell.CostNumber : 0;
                    supply -= cell.CostType == CheckoutType.Supply ? cell.CostNumber : 0;
                }
                // Only the last cell may leave a resource at zero or below; any earlier cell doing
                // so fails the run.
                Assert.True(i == cells.Count - 1 || (vitality > 0 && hp > 0 && supply > 0));
            }
            // The hearsay total is read from key 1 of the log's hearsay dictionary, and counts as
            // 0 when that key is missing.
            Assert.Equal(new[] { vitality, hp, supply, hearsay, mapID }, new[] { data.CurVitality, data.CurHP, data.UseSupply, data.CurExploreLog.HearsayDic.ContainsKey(1) ? data.CurExploreLog.HearsayDic[1] : 0, data.CurMapID });

            player.GetExploreReward();
            Assert.Equal(gold + goldRewards, data.Gold);
            foreach (ExploreSerializeData cell in cells)
            {
                switch (cell.RewardType)
                {
                    case CheckoutType.Item:
                        Assert.True(data.ItemDic[cell.RewardID] > (items.ContainsKey(cell.RewardID) ? items[cell.RewardID] : 0));
                        break;
                    case CheckoutType.Equip:
                        Assert.Contains(cell.RewardID, data.EquipIDList);
                        break;
                    case CheckoutType.Class:
                        Assert.True(data.ClassDic.ContainsKey(cell.RewardID));
                        break;
                    case CheckoutType.TreasureChip:
                        // Chip and experience gains may show no rise once they sit at the cap of
                        // 100.
                        Assert.True(data.TreasureRateDic[502] > chips || data.TreasureRateDic[502] == 100);
                        break;
                    case CheckoutType.Exp:
                        Assert.True(data.ClassDic[1] > exp || data.ClassDic[1] == 100);
                        break;
                }
            }
        }
        Assert.Equal(11, rewards.Count);
        Assert.Equal(3, costs.Count);
        Assert.Equal(4, endings.Count);
        Assert.DoesNotContain("Error:", Game.Log);
        // The test ends on a new player from origin 1.
        player.CreatePlayerByNew(1);
    }
}
