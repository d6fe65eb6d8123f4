/*
 * Shows the supply and four item slots to carry on an exploration, then starts it. The supply ID
 * comes back from DepotView through the SELECTED_SUPPLY event, and the supply button opens
 * DepotView with the current ID. An item ID arrives through SELECTED_ITEM and fills the slot last
 * chosen by an item button. Starting takes the supply price from gold, passes the slot IDs to
 * player data and begins exploring with the supply's portion count. Each handler added in
 * RegisterEvent is removed again in UnregisterEvent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ExploreSetView : BaseView
{
    [SerializeField]
    private Image m_supplyIconImg;

    [SerializeField]
    private Text m_supplyNameText;

    [SerializeField]
    private Text m_supplyPriceText;

    [SerializeField]
    private Text m_supplyCapacityText;

    /// <summary>
    /// 0 means no supply is chosen, and OnClickStartBtn refuses to start while it is 0.
    /// </summary>
    private int m_supplyID;//补给品ID

    /// <summary>
    /// This is the slot the next SELECTED_ITEM event fills; OnClickItemsBtn sets it.
    /// </summary>
    private int m_itemIndex;//装备道具的当前索引

    [SerializeField]
    private Image[] m_itemIconImgs = new Image[4];

    [SerializeField]
    private Text[] m_itemNameTexts = new Text[4];

    /// <summary>
    /// Slot i's item ID sits at index i and 0 means empty. The length 4 drives the Init loop, so
    /// the icon and name arrays need at least four elements.
    /// </summary>
    private readonly int[] m_itemsID = new int[4];//道具背包ID

    protected override void RegisterEvent()
    {
        base.RegisterEvent();
        GameApp.Instance.EventManager.RegisterEvent(EventConfig.SELECTED_SUPPLY, SelectedSupply);
        GameApp.Instance.EventManager.RegisterEvent(EventConfig.SELECTED_ITEM, SelectedItem);
    }

    protected override void UnregisterEvent()
    {
        base.UnregisterEvent();
        GameApp.Instance.EventManager.UnregisterEvent(EventConfig.SELECTED_SUPPLY, SelectedSupply);
        GameApp.Instance.EventManager.UnregisterEvent(EventConfig.SELECTED_ITEM, SelectedItem);
    }

    protected override void Init()
    {
        // Each opening resets the supply and all four slots to 0, so they start showing the
        // question-mark icon and blank text.
        SetSupply(0);
        m_itemIndex = 0;
        for (int i = 0; i < m_itemsID.Length; i++)
        {
            SetItem(0, i);
        }
    }

    /// <summary>
    /// 选择补给
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    private void SelectedSupply(object sender, GameEventArgs args)
    {
        // The body is the int ID sent by DepotView.OnClickConfirm.
        SetSupply((int)args.Body);
    }

    /// <summary>
    /// 选择道具
    /// </summary>
    private void SelectedItem(object sender, GameEventArgs args)
    {
        SetItem((int)args.Body, m_itemIndex);
    }

    /// <summary>
    /// 设置补给显示
    /// </summary>
    /// <param name="id">商品ID</param>
    private void SetSupply(int id)
    {
        SupplyConfig supplyConfig = SupplyConfigInfo.Instance.GetDataByID(id);
        // ID 0 is accepted without a config and shows the placeholder. An unknown nonzero ID only
        // logs an error, so m_supplyID and the display keep their earlier values.
        if (supplyConfig != null || id == 0)
        {
            m_supplyID = id;
            string icon = supplyConfig == null ? "Common/Question_Mark_icon_01" : supplyConfig.Icon;
            m_supplyIconImg.overrideSprite = CommonTool.GetUISprite(icon);
            m_supplyNameText.text = supplyConfig == null ? string.Empty : supplyConfig.Name;
            m_supplyPriceText.text = supplyConfig == null ? string.Empty : string.Format("{0}G", supplyConfig.Price.ToString());
            // A Number of 0 shows "??" portions, matching the random count chosen when exploration
            // starts.
            m_supplyCapacityText.text = supplyConfig == null ? string.Empty : supplyConfig.Number == 0 ? "??份" : string.Format("{0}份", supplyConfig.Number);
        }
        else
        {
            Debug.LogError(string.Format("设置补给ID异常，ID：{0}", id));
        }
    }
    /// <summary>
    /// 设置道具显示
    /// </summary>
    /// <param name="itemID">道具ID</param>
    /// <param name="index">道具索引</param>
    private void SetItem(int itemID, int index)
    {
        // The ID is stored before the lookup, so an ID with no config stays in the slot and is
        // still passed on at start. Such a slot shows the placeholder icon and an empty name.
        m_itemsID[index] = itemID;
        ItemConfig itemConfig = ItemConfigInfo.Instance.GetDataByID(itemID);
        string icon = itemConfig != null ? itemConfig.Icon : "Common/Question_Mark_icon_01";
        m_itemIconImgs[index].overrideSprite = CommonTool.GetUISprite(icon);
        m_itemNameTexts[index].text = itemConfig != null ? itemConfig.Name : string.Empty;
    }

    /// <summary>
    /// 点击开始探索按钮
    /// </summary>
    public void OnClickStartBtn()
    {
        //探索动作
        CommonTool.ClickSoundEffect();
        if (m_supplyID == 0)
        {
            CommonTool.ShowPop("未携带补给，请前往订购");
            return;
        }

        SupplyConfig supplyConfig = SupplyConfigInfo.Instance.GetDataByID(m_supplyID);
        // The price is taken here; DepotView only checked that the gold was enough at the time of
        // choosing.
        GameClient.Instance.PlayerData.DynamicData.ChangeGold(-supplyConfig.Price);
        GameClient.Instance.PlayerData.CarryUseItems(m_itemsID);
        // A Number of 0 means a random count. Random.Range with int arguments excludes the upper
        // bound, so the count is 50 to 300 inclusive.
        int number = supplyConfig.Number != 0 ? supplyConfig.Number : UnityEngine.Random.Range(50, 301);
        GameClient.Instance.PlayerData.GoToExplore(number);
        CloseSelf();
    }

    /// <summary>
    /// 点击取消按钮
    /// </summary>
    public void OnClickCancelBtn()
    {
        CommonTool.ClickSoundEffect();
        CloseSelf();
    }

    /// <summary>
    /// 点击携带补给按钮
    /// </summary>
    public void OnClickSupplyBtn()
    {
        CommonTool.ClickSoundEffect();
        // Passing the current ID lets DepotView reopen with that supply already marked.
        GameApp.Instance.UIManager.OpenView<DepotView>(m_supplyID);
    }

    /// <summary>
    /// 点击携带道具按钮
    /// </summary>
    public void OnClickItemsBtn(int index)
    {
        CommonTool.ClickSoundEffect();
        // Stores which slot was clicked, so a later SELECTED_ITEM event fills that slot.
        m_itemIndex = index;
        CommonTool.ShowPop("抱歉，道具背包尚未开发，敬请期待");
    }

}
