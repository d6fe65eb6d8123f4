/*
 * Plays each job through GameScene command strings, then reads the shown texts, the player's data
 * and the console log that Game collects. All tests share one static game, and the assembly runs
 * them without parallelism. Most begin with Game.NewPlayer, so each starts from the main screen
 * with the same fresh player.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job of shared/JOBS.md, played through the example's commands.
/// </summary>
public class JobTests
{
    [Fact]
    public void StartLoadsTablesAndShowsLogin()
    {
        // The start screen is captured once by Game's static constructor, before any player
        // exists, so it still shows the login screen.
        Assert.StartsWith("Music: on", Game.StartScreen);
        Assert.Contains("== LoginView", Game.StartScreen);
        Assert.DoesNotContain("Error:", Game.StartLog);
        int[] rows =
        {
            TextConfigInfo.Instance.GetDatas().Count, AdventureConfigInfo.Instance.GetDatas().Count, EnemyConfigInfo.Instance.GetDatas().Count,
            EquipConfigInfo.Instance.GetDatas().Count, ItemConfigInfo.Instance.GetDatas().Count, MapConfigInfo.Instance.GetDatas().Count,
            PackConfigInfo.Instance.GetDatas().Count, PlanConfigInfo.Instance.GetDatas().Count, PlayerClassConfigInfo.Instance.GetDatas().Count,
            PlayerOriginConfigInfo.Instance.GetDatas().Count, TreasureConfigInfo.Instance.GetDatas().Count, SkillConfigInfo.Instance.GetDatas().Count,
            SupplyConfigInfo.Instance.GetDatas().Count,
        };
        // These are the row counts of the loaded tables, in the same order as the array above.
        Assert.Equal(new[] { 16, 11, 4, 4, 6, 3, 1, 20, 2, 1, 2, 8, 9 }, rows);
    }

    [Fact]
    public void CreatePlayerShowsMainScreenAndFirstTip()
    {
        // Game's constructor ran the login's create command, so this screen must no longer be the
        // login screen.
        Assert.DoesNotContain("== LoginView", Game.CreateScreen);
        foreach (string shown in new[] { "Title: 边境流浪者", "Class: 见习骑士", "Weapon: 旧铁剑", "Armour: 旧皮甲", "Treasure: 家传护符",
            "Gold: 200", "HP: 55", "Attack: 12", "Defense: 7", "StageName: 王 城", "ExploreBtn", "Text: 继续" })
        {
            Assert.Contains(shown, Game.CreateScreen);
        }
        Assert.DoesNotContain("Error:", Game.CreateLog);
    }

    [Fact]
    public void StoryTellsTipAfterTipAndGivesTheLetter()
    {
        Game.NewPlayer();
        // Resetting the story to 0 and using up item 401 puts the player back before the story's
        // first tips, so CheckStory starts the tip chain again.
        Game.Player.DynamicData.StroyData.CurStoryID = 0;
        Game.Player.UsedUpItem(401, 1);
        GameClient.Instance.StoryManager.CheckStory();
        Game.Run("TipsView OnClickBtnA");
        // After the first click the tip shows its one-button layout with the close label, and the
        // second click closes it.
        Assert.Equal("关闭", Game.Text<TipsView>("OneBtnPoseA/ButtonA/Text"));
        Game.Run("TipsView OnClickBtnA");
        Assert.Null(Game.Find<TipsView>());
        // The tip chain gives the letter, item 401, back with a count of 1.
        Assert.Equal(1, Game.Player.DynamicData.ItemDic[401]);

        Game.Explore(3);
        // The waits of 3 game seconds let the exploration started with supply 3 finish, which
        // raises the next story tip.
        Game.Run("wait 3");
        Assert.Contains("体验版", Game.Text<TipsView>("Info"));
        Game.Run("TipsView OnClickBtnA");
        Game.Run("MainView ClickGetRewordBtn");
        Game.Run("SettlementView OnClickConfirm");
        Assert.Contains("哥布林地图", Game.Text<TipsView>("Info"));
        // Settling moves the story on to ID 4.
        Assert.Equal(4, Game.Player.DynamicData.StroyData.CurStoryID);
        Assert.DoesNotContain("Error:", Game.Log);
    }

    [Fact]
    public void WrongStatePopsItsMessage()
    {
        Game.NewPlayer();
        // Asking for rewards while idle must pop the wrong-state message rather than settle
        // anything.
        Game.Run("MainView ClickGetRewordBtn");
        Assert.Equal("角色状态不对，无法领取奖励", Game.Text<PopView>("Info"));
        Game.Run("PopView OnClickClose");
        Assert.Null(Game.Find<PopView>());

        // While the exploration started with supply 1 is running, the explore button must refuse
        // and must not open the setup screen. The final wait lets that run finish.
        Game.Explore(1);
        Game.Run("MainView ClickExploreBtn");
        Assert.Equal("角色状态不对，无法探索", Game.Text<PopView>("Info"));
        Assert.Null(Game.Find<ExploreSetView>());
        Game.Run("PopView OnClickClose");
        Game.Run("wait 3");
    }

    [Fact]
    public void ExploreSetupStartsEmptyAndRefusesToStartWithoutSupply()
    {
        Game.NewPlayer();
        Game.Run("MainView ClickExploreBtn");
        // Before a supply is chosen, the supply icon shows the question-mark sprite and the four
        // item slots are empty.
        Assert.Equal("UI/Common/Question_Mark_icon_01", Game.Shown(Game.Find<ExploreSetView>().gameObject, "SupplyIcon").GetComponent<Image>().overrideSprite.name);
        for (int i = 1; i <= 4; i++)
        {
            Assert.Equal(string.Empty, Game.Text<ExploreSetView>("Item" + i + "/Name"));
        }
        Game.Run("ExploreSetView OnClickStartBtn");
        Assert.Equal("未携带补给，请前往订购", Game.Text<PopView>("Info"));
        // The refused start leaves the player idle.
        Assert.Equal(PlayerGameState.Idle, Game.Player.GameState);
        Game.Run("PopView OnClickClose");
        Game.Run("ExploreSetView OnClickItemsBtn 1");
        Assert.Equal("抱歉，道具背包尚未开发，敬请期待", Game.Text<PopView>("Info"));
        Game.Run("PopView OnClickClose");
        Game.Run("ExploreSetView OnClickCancelBtn");
        Assert.Null(Game.Find<ExploreSetView>());
    }

    [Fact]
    public void DepotListsSuppliesRefusesBadChoicesAndHandsOnTheChosenOne()
    {
        Game.NewPlayer();
        Game.Run("MainView ClickExploreBtn");
        Game.Run("ExploreSetView OnClickSupplyBtn");
        Assert.StartsWith("勇者大人欢迎光临喵", Game.Text<DepotView>("Info"));
        // Before any choice, menu 2 hides its number as "??" while menu 1 shows 40, and no
        // selection Mark exists.
        Assert.Equal("??", Game.Text<DepotView>("Menu2/Number"));
        Assert.Equal("40", Game.Text<DepotView>("Menu1/Number"));
        Assert.Equal("国王宴席", Game.Text<DepotView>("Menu9/Name"));
        Assert.Null(GameObject.Find("Mark"));

        // Each pair is a menu to pick first (null means none) and the message that confirm then
        // pops. The choices are no pick, menu 8 and menu 9, in that order.
        string[][] refusals =
        {
            new[] { null, "请挑选一份喜欢的补给" },
            new[] { "8", "超过自身负重，无法携带，请选择其他补给" },
            new[] { "9", "金钱不足，请选择其他补给" },
        };
        foreach (string[] refusal in refusals)
        {
            if (refusal[0] != null)
            {
                Game.Run("DepotView OnClickMenu " + refusal[0]);
            }
            Game.Run("DepotView OnClickConfirm");
            Assert.Equal(refusal[1], Game.Text<PopView>("Info"));
            Game.Run("PopView OnClickClose");
        }

        Game.Run("DepotView OnClickMenu 3");
        // Picking menu 3 places the Mark under that menu's cell, and the info text gives its
        // price, weight and food count.
        Assert.Equal("Menu3", GameObject.Find("Mark").transform.GetComponentInParent<DepotMenuCell>().name);
        Assert.StartsWith("熏肉干 价格30(200) 重量4(15) 装有80份食物", Game.Text<DepotView>("Info"));
        Game.Run("DepotView OnClickConfirm");
        Assert.Null(Game.Find<DepotView>());
        Assert.Equal("熏肉干", Game.Text<ExploreSetView>("SupplyName"));
        Assert.Equal("30G", Game.Text<ExploreSetView>("SupplyPrice"));
        Assert.Equal("80份", Game.Text<ExploreSetView>("SupplyNumber"));
        // Closing the depot after confirm acts on a depot that is already closed. The depot is
        // then reopened and closed with its close button.
        Game.Run("DepotView OnClickClose");
        Game.Run("ExploreSetView OnClickSupplyBtn");
        Game.Run("DepotView OnClickClose");
        Assert.Null(Game.Find<DepotView>());
        Game.Run("ExploreSetView OnClickCancelBtn");
    }

    [Fact]
    public void ExploreCarriesTheStoryItemsAndComesBack()
    {
        Game.NewPlayer();
        Game.Explore(3);
        // Starting with menu 3 takes its price of 30 from the 200 starting gold.
        Assert.Equal(170, Game.Player.DynamicData.Gold);
        // Item 401 is carried into the run, and the first cell rewards item 409.
        Assert.Equal(401, Game.Player.DynamicData.UseItems[0]);
        Assert.Equal(409, Game.Player.DynamicData.CurExploreLog.CellList[0].RewardID);
        Assert.True(Game.Active<MainView>("Exploring"));
        // While exploring, the stage name shows the map being explored. After the run ends it
        // returns to the home stage and the reward button appears.
        Assert.Equal("国王之盾", Game.Text<MainView>("Stage/StageName"));
        Game.Run("wait 3");
        Assert.True(Game.Active<MainView>("GetRewardBtn"));
        Assert.Equal("王 城", Game.Text<MainView>("Stage/StageName"));
        Game.Run("TipsView OnClickBtnA");
        Game.Run("MainView ClickGetRewordBtn");
        Game.Run("SettlementView OnClickConfirm");
        Game.Run("TipsView OnClickBtnA");

        Game.Explore(1);
        // The second run carries the 409 won before, and its second cell rewards 1030.
        Assert.Equal(409, Game.Player.DynamicData.UseItems[0]);
        Assert.Equal(1030, Game.Player.DynamicData.CurExploreLog.CellList[1].RewardID);
        Game.Run("wait 3");
        Assert.DoesNotContain("Error:", Game.Log);
    }

    [Fact]
    public void SettlementShowsTotalsCellsAndDetailsThenAppliesRewards()
    {
        Game.NewPlayer();
        Game.Explore(3);
        Game.Run("wait 3");
        Game.Run("TipsView OnClickBtnA");
        ExploreLogData log = Game.Player.DynamicData.CurExploreLog;
        int gold = 0;
        int exp = 0;
        foreach (ExploreSerializeData cell in log.CellList)
        {
            // Pathfinding cells are left out of the totals that the settlement screen is expected
            // to show.
            gold += !cell.IsPathfinding && cell.RewardType == CheckoutType.Gold ? cell.RewardNumber : 0;
            exp += !cell.IsPathfinding && cell.RewardType == CheckoutType.Exp ? cell.RewardNumber : 0;
        }
        int goldBefore = Game.Player.DynamicData.Gold;
        Game.Run("MainView ClickGetRewordBtn");
        Assert.Equal(gold + "G", Game.Text<SettlementView>("Gold"));
        Assert.Equal(exp.ToString(), Game.Text<SettlementView>("Exp"));
        Assert.Equal("哥布林地图", Game.Text<BaseItemCell>("Name"));
        Assert.True(Game.Active<SettlementView>("ItemPage"));
        // ModelSwitch swaps the item page for the details page, whose text must end on one of the
        // two ending lines.
        Game.Run("SettlementView ModelSwitch");
        Assert.False(Game.Active<SettlementView>("ItemPage"));
        string details = Game.Text<SettlementView>("DetailsPage/Details");
        Assert.Contains("你来到【国王之盾】", details);
        Assert.Contains("你获得了哥布林地图×1", details);
        Assert.Matches("(耗尽，无法继续前进|抵达道路尽头，返回营地)\n$", details);

        Game.Run("SettlementView OnClickConfirm");
        Assert.Null(Game.Find<SettlementView>());
        Assert.Equal(goldBefore + gold, Game.Player.DynamicData.Gold);
        // Class experience after settling is capped at 100.
        Assert.Equal(System.Math.Min(exp, 100), Game.Player.DynamicData.ClassDic[1]);
        Assert.True(Game.Player.DynamicData.ItemDic.ContainsKey(409));
        // Confirming clears the exploration log and returns the main screen to its explore button,
        // with the gold text updated.
        Assert.Null(Game.Player.DynamicData.CurExploreLog);
        Assert.True(Game.Active<MainView>("ExploreBtn"));
        Assert.Equal(Game.Player.DynamicData.Gold.ToString(), Game.Text<MainView>("Gold"));
        Assert.DoesNotContain("Error:", Game.Log);
    }

    [Fact]
    public void ItemTipPopsTheRewardsNameAndDescription()
    {
        Game.NewPlayer();
        Game.Explore(3);
        Game.Run("wait 3");
        Game.Run("TipsView OnClickBtnA");
        Game.Run("MainView ClickGetRewordBtn");
        Game.Run("BaseItemCell OnClickTip");
        // The item tip joins a fixed notice, the reward's name and its description from the item
        // table, separated by newlines.
        Assert.Equal("抱歉，详情描述暂未开发，敬请期待\n\n哥布林地图\n" + ItemConfigInfo.Instance.GetDataByID(409).Describe, Game.Text<PopView>("Info"));
        Game.Run("PopView OnClickClose");
        Game.Run("SettlementView OnClickConfirm");
    }

    [Fact]
    public void UnfinishedScreensPopTheirNotice()
    {
        Game.NewPlayer();
        // Each pair is a main-screen handler and the screen name that goes into its "not yet
        // built" notice.
        string[][] screens =
        {
            new[] { "OnClickMenu", "配置" }, new[] { "OnClickRecharge", "充值" }, new[] { "OnClickShop", "商店" },
            new[] { "OnClickBag", "背包" }, new[] { "OnClickClass", "职业" }, new[] { "OnClickTreasure", "宝物" },
            new[] { "OnClickPokedex", "图鉴" },
        };
        foreach (string[] screen in screens)
        {
            Game.Run("MainView " + screen[0]);
            Assert.Equal("抱歉，" + screen[1] + "界面尚未开发，敬请期待", Game.Text<PopView>("Info"));
            Game.Run("PopView OnClickClose");
        }
    }

    [Fact]
    public void MusicSwitchesOffAndOn()
    {
        Game.NewPlayer();
        Game.Run("MainView OnClickSwitchBGM");
        // The music state is the first line of GameScene.Show.
        Assert.StartsWith("Music: off", GameScene.Show());
        Game.Run("MainView OnClickSwitchBGM");
        Assert.StartsWith("Music: on", GameScene.Show());
    }

    [Fact]
    public void ResetAsksAndMakesANewPlayer()
    {
        Game.NewPlayer();
        Game.Player.DynamicData.ChangeGold(50);
        Game.Run("MainView OnClickReset");
        Assert.Equal("否", Game.Text<TipsView>("ButtonB/Text"));
        Assert.Equal("是", Game.Text<TipsView>("TwoBtnPoseA/ButtonA/Text"));
        Game.Run("TipsView OnClickBtnB");
        Assert.Null(Game.Find<TipsView>());
        // Answering with button B keeps everything, so gold stays at 200 + 50 = 250.
        Assert.Equal(250, Game.Player.DynamicData.Gold);
        Game.Run("MainView OnClickReset");
        Game.Run("TipsView OnClickBtnA");
        // Answering with button A makes a new player, so gold returns to 200 and the story goes
        // back to 0.
        Assert.Equal(200, Game.Player.DynamicData.Gold);
        Assert.Equal(0, Game.Player.DynamicData.StroyData.CurStoryID);
        Assert.Equal("200", Game.Text<MainView>("Gold"));
        Assert.Equal("边境流浪者", Game.Text<MainView>("Title"));
    }

    [Fact]
    public void TableCheckPassesShippedTablesAndNamesABadReference()
    {
        Game.NewPlayer();
        // CheckAll logs a start and an end line for each of the Map, Adventure and Plan tables.
        Game.Run("CheckXmlData CheckAll");
        string log = Game.Log;
        foreach (string table in new[] { "Map", "Adventure", "Plan" })
        {
            Assert.Contains("开始检查" + table + "表", log);
            Assert.Contains(table + "表检查结束", log);
        }
        Assert.DoesNotContain("Error:", log);

        string file = Application.streamingAssetsPath + "/XMLConfig/Txt/Map.txt";
        string shipped = File.ReadAllText(file);
        try
        {
            // This points map 1010's event group at adventure 1999 by editing its tab-separated
            // row in Map.txt, then reloads the table before checking again. The check must log an
            // error naming both IDs.
            File.WriteAllText(file, shipped.Replace("1010\t1\t国王之盾\t1001,", "1010\t1\t国王之盾\t1999,"));
            MapConfigInfo.Instance.UnloadData();
            MapConfigInfo.Instance.LoadData();
            Game.Run("wait 0.05");
            Game.Run("CheckXmlData CheckAll");
            Assert.Contains("Error: Map表事件组错误,MapID：1010,AdvID:1999", Game.Log);
        }
        finally
        {
            // The shipped file is written back and reloaded even if an assert fails, so later
            // tests read the shipped map table.
            File.WriteAllText(file, shipped);
            MapConfigInfo.Instance.UnloadData();
            MapConfigInfo.Instance.LoadData();
            Game.Run("wait 0.05");
        }
    }

    [Fact]
    public void DebugShortcutsResetAndExploreAtOnce()
    {
        Game.NewPlayer();
        Game.Player.DynamicData.ChangeGold(50);
        Game.Run("TestScript Reset");
        Assert.Equal(200, Game.Player.DynamicData.Gold);
        Game.Player.GetNewItem(401, 1);
        Game.Run("TestScript Explore");
        // The debug explore runs and settles in one step: one exploration is counted, no log is
        // left and item 409 has been gained.
        Assert.Equal(1, Game.Player.DynamicData.ExploreTimes);
        Assert.Null(Game.Player.DynamicData.CurExploreLog);
        Assert.True(Game.Player.DynamicData.ItemDic.ContainsKey(409));
        Assert.DoesNotContain("Error:", Game.Log);
        // The test ends on a new player from origin 1.
        Game.Player.CreatePlayerByNew(1);
    }

    [Fact]
    public void StageKeysLoadTheStageSprites()
    {
        Game.NewPlayer();
        Game.Run("key A");
        Assert.Equal("UI/Stage/Stage_Castle_01", Game.Find<TT>().Img.overrideSprite.name);
        Game.Run("key S");
        Assert.Equal("UI/Stage/Stage_Village_01", Game.Find<TT>().Img.overrideSprite.name);
        // The two keys log exactly two "False" lines. Carriage returns are stripped so the check
        // does not depend on the platform's line ending.
        Assert.Equal("False\nFalse\n", Game.Log.Replace("\r", string.Empty));
    }

    [Fact]
    public void SaveSlotWritesItsTimeAndLoadGivesItBack()
    {
        string folder = Application.persistentDataPath + "/SaveDatas";
        if (Directory.Exists(folder))
        {
            // Deleting the save folder first makes slot 7 start empty, so Load must return null
            // before Save.
            Directory.Delete(folder, true);
        }
        Assert.Null(GameApp.Instance.SaveManager.Load(7));
        GameApp.Instance.SaveManager.Save(7);
        SaveData data = GameApp.Instance.SaveManager.Load(7);
        // The save time is written as year-month-day hours:minutes:seconds, and the same text
        // appears in the slot's file.
        Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d$", data.SaveTime);
        Assert.Contains(data.SaveTime, File.ReadAllText(folder + "/gamesave7.save"));
    }
}
