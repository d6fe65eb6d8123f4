/*
 * Builds the exploration result screen from the player's current explore log. It walks the log's
 * cells, writes a narrative, sums gold and experience, and merges rewards that share type and ID
 * into entries for a scrolling wrap group. A closing line gives the reason the exploration
 * stopped, tested in a fixed order on the player's dynamic data. Confirm claims the reward, closes
 * and checks the main story. ModelSwitch flips between the item page and the details page.
 * SettlementCellWrapGroup is the WrapGroup type used for SettlementWrapData.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 结算单元滑动组
/// </summary>
public class SettlementCellWrapGroup : WrapGroup<SettlementWrapData>
{

}

public class SettlementView : BaseView
{
    [SerializeField]
    private Text m_goldText;//金币数量文本

    [SerializeField]
    private Text m_expText;//经验数量文本

    [SerializeField]
    private Image m_expBarImg;//经验条

    [SerializeField]
    private Text m_detailsText;//详细结算文本

    [SerializeField]
    private GameObject m_itemPageObj;//道具种类页面

    [SerializeField]
    private GameObject m_detailsPageObj;//详细结算页面

    [SerializeField]
    private SettlementCellWrapGroup m_wrapGroup;//滑动组

    /// <summary>
    /// The list is rebuilt from the merge dictionary on each Init.
    /// </summary>
    private List<SettlementWrapData> m_itemList = new List<SettlementWrapData>();//物品种类列表

    protected override void Init()
    {
        base.Init();
        // Each opening starts on the item page with the details page hidden.
        m_itemPageObj.SetActive(true);
        m_detailsPageObj.SetActive(false);
        PlayerDynamicData playerDynamicData = GameClient.Instance.PlayerData.DynamicData;
        ExploreLogData exploreLog = playerDynamicData.CurExploreLog;
        int gold = 0;
        int exp = 0;
        // The key is the reward type's name followed by the ID, so equal rewards from different
        // cells merge into one entry.
        Dictionary<string, SettlementWrapData> dic = new Dictionary<string, SettlementWrapData>();
        StringBuilder detailsStr = new StringBuilder();
        detailsStr.AppendLine(string.Format("此行测试用，开始时间：{0} 持续时间：{1}分", exploreLog.StartTime, exploreLog.NeedTimeByMinute));
        List<ExploreSerializeData> cellList = exploreLog.CellList;
        for (int i = 0; i < cellList.Count; i++)
        {
            // A pathfinding cell adds only its plan text. Every other cell adds map, adventure and
            // plan text, plus reward and cost lines.
            if (!cellList[i].IsPathfinding)
            {
                MapConfig mapConfig = MapConfigInfo.Instance.GetDataByID(cellList[i].MapID);
                detailsStr.AppendLine(string.Format("<color=green>你来到【{0}】\n{1}</color>", mapConfig.Name, mapConfig.Describe));
                AdventureConfig adventureConfig = AdventureConfigInfo.Instance.GetDataByID(cellList[i].AdventureID);
                detailsStr.AppendLine(adventureConfig.Describe);
                PlanConfig planConfig = PlanConfigInfo.Instance.GetDataByID(cellList[i].PlanID);
                detailsStr.AppendLine(planConfig.Describe);
                if (cellList[i].RewardType != CheckoutType.Nothing)
                {
                    string name = GetItemName(cellList[i].RewardType, cellList[i].RewardID);
                    string des = TextConfigInfo.Instance.GetDataByID(cellList[i].RewardDes).Info;
                    // The text config is a format string that takes {0} as the name and {1} as the
                    // count. For Gold and Exp, GetItemName returns an empty name.
                    detailsStr.AppendLine(string.Format(des, name, cellList[i].RewardNumber));
                }

                if (cellList[i].CostType != CheckoutType.Nothing)
                {
                    string name = GetItemName(cellList[i].CostType, cellList[i].CostID);
                    string des = TextConfigInfo.Instance.GetDataByID(cellList[i].CostDes).Info;
                    detailsStr.AppendLine(string.Format(des, name, cellList[i].CostNumber));
                }

                // The totals count only rewards; costs are reported in text but never subtracted.
                if (cellList[i].RewardType == CheckoutType.Gold)
                    gold += cellList[i].RewardNumber;
                else if (cellList[i].RewardType == CheckoutType.Exp)
                    exp += cellList[i].RewardNumber;

                switch (cellList[i].RewardType)
                {
                    case CheckoutType.Item:
                    case CheckoutType.Equip:
                    case CheckoutType.Gold:
                    case CheckoutType.Exp:
                    case CheckoutType.Class:
                    case CheckoutType.TreasureChip:
                        // Two cells rewarding Item 5 with counts 2 and 3 share the key "Item5" and
                        // become one entry with Number 5. Types not listed in this switch, such as
                        // Nothing, get no entry.
                        string key = string.Format("{0}{1}", cellList[i].RewardType, cellList[i].RewardID);
                        if (!dic.ContainsKey(key))
                        {
                            SettlementWrapData settlementWrapData = new SettlementWrapData();
                            settlementWrapData.CheckoutType = cellList[i].RewardType;
                            settlementWrapData.ID = cellList[i].RewardID;
                            settlementWrapData.Number = 0;
                            dic.Add(key, settlementWrapData);
                        }
                        dic[key].Number += cellList[i].RewardNumber;
                        break;
                }
            }
            else
            {
                detailsStr.AppendLine(PlanConfigInfo.Instance.GetDataByID(cellList[i].PlanID).Describe);
            }
        }

        // Only the first matching reason is written: vitality, then HP, then supply, then a map ID
        // of 0. If none matches, an abnormal-end line is written.
        if (playerDynamicData.CurVitality <= 0)
        {
            detailsStr.AppendLine(string.Format("体力耗尽，无法继续前进"));
        }
        else if (playerDynamicData.CurHP <= 0)
        {
            detailsStr.AppendLine(string.Format("生命耗尽，无法继续前进"));
        }
        else if(playerDynamicData.UseSupply <=0)
        {
            detailsStr.AppendLine(string.Format("补给品耗尽，无法继续前进"));
        }
        else if(playerDynamicData.CurMapID == 0)
        {
            detailsStr.AppendLine(string.Format("抵达道路尽头，返回营地"));
        }
        else
        {
            detailsStr.AppendLine(string.Format("探索结束异常"));
        }

        // Clearing before refilling stops entries from a previous opening being duplicated.
        m_itemList.Clear();
        foreach (var item in dic.Values)
        {
            m_itemList.Add(item);
        }

        m_goldText.text = string.Format("{0}G", gold);
        m_expText.text = exp.ToString();
        // The callback casts each data item's m_item to SettlementWrapCell, so the group's cells
        // must be of that type.
        m_wrapGroup.Init(m_itemList, (SettlementWrapData data) => { SettlementWrapCell cell = data.m_item as SettlementWrapCell; cell.UpdateInfo(data); }, 0);
        // Resetting the text position makes each opening show the details from the same starting
        // place.
        m_detailsText.rectTransform.localPosition = Vector3.zero;
        m_detailsText.text = detailsStr.ToString();
    }

    private string GetItemName(CheckoutType type, int id)
    {
        // Gold, Exp and any type without a case return the empty string.
        string res = string.Empty;
        switch (type)
        {
            case CheckoutType.Class:
                PlayerClassConfig playerClassConfig = PlayerClassConfigInfo.Instance.GetDataByID(id);
                res = playerClassConfig.Name;
                break;
            case CheckoutType.Equip:
                EquipConfig equipConfig = EquipConfigInfo.Instance.GetDataByID(id);
                res = equipConfig.Name;
                break;
            case CheckoutType.Item:
                ItemConfig itemConfig = ItemConfigInfo.Instance.GetDataByID(id);
                res = itemConfig.Name;
                break;
            case CheckoutType.TreasureChip:
                TreasureConfig treasureConfig = TreasureConfigInfo.Instance.GetDataByID(id);
                res = treasureConfig.Name;
                break;
        }
        return res;
    }

    /// <summary>
    /// 点击确认
    /// </summary>
    public void OnClickConfirm()
    {
        // The reward is claimed before the view closes and the story check runs.
        GameClient.Instance.PlayerData.GetExploreReward();
        CloseSelf();
        GameClient.Instance.StoryManager.CheckStory(StroyKey.MainThread);
    }

    /// <summary>
    /// 界面切换
    /// </summary>
    public void ModelSwitch()
    {
        // The two pages always swap, so exactly one is active after each call when they started
        // opposite, as Init sets them.
        bool isItemPageActive = m_itemPageObj.activeSelf;
        m_itemPageObj.SetActive(!isItemPageActive);
        m_detailsPageObj.SetActive(isItemPageActive);
    }
}
