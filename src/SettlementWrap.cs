/*
 * SettlementWrapData holds one merged reward: its type, ID and total count. When the wrap group
 * updates a SettlementWrapCell, the cell passes that data to its BaseItemCell to show.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 结算物品显示控件
/// </summary>
public class SettlementWrapCell : WrapItemBase
{
    [SerializeField]
    private BaseItemCell m_itemCell;

    public void UpdateInfo(SettlementWrapData data)
    {
        m_itemCell.SetInfo(data.CheckoutType, data.ID, data.Number);
    }
}

/// <summary>
/// 结算物品数据
/// </summary>
public class SettlementWrapData : WrapCellDataBase
{
    public CheckoutType CheckoutType;

    public int ID;

    public int Number;
}
