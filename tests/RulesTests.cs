/*
 * Tests the rules under the jobs directly on the game's classes. These cover the UI manager's
 * sorting, the event manager, table cell parsing, player statistics, items and treasure, game
 * states, equipment rewards and the settlement list's scrolling. Most player tests start from
 * Game.NewPlayer and call PlayerData methods without screens. The UI manager and event manager
 * tests build their own instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on (the end of shared/JOBS.md).
/// </summary>
public class RulesTests
{
    /// <summary>
    /// Gives the tests access to the table loader's cell parsers through a subclass of
    /// BaseTabConfigInfo.
    /// </summary>
    class Cells : BaseTabConfigInfo
    {
        public int Int(string value)
        {
            return getint(value);
        }

        public bool Bool(string value)
        {
            return getbool(value);
        }

        public string String(string value)
        {
            return getstring(value);
        }
    }

    [Fact]
    public void UIManagerSortsNewestOnTopAndRenumbersPastTen()
    {
        UIManager manager = new UIManager();
        manager.OpenView<PopView>("a");
        manager.OpenView<TipsView>();
        Canvas pop = manager.GetView<PopView>().GetComponent<Canvas>();
        Canvas tips = manager.GetView<TipsView>().GetComponent<Canvas>();
        // A new manager numbers views in opening order, starting at 1.
        Assert.Equal(new[] { 1, 2 }, new[] { pop.sortingOrder, tips.sortingOrder });
        for (int i = 3; i <= 10; i++)
        {
            // Opening PopView again raises the same canvas's order each time, up to 10 on the
            // tenth opening.
            manager.OpenView<PopView>("a");
        }
        Assert.Equal(new[] { 10, 2 }, new[] { pop.sortingOrder, tips.sortingOrder });
        manager.OpenView<TipsView>();
        // Opening past ten renumbers the views that are open from 1, keeping their order.
        Assert.Equal(new[] { 1, 2 }, new[] { pop.sortingOrder, tips.sortingOrder });
        manager.CloseView<TipsView>();
        manager.OpenView<PopView>("a");
        Assert.Equal(3, pop.sortingOrder);
        // A closed view is deactivated and no longer counted, so the next opening gives 3.
        Assert.False(tips.gameObject.activeSelf);
        manager.CloseView<PopView>();
        // Closing a view name that is not open must not throw.
        manager.CloseView("NoSuchView");
    }

    [Fact]
    public void EventManagerRegistersOnceUnregistersAndExecutesInOrder()
    {
        EventManager events = new EventManager();
        List<string> calls = new List<string>();
        EventHandler<GameEventArgs> first = (sender, args) => calls.Add("first " + args.Body);
        EventHandler<GameEventArgs> second = (sender, args) => calls.Add("second " + args.Body);
        events.RegisterEvent("id", first);
        events.RegisterEvent("id", second);
        // Registering the same handler again is ignored, and executing an unknown ID calls
        // nothing.
        events.RegisterEvent("id", first);
        events.Execute(this, "id", 1);
        events.Execute(this, "other");
        events.UnregisterEvent("id", first);
        events.UnregisterEvent("unknown", first);
        events.Execute(this, "id", 2);
        // Handlers run in registration order, and an unregistered handler is not called again.
        Assert.Equal(new[] { "first 1", "second 1", "second 2" }, calls);

        events.UnregisterEvent("id", second);
        EventHandler<GameEventArgs> once = null;
        // A handler that unregisters itself while the event runs must not stop the handler
        // registered after it.
        once = (sender, args) => events.UnregisterEvent("id", once);
        events.RegisterEvent("id", once);
        events.RegisterEvent("id", second);
        events.Execute(this, "id", 3);
        Assert.Equal("second 3", calls[calls.Count - 1]);
    }

    [Fact]
    public void TableCellsAndRowsParseAsTheLoadersRead()
    {
        Cells cells = new Cells();
        // An empty cell parses as 0 and a trailing carriage return is dropped. Text that is not a
        // number throws FormatException.
        Assert.Equal(0, cells.Int(""));
        Assert.Equal(12, cells.Int("12\r"));
        Assert.Throws<FormatException>(() => cells.Int("ID"));
        // Only "1" parses as true, so "true" and "0" are both false.
        Assert.True(cells.Bool("1\r"));
        Assert.False(cells.Bool("true"));
        Assert.False(cells.Bool("0"));
        Assert.Equal("名字", cells.String("名字\r"));

        Assert.True(ItemConfigInfo.Instance.GetDataByID(301).Stackable);
        Assert.False(ItemConfigInfo.Instance.GetDataByID(401).Stackable);
        // An empty cost cell loads as an empty string, not null.
        Assert.Equal(string.Empty, PlanConfigInfo.Instance.GetDataByID(2001).SuccCost);
        Assert.Equal("战斗胜利！你损失了{1}点生命", TextConfigInfo.Instance.GetDataByID(CommonText.BattleWinTextID).Info);
        Assert.EndsWith("马车推了出来", PlanConfigInfo.Instance.GetDataByID(2106).Describe);
    }

    [Fact]
    public void StatisticsAddOriginClassEquipmentSuitFitAndItems()
    {
        Game.NewPlayer();
        PlayerData player = Game.Player;
        Assert.Equal(55, player.GetStatisticByType(PlayerStatisticsType.HP));
        Assert.Equal(12, player.GetStatisticByType(PlayerStatisticsType.Attack));
        Assert.Equal(7, player.GetStatisticByType(PlayerStatisticsType.Defense));
        Assert.Equal(4, player.GetStatisticByType(PlayerStatisticsType.Luck));
        Assert.Equal(19, player.Fight);
        Assert.Equal(new[] { 41, 1, 11 }, player.ActivationSkillList);

        // Owning equipment changes nothing until it is worn. Weapon 1002 adds 3 attack, and armour
        // 2002 adds 15 HP, 6 defense and skill 32.
        player.GetNewEquip(1002);
        player.GetNewEquip(2002);
        player.SetWeapon(1002);
        Assert.Equal(15, player.GetStatisticByType(PlayerStatisticsType.Attack));
        Assert.Equal(55, player.GetStatisticByType(PlayerStatisticsType.HP));
        player.SetArmour(2002);
        Assert.Equal(70, player.GetStatisticByType(PlayerStatisticsType.HP));
        Assert.Equal(13, player.GetStatisticByType(PlayerStatisticsType.Defense));
        Assert.Contains(32, player.ActivationSkillList);

        player.GetNewClass(2);
        player.SetClass(2);
        // With class 2 the sums change as written; each term is one of the summed sources, which
        // depend on the class.
        Assert.Equal(30 + 10 + 10 + 10, player.GetStatisticByType(PlayerStatisticsType.HP));
        Assert.Equal(3 + 2 + 8, player.GetStatisticByType(PlayerStatisticsType.Attack));
        Assert.Equal(1 + 1 + 6 + 3, player.GetStatisticByType(PlayerStatisticsType.Defense));

        player.SetTreasureItem(0);
        // Taking the treasure off removes its luck and its skill 41.
        Assert.Equal(2 + 2, player.GetStatisticByType(PlayerStatisticsType.Luck));
        Assert.DoesNotContain(41, player.ActivationSkillList);
    }

    [Fact]
    public void ClassExpUnlocksHighSkillAtHalfAndIsCapped()
    {
        Game.NewPlayer();
        PlayerData player = Game.Player;
        player.GetExp(49);
        // Class experience of 49 does not unlock skill 12, but the 50th point does.
        Assert.DoesNotContain(12, player.ActivationSkillList);
        player.GetExp(1);
        Assert.Contains(12, player.ActivationSkillList);
        player.GetExp(500);
        // Experience is capped at 100, and setting the class again keeps the unlocked skill.
        Assert.Equal(100, player.DynamicData.ClassDic[1]);
        player.SetClass(1);
        Assert.Contains(12, player.ActivationSkillList);
    }

    [Fact]
    public void PlayerRefusesWhatItDoesNotOwn()
    {
        Game.NewPlayer();
        PlayerData player = Game.Player;
        player.SetWeapon(1002);
        player.SetArmour(2002);
        player.SetClass(2);
        player.SetTreasureItem(502);
        player.CarryUseItems(new[] { 409, 0, 0, 0 });
        player.UsedUpItem(410, 1);
        player.GetNewEquip(1001);
        player.GetNewClass(1);
        string log = Game.Log;
        // Each refused call logs its error and changes nothing, so the player keeps their starting
        // gear, class, treasure and an empty first item slot.
        foreach (string refusal in new[] { "错误，武器未持有", "错误，护甲未持有", "错误，职业未激活", "错误，道具【宝物】未持有", "错误，道具未持有，不可携带", "使用道具不存在", "获得已解锁装备", "获得已解锁职业" })
        {
            Assert.Contains("Error: " + refusal, log);
        }
        Assert.Equal(new[] { 1001, 2001, 1, 501, 0 }, new[] { player.DynamicData.CurWeaponID, player.DynamicData.CurArmourID, player.DynamicData.CurClassID, player.DynamicData.CurTreasureItemID, player.DynamicData.UseItems[0] });
    }

    [Fact]
    public void ItemsStackAndAreUsedUp()
    {
        Game.NewPlayer();
        PlayerData player = Game.Player;
        player.GetNewItem(301, 2);
        // Starting with 3 of item 301, gaining 2 gives 5.
        Assert.Equal(5, player.DynamicData.ItemDic[301]);
        player.CarryUseItems(new[] { 301, 401, 0, 0 });
        // Carrying takes one of the stackable 301 from the bag, but leaves the count of the
        // non-stackable 401 at 1.
        Assert.Equal(4, player.DynamicData.ItemDic[301]);
        Assert.Equal(1, player.DynamicData.ItemDic[401]);
        Assert.Equal(new[] { 301, 401, 0, 0 }, player.DynamicData.UseItems);
        player.UsedUpItem(301, 4);
        // Using up the last 4 removes the key, rather than leaving a count of 0.
        Assert.False(player.DynamicData.ItemDic.ContainsKey(301));
    }

    [Fact]
    public void TreasureChipsCompleteTheMapOnceAndTheTreasureUsesItUp()
    {
        Game.NewPlayer();
        PlayerData player = Game.Player;
        player.GetTreasureRate(502, 60);
        // Treasure 502's chips fill up to 100. One gain of 60 is not enough, but a second one
        // completes map item 410.
        Assert.False(player.DynamicData.ItemDic.ContainsKey(410));
        player.GetTreasureRate(502, 60);
        Assert.Equal(100, player.DynamicData.TreasureRateDic[502]);
        Assert.Equal(1, player.DynamicData.ItemDic[410]);
        player.GetTreasureRate(502, 60);
        // Further chips past 100 do not give 410 again, and gaining treasure 502 itself uses 410
        // up.
        Assert.Equal(1, player.DynamicData.ItemDic[410]);
        player.GetNewItem(502, 1);
        Assert.False(player.DynamicData.ItemDic.ContainsKey(410));
    }

    [Fact]
    public void GameStateGoesIdleExploreSettlementRestIdle()
    {
        Game.NewPlayer();
        PlayerData player = Game.Player;
        Assert.Equal(PlayerGameState.Idle, player.GameState);
        player.GoToExplore(100);
        Assert.Equal(PlayerGameState.Explore, player.GameState);
        // Waiting 3.1 seconds lets the supply-100 run end, which puts the player in Settlement.
        Game.Run("wait 3.1");
        Assert.Equal(PlayerGameState.Settlement, player.GameState);
        player.GetExploreReward();
        Assert.Equal(PlayerGameState.Rest, player.GameState);
        // One frame after settling, Rest turns into Idle and the explore button shows again.
        Frame.Step(GameScene.FRAME_TIME);
        Assert.Equal(PlayerGameState.Idle, player.GameState);
        Assert.True(Game.Active<MainView>("ExploreBtn"));
    }

    [Fact]
    public void FirstEquipmentGainedShowsItsTipAndEveryOneIsWorn()
    {
        Game.NewPlayer();
        PlayerData player = Game.Player;
        player.DynamicData.CurExploreLog = new ExploreLogData();
        // The log is built by hand with one equipment reward on map 1010, so settling gives just
        // that equipment.
        player.DynamicData.CurExploreLog.CellList.Add(new ExploreSerializeData { MapID = 1010, RewardType = CheckoutType.Equip, RewardID = 1002 });
        player.GetExploreReward();
        // The first equipment gained pops a tip and is worn. The second is worn too, with no tip.
        Assert.StartsWith("由于当前版本尚未开发装备界面", Game.Text<TipsView>("Info"));
        Assert.Equal(1002, player.DynamicData.CurWeaponID);
        Game.Run("TipsView OnClickBtnA");
        player.DynamicData.CurExploreLog = new ExploreLogData();
        player.DynamicData.CurExploreLog.CellList.Add(new ExploreSerializeData { MapID = 1010, RewardType = CheckoutType.Equip, RewardID = 2002 });
        player.GetExploreReward();
        Assert.Null(Game.Find<TipsView>());
        Assert.Equal(2002, player.DynamicData.CurArmourID);
    }

    [Fact]
    public void WrapGroupShowsOnlyTheCellsInsideItsViewport()
    {
        Game.NewPlayer();
        ExploreLogData log = new ExploreLogData();
        // Five reward cells, each worth 2, so gold and experience each total 2.
        CheckoutType[] types = { CheckoutType.Item, CheckoutType.Gold, CheckoutType.Exp, CheckoutType.TreasureChip, CheckoutType.Item };
        int[] ids = { 301, 0, 0, 502, 409 };
        for (int i = 0; i < types.Length; i++)
        {
            log.CellList.Add(new ExploreSerializeData { MapID = 1010, AdventureID = 1002, PlanID = 2002, RewardType = types[i], RewardID = ids[i], RewardNumber = 2, RewardDes = 10001 });
        }
        Game.Player.DynamicData.CurExploreLog = log;
        GameApp.Instance.UIManager.OpenView<SettlementView>();
        Game.Run("wait 0.05");
        GameObject content = Game.Shown(Game.Find<SettlementView>().gameObject, "ItemPage/Scroll/Viewport/Content");
        Transform cells = Game.Shown(content, "Cells").transform;
        Func<string> shown = () =>
        {
            List<Transform> list = new List<Transform>();
            for (int i = 0; i < cells.childCount; i++)
            {
                list.Add(cells.GetChild(i));
            }
            // Cells are ordered top to bottom by height, and each is shown as "height name".
            list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
            return string.Join(", ", list.ConvertAll(t => t.localPosition.y + " " + Game.Shown(t.GetChild(0).gameObject, "Name").GetComponent<UnityEngine.UI.Text>().text));
        };
        // The viewport holds three rows spaced 110 apart, so only the first three of the five
        // cells exist.
        Assert.Equal("0 草药, -110 布恩币, -220 职业经验", shown());
        Assert.Equal("2G", Game.Text<SettlementView>("Gold"));
        Assert.Equal("2", Game.Text<SettlementView>("Exp"));
        GameObject first = cells.GetChild(0).gameObject;
        Game.Run("scroll 110");
        Assert.Equal("-110 布恩币, -220 职业经验, -330 矿王之冠", shown());
        // Scrolling one row moves the top cell out of view. It is deactivated and moved under Pool
        // for reuse.
        Assert.False(first.activeSelf);
        Transform pool = Game.Shown(content, "Pool").transform;
        Assert.Contains(first, Enumerable.Range(0, pool.childCount).Select(i => pool.GetChild(i).gameObject));
        Game.Run("scroll 1000");
        // Scrolling past either end stops at the last three or the first three cells.
        Assert.Equal("-220 职业经验, -330 矿王之冠, -440 哥布林地图", shown());
        Game.Run("scroll -1000");
        Assert.Equal("0 草药, -110 布恩币, -220 职业经验", shown());
        GameApp.Instance.UIManager.CloseView<SettlementView>();
    }
}
