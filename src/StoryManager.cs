/*
 * Advances a linear main-story counter kept in StroyData, shows TipsView dialogs, and auto-equips
 * newly gained equipment. Each MainThread call shows at most one step and adds one to CurStoryID;
 * the first step's button callback calls back at once, so the first two steps show back to back,
 * and the second step's close callback grants item 401. Once the counter passes 4, MainThread
 * calls do nothing.
 */
using UnityEngine;

/// <summary>
/// 剧情管理器
/// </summary>
public class StoryManager
{
    public void CheckStory(StroyKey key = StroyKey.MainThread, object data = null)
    {
        switch (key)
        {
            case StroyKey.MainThread:
                // The counter is raised before Show, so the re-entrant call from the button
                // callback sees the next step.
                if (GameClient.Instance.PlayerData.DynamicData.StroyData.CurStoryID == 0)
                {
                    GameClient.Instance.PlayerData.DynamicData.StroyData.CurStoryID++;
                    GameApp.Instance.UIManager.GetView<TipsView>().Show(
                        "布恩大陆本来是一片宁静繁荣的土地,人们擅长劳作,安居乐业\n" +
                        "直到2000多年前的一天,遥远的北方冰盖突然开裂,一群人类从未谋面的怪物降临到了这个世界,对人类居住的社会肆意破坏\n" +
                        "也就是从那时起,光明与黑暗便展开了永无休止的斗争",
                        "继续",
                        ()=>
                        {
                            CheckStory(StroyKey.MainThread);
                        });
                }
                else if(GameClient.Instance.PlayerData.DynamicData.StroyData.CurStoryID == 1)
                {
                    GameClient.Instance.PlayerData.DynamicData.StroyData.CurStoryID++;
                    GameApp.Instance.UIManager.GetView<TipsView>().Show(
                            "边境的营地门口,今天又来了一位年轻人\n" +
                            "作为边塞,这里从来都不缺探险家,有人为了理想、有人为了复仇、而有人只是为了皇家那丰厚的悬赏\n" +
                            "前些天营地周围突然出现了一座传送门,作为初来乍到的探险家,你拿着\"调查委任状\"接下了去调查的任务\n" +
                            "请点击\"探索按钮\"前往调查",
                            "关闭",
                            () =>
                            {
                                // The item granted here is the one GoToExplore auto-carries on the
                                // first exploration.
                                GameClient.Instance.PlayerData.GetNewItem(401, 1);
                            });
                }
                else if (GameClient.Instance.PlayerData.DynamicData.StroyData.CurStoryID == 2)
                {
                    GameClient.Instance.PlayerData.DynamicData.StroyData.CurStoryID++;
                    GameApp.Instance.UIManager.GetView<TipsView>().Show("由于当前为体验版,角色飞速回来了,请点击\"完成探索\"领取奖励、了解日志", "确定");
                }
                else if (GameClient.Instance.PlayerData.DynamicData.StroyData.CurStoryID == 3)
                {
                    GameClient.Instance.PlayerData.DynamicData.StroyData.CurStoryID++;
                    GameApp.Instance.UIManager.GetView<TipsView>().Show(
                        "你拿着刚刚截获的\"哥布林地图\"给营地守备官汇报后\n" +
                        "守备官和你都非常在意地图上画着红圈的地方\n" +
                        "守备官讲很久很久以前那里曾是一个矿洞,如今已废弃多年,为何哥布林会在意那个地方呢？\n" +
                        "你拿着\"哥布林地图\"决定前去调查", "确定");
                }
                else if (GameClient.Instance.PlayerData.DynamicData.StroyData.CurStoryID == 4)
                {
                    GameClient.Instance.PlayerData.DynamicData.StroyData.CurStoryID++;
                    GameApp.Instance.UIManager.GetView<TipsView>().Show("探索完成,接下来请领取奖励,然后看您喜好随便玩玩吧,祝您玩的开心", "确定");
                }
                break;
            case StroyKey.GetNewEquip:
                // data must be a boxed int; the cast throws otherwise. Null data skips both the
                // notice and the auto-equip.
                if (data != null)
                {
                    // The notice shows only once, since the flag is cleared before showing it.
                    if (GameClient.Instance.PlayerData.DynamicData.StroyData.FirstGetEquip)
                    {
                        GameClient.Instance.PlayerData.DynamicData.StroyData.FirstGetEquip = false;
                        GameApp.Instance.UIManager.GetView<TipsView>().Show("由于当前版本尚未开发装备界面,所以获得装备将自动装备在角色身上","确定");
                    }

                    int id = (int)data;
                    EquipConfig equipConfig = EquipConfigInfo.Instance.GetDataByID(id);
                    // ADType 1 goes to the weapon slot and 2 to armour; other types are owned but
                    // not equipped.
                    if (equipConfig.ADType == 1)
                        GameClient.Instance.PlayerData.SetWeapon(id);
                    else if (equipConfig.ADType == 2)
                        GameClient.Instance.PlayerData.SetArmour(id);
                }
                break;
        }
    }

}
