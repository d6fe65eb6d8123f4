/*
 * Lets the player choose one of nine supply entries and confirm it. The chosen ID is kept in
 * m_selectedID, where 0 means nothing is chosen, and a single mark transform is moved under the
 * chosen cell. Confirm checks the supply's weight against the capacity statistic and its price
 * against the player's gold. If both checks pass, it broadcasts the ID through the event manager
 * and closes. Init restores a previous choice passed in as the view's use data.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///仓库界面
/// </summary>
public class DepotView : BaseView
{

    [SerializeField]
    private Text m_infoText;//信息显示

    private const string WELCOME_WORD = "勇者大人欢迎光临喵~这里是探险补给站喵。出门前记得要带足食物喵~不然会饿倒在路旁，好可怜的喵。\n请先选好您要携带的食物喵，您出发前我们会准备好的喵，到时记得结账喵 ~";

    /// <summary>
    /// 0 means no selection; any other value indexes m_menuCells as ID minus 1, so the valid IDs
    /// run from 1 to 9.
    /// </summary>
    private int m_selectedID;//当前被选择的食物商品ID

    [SerializeField]
    private Transform m_markTrans;//选择标记

    [SerializeField]
    private DepotMenuCell[] m_menuCells = new DepotMenuCell[9];//选项容器

    protected override void Init()
    {
        base.Init();
        m_infoText.text = WELCOME_WORD;
        if (m_useData != null)
        {
            // ExploreSetView opens this view with its current supply ID, so reopening keeps the
            // earlier choice marked; that ID may be 0.
            m_selectedID = (int)m_useData;
        }
        else
        {
            m_selectedID = 0;
        }

        //设置商品显示信息
        for (int i = 0; i < 9; i++)
        {
            m_menuCells[i].SetInfo(i + 1);
        }
        SetMark();
    }

    /// <summary>
    /// 设置标记
    /// </summary>
    private void SetMark()
    {
        // With ID 0 the mark is hidden and no cell is indexed, which avoids reading index -1.
        m_markTrans.gameObject.SetActive(m_selectedID != 0);//根据是否选择设置标记是否启用
        if (m_selectedID != 0)
        {
            //设置标记显示
            m_markTrans.transform.SetParent(m_menuCells[m_selectedID - 1].m_markRoot);
            // After reparenting, the old local offset would carry over, so the offset is zeroed to
            // place the mark at the root's origin.
            m_markTrans.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// 点击返回按钮
    /// </summary>
    public void OnClickClose()
    {
        CommonTool.ClickSoundEffect();
        CloseSelf();
    }

    /// <summary>
    /// 点击确认按钮
    /// </summary>
    public void OnClickConfirm()
    {
        CommonTool.ClickSoundEffect();
        if (m_selectedID == 0)//未选择
        {
            CommonTool.ShowPop("请挑选一份喜欢的补给");
            return;
        }

        SupplyConfig supplyConfig = SupplyConfigInfo.Instance.GetDataByID(m_selectedID);
        // The checks run in order: selection, then weight against capacity, then price against
        // gold. The first one that fails shows a pop and leaves the view open.
        if (supplyConfig.Weight > GameClient.Instance.PlayerData.GetStatisticByType(PlayerStatisticsType.Capacity))//选择的补给负重大于自身负重
        {
            CommonTool.ShowPop("超过自身负重，无法携带，请选择其他补给");
            return;
        }
        if (supplyConfig.Price > GameClient.Instance.PlayerData.DynamicData.Gold)//选择的补给价格大于玩家金额
        {
            CommonTool.ShowPop("金钱不足，请选择其他补给");
            return;
        }
        // No gold is taken here; ExploreSetView receives this ID and deducts the price only when
        // exploration starts.
        GameApp.Instance.EventManager.Execute(this, EventConfig.SELECTED_SUPPLY, m_selectedID);
        CloseSelf();
    }

    /// <summary>
    /// 点击菜单选项
    /// </summary>
    /// <param name="id"></param>
    public void OnClickMenu(int id)
    {
        CommonTool.ClickSoundEffect();
        m_selectedID = id;
        SupplyConfig config = SupplyConfigInfo.Instance.GetDataByID(m_selectedID);
        SetMark();
        // Each value is shown beside the player's own gold or capacity for comparison; a Number of
        // 0 or less is shown as "??".
        m_infoText.text = string.Format("{0} 价格{1}({2}) 重量{3}({4}) 装有{5}份食物\n{6}"
            , config.Name
            , config.Price
            , CommonTool.GetPlayerGoldNumber()
            , config.Weight
            , GameClient.Instance.PlayerData.GetStatisticByType(PlayerStatisticsType.Capacity)
            , config.Number > 0 ? config.Number.ToString() : "??"
            , config.Describe);
    }

}
