/*
 * The main screen shows the player's statistics, the names of class, origin, weapon, armour and
 * treasure, the gold, and the current stage. Events registered in RegisterEvent refresh each part.
 * Four state events all rerun UpdateExploreButtonState, which shows only the widget that fits the
 * current game state. UPDATE_STAGE events queue "name,path" strings. Update plays a curtain
 * animation: the mask fill drops to 0, the newest queued stage is shown, and the fill rises back
 * to 1. The explore and reward buttons open their views only in the Idle and Settlement states.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainView : BaseView
{
    [SerializeField]
    private Text m_capacityText;

    [SerializeField]
    private Text m_hpText;

    [SerializeField]
    private Text m_vitalityText;

    [SerializeField]
    private Text m_attackText;

    [SerializeField]
    private Text m_defenseText;

    //敏捷
    [SerializeField]
    private Text m_agilityText;

    //智力
    [SerializeField]
    private Text m_intellectText;

    //勇气
    [SerializeField]
    private Text m_courageText;

    //道德
    [SerializeField]
    private Text m_moralText;

    //幸运
    [SerializeField]
    private Text m_luckText;

    [SerializeField]
    private Text m_playerClassText;

    [SerializeField]
    private Text m_titleText;

    [SerializeField]
    private Text m_weaponText;

    [SerializeField]
    private Text m_armorText;

    [SerializeField]
    private Text m_treasureText;

    [SerializeField]
    private GameObject m_exploreBtnObj;

    [SerializeField]
    private GameObject m_getRewardBtnObj;

    [SerializeField]
    private GameObject m_exploringObj;

    [SerializeField]
    private GameObject m_restingObj;

    [SerializeField]
    private Text m_stageNameText;

    [SerializeField]
    private Image m_stageImg;
    //幕布状态
    private enum CurtainState
    {
        /// <summary>
        /// 静止
        /// </summary>
        Idel,
        /// <summary>
        /// 升起
        /// </summary>
        Risesing,
        /// <summary>
        /// 落下
        /// </summary>
        Calling,
    }

    //幕布
    [SerializeField]
    private Image m_stageMask;

    /// <summary>
    /// It starts at Idel, the enum's first value, so nothing animates until a stage is queued.
    /// </summary>
    private CurtainState m_curtainState;

    [SerializeField]
    private Text m_goldText;

    protected override void RegisterEvent()
    {
        base.RegisterEvent();
        GameApp.Instance.EventManager.RegisterEvent(EventConfig.UPDATE_PLAYER_INFO ,UpdateInfo);
        // Returning from exploring, claiming a reward, ending a rest and going to explore can each
        // change GameState, so all four refresh the state widgets.
        GameApp.Instance.EventManager.RegisterEvent(EventConfig.COMBACKEXPLORE ,UpdateExploreButtonState);
        GameApp.Instance.EventManager.RegisterEvent(EventConfig.GETED_REWARD ,UpdateExploreButtonState);
        GameApp.Instance.EventManager.RegisterEvent(EventConfig.END_OF_REST ,UpdateExploreButtonState);
        GameApp.Instance.EventManager.RegisterEvent(EventConfig.GOTO_EXPLORE ,UpdateExploreButtonState);
        GameApp.Instance.EventManager.RegisterEvent(EventConfig.UPDATE_GOLD ,UpdateGold);
        GameApp.Instance.EventManager.RegisterEvent(EventConfig.UPDATE_STAGE ,UpdateStage);
    }

    protected override void UnregisterEvent()
    {
        // Each registration must be removed here with the same handler; otherwise the event
        // manager keeps calling into a closed view.
        base.UnregisterEvent();
        GameApp.Instance.EventManager.UnregisterEvent(EventConfig.UPDATE_PLAYER_INFO ,UpdateInfo);
        GameApp.Instance.EventManager.UnregisterEvent(EventConfig.COMBACKEXPLORE ,UpdateExploreButtonState);
        GameApp.Instance.EventManager.UnregisterEvent(EventConfig.GETED_REWARD ,UpdateExploreButtonState);
        GameApp.Instance.EventManager.UnregisterEvent(EventConfig.END_OF_REST , UpdateExploreButtonState);
        GameApp.Instance.EventManager.UnregisterEvent(EventConfig.GOTO_EXPLORE , UpdateExploreButtonState);
        GameApp.Instance.EventManager.UnregisterEvent(EventConfig.UPDATE_GOLD , UpdateGold);
        GameApp.Instance.EventManager.UnregisterEvent(EventConfig.UPDATE_STAGE , UpdateStage);
    }

    protected override void Init()
    {
        // The reset callback in OnClickReset also reruns Init, so this refreshes every display
        // from the current player data.
        UpdateInfo();
        UpdateExploreButtonState();
        m_goldText.text = CommonTool.GetPlayerGoldNumber();
        // The first stage is set directly, with no curtain animation.
        InitStage();
    }


    private void Update()
    {
        // This runs every frame to start and advance the curtain.
        UpdateStage();
    }

    private void UpdateInfo(object sender, GameEventArgs args)
    {
        // The event overload ignores its arguments and reuses the parameterless refresh.
        UpdateInfo();
    }

    private void UpdateInfo()
    {
        PlayerData playerData = GameClient.Instance.PlayerData;
        m_vitalityText.text = playerData.GetStatisticByType(PlayerStatisticsType.Vitality).ToString();
        m_hpText.text = playerData.GetStatisticByType(PlayerStatisticsType.HP).ToString();
        m_capacityText.text = playerData.GetStatisticByType(PlayerStatisticsType.Capacity).ToString();
        m_attackText.text = playerData.GetStatisticByType(PlayerStatisticsType.Attack).ToString();
        m_defenseText.text = playerData.GetStatisticByType(PlayerStatisticsType.Defense).ToString();
        m_agilityText.text = playerData.GetStatisticByType(PlayerStatisticsType.Agility).ToString();
        m_intellectText.text = playerData.GetStatisticByType(PlayerStatisticsType.Intellect).ToString();
        m_courageText.text = playerData.GetStatisticByType(PlayerStatisticsType.Courage).ToString();
        m_moralText.text = playerData.GetStatisticByType(PlayerStatisticsType.Moral).ToString();
        m_luckText.text = playerData.GetStatisticByType(PlayerStatisticsType.Luck).ToString();

        // For each of the five IDs, 0 means none and shows empty text; any other value is looked
        // up by its config Name.
        if (playerData.DynamicData.CurClassID != 0)
        {
            m_playerClassText.text = PlayerClassConfigInfo.Instance.GetDataByID(playerData.DynamicData.CurClassID).Name;
        }
        else
        {
            m_playerClassText.text = string.Empty;
        }

        if (playerData.DynamicData.OriginID != 0)
        {
            m_titleText.text = PlayerOriginConfigInfo.Instance.GetDataByID(playerData.DynamicData.OriginID).Name;
        }
        else
        {
            m_titleText.text = string.Empty;
        }

        if (playerData.DynamicData.CurWeaponID != 0)
        {
            m_weaponText.text = EquipConfigInfo.Instance.GetDataByID(playerData.DynamicData.CurWeaponID).Name;
        }
        else
        {
            m_weaponText.text = string.Empty;
        }

        if (playerData.DynamicData.CurArmourID != 0)
        {
            m_armorText.text = EquipConfigInfo.Instance.GetDataByID(playerData.DynamicData.CurArmourID).Name;
        }
        else
        {
            m_armorText.text = string.Empty;
        }

        if (playerData.DynamicData.CurTreasureItemID != 0)
        {
            m_treasureText.text = ItemConfigInfo.Instance.GetDataByID(playerData.DynamicData.CurTreasureItemID).Name;
        }
        else
        {
            m_treasureText.text = string.Empty;
        }
    }

    private void UpdateExploreButtonState(object sender, GameEventArgs args)
    {
        UpdateExploreButtonState();
    }


    /// <summary>
    /// 更新探索按钮情况
    /// </summary>
    private void UpdateExploreButtonState()
    {
        // Each widget matches exactly one state: Idle, Settlement, Explore or Rest. In any other
        // state all four widgets are hidden.
        m_exploreBtnObj.SetActive(GameClient.Instance.PlayerData.GameState == PlayerGameState.Idle);
        m_getRewardBtnObj.SetActive(GameClient.Instance.PlayerData.GameState == PlayerGameState.Settlement);
        m_exploringObj.SetActive(GameClient.Instance.PlayerData.GameState == PlayerGameState.Explore);
        m_restingObj.SetActive(GameClient.Instance.PlayerData.GameState == PlayerGameState.Rest);
    }

    public void UpdateGold(object sender,GameEventArgs args)
    {
        m_goldText.text = CommonTool.GetPlayerGoldNumber();
    }

    /// <summary>
    /// 初始化阶段
    /// </summary>
    private void InitStage()
    {
        SetStage("王 城", "Stage/Stage_Castle_01");
    }

    /// <summary>
    /// 设置阶段
    /// </summary>
    /// <param name="stageName"></param>
    /// <param name="stageBg"></param>
    private void SetStage(string stageName,string stageBg)
    {
        m_stageNameText.text = stageName;
        m_stageImg.overrideSprite = CommonTool.GetUISprite(stageBg);
    }

    private void UpdateStage(object sender, GameEventArgs args)
    {
        // 0 queues the castle stage and any other ID queues the village stage. CurtainCall splits
        // each entry at the comma, so names and paths must not contain one.
        int destinationID = (int)args.Body;
        if(destinationID == 0)
        {
            m_curtainCacheList.Add("王 城,Stage/Stage_Castle_01");
        }
        else
        {
            m_curtainCacheList.Add("国王之盾,Stage/Stage_Village_01");
        }
    }

    /// <summary>
    /// 缓存幕布列表
    /// </summary>
    private List<string> m_curtainCacheList = new List<string>();

    /// <summary>
    /// 更新阶段
    /// </summary>
    private void UpdateStage()
    {
        // A curtain starts only from Idel. A change that arrives mid-animation waits in the list
        // until the curtain is back up.
        if (m_curtainCacheList.Count > 0 && m_curtainState == CurtainState.Idel)//缓存列表存在，幕布状态允许
        {
            m_curtainState = CurtainState.Calling;
        }
        CurtainCall();
        // In the frame where CurtainCall switches to Risesing, CurtainRises already starts raising
        // the fill.
        CurtainRises();
    }

    private void CurtainCall()
    {
        if (m_curtainState == CurtainState.Calling)
        {
            // The fill changes at 4 per second, so each half takes about 0.25 s. At 60 fps the
            // step is about 0.067, roughly 15 frames.
            m_stageMask.fillAmount -= Time.deltaTime * 4;

            if (m_stageMask.fillAmount <= 0)
            {
                // The last step can go below 0, so it is clamped; the sweep direction flips so the
                // rise runs the other way.
                m_stageMask.fillAmount = 0;
                m_stageMask.fillClockwise = false;
                //更换图景与文本
                if(m_curtainCacheList.Count > 0)
                {
                    // Only the newest entry is applied; with two entries queued, the first is
                    // dropped.
                    string str = m_curtainCacheList[m_curtainCacheList.Count - 1];
                    string[] strArray = str.Split(',');
                    SetStage(strArray[0], strArray[1]);
                    // Clearing the list stops the next Update from starting another curtain for
                    // entries already handled.
                    m_curtainCacheList.Clear();
                }

                m_curtainState = CurtainState.Risesing;
            }
        }
    }

    private void CurtainRises()
    {
        if (m_curtainState == CurtainState.Risesing)
        {
            m_stageMask.fillAmount += Time.deltaTime * 4;

            if (m_stageMask.fillAmount >= 1.0f)
            {
                // The fill is clamped at 1 because the last step can overshoot, and the direction
                // is restored for the next fall.
                m_stageMask.fillAmount = 1.0f;
                m_stageMask.fillClockwise = true;

                // Going back to Idel lets UpdateStage start a curtain for any entry queued during
                // this one.
                m_curtainState = CurtainState.Idel;
            }
        }
    }



    public void ClickExploreBtn()
    {
        CommonTool.ClickSoundEffect();
        // Only Idle opens the setup view; any other state shows a pop instead.
        if (GameClient.Instance.PlayerData.GameState == PlayerGameState.Idle)
        {
            GameApp.Instance.UIManager.OpenView<ExploreSetView>();
        }
        else
        {
            CommonTool.ShowPop("角色状态不对，无法探索");
        }
    }

    public void ClickGetRewordBtn()
    {
        CommonTool.ClickSoundEffect();
        if (GameClient.Instance.PlayerData.GameState == PlayerGameState.Settlement)
        {
            GameApp.Instance.UIManager.OpenView<SettlementView>();
        }
        else
        {
            CommonTool.ShowPop("角色状态不对，无法领取奖励");
        }
    }

    public void OnClickMenu()
    {
        CommonTool.ClickSoundEffect();
        CommonTool.ShowPop("抱歉，配置界面尚未开发，敬请期待");
    }

    public void OnClickRecharge()
    {
        CommonTool.ClickSoundEffect();
        CommonTool.ShowPop("抱歉，充值界面尚未开发，敬请期待");
    }

    public void OnClickShop()
    {
        CommonTool.ClickSoundEffect();
        CommonTool.ShowPop("抱歉，商店界面尚未开发，敬请期待");
    }

    public void OnClickBag()
    {
        CommonTool.ClickSoundEffect();
        CommonTool.ShowPop("抱歉，背包界面尚未开发，敬请期待");
    }

    public void OnClickClass()
    {
        CommonTool.ClickSoundEffect();
        CommonTool.ShowPop("抱歉，职业界面尚未开发，敬请期待");
    }

    public void OnClickTreasure()
    {
        CommonTool.ClickSoundEffect();
        CommonTool.ShowPop("抱歉，宝物界面尚未开发，敬请期待");
    }

    public void OnClickPokedex()
    {
        CommonTool.ClickSoundEffect();
        CommonTool.ShowPop("抱歉，图鉴界面尚未开发，敬请期待");
    }

    public void OnClickSwitchBGM()
    {
        CommonTool.ClickSoundEffect();
        // This flips the current background-music setting.
        bool flag =!GameApp.Instance.AudioManager.BGMActive;
        GameApp.Instance.AudioManager.SetBGMActive(flag);
    }

    public void OnClickReset()
    {
        // Confirming rebuilds the player from origin 1 and reruns Init to refresh the screen;
        // declining does nothing. TipsView closes itself before it runs either callback.
        GameApp.Instance.UIManager.GetView<TipsView>().Show("是否重置游戏" 
            , "是" 
            , "否"
            , () => { CommonTool.ClickSoundEffect(); GameClient.Instance.PlayerData.CreatePlayerByNew(1); Init(); } 
            , () => { return; });
    }

}
