/*
 * UI cell that shows one reward or cost entry, picked by a CheckoutType and a config ID, as an
 * icon, a name and an optional count. SetInfo stores the type and ID and fills the widgets.
 * OnClickTip later reads the same stored pair to build a popup with the name and description, so
 * SetInfo must run before the tip is clicked. Class, Equip, Item and TreasureChip read their
 * config tables, while Gold and Exp use fixed text and share one icon path.
 */
using System.Runtime;
using UnityEngine;
using System.Runtime.CompilerServices;
using UnityEngine.UI;

public class BaseItemCell : MonoBehaviour
{
    [SerializeField] private Image m_iconImg;
    [SerializeField] private Text m_nameText;
    [SerializeField] private Text m_numberText;

    /// <summary>
    /// Kept only so OnClickTip can repeat the lookup; both stay at their default values until
    /// SetInfo runs.
    /// </summary>
    private CheckoutType m_type;
    private int m_id;

    public void SetInfo(CheckoutType type, int id, int number = 1) 
    {
        m_type = type;
        m_id = id;
        string iconStr = string.Empty;
        string nameStr = string.Empty;
        // A type not listed here leaves both strings empty, so the icon load asks for the bare
        // "UI/" path and the name is blank.
        switch (m_type)
        {
            case CheckoutType.Class:
                PlayerClassConfig classConfig = PlayerClassConfigInfo.Instance.GetDataByID(m_id);
                iconStr = classConfig.UnlockIcon;
                nameStr = classConfig.Name;
                break;
            case CheckoutType.Equip:
                EquipConfig equipConfig = EquipConfigInfo.Instance.GetDataByID(m_id);
                iconStr = equipConfig.Icon;
                nameStr = equipConfig.Name;
                break;
            case CheckoutType.Item:
                ItemConfig itemConfig = ItemConfigInfo.Instance.GetDataByID(m_id);
                iconStr = itemConfig.Icon;
                nameStr = itemConfig.Name;
                break;
            case CheckoutType.TreasureChip:
                TreasureConfig treasureConfig = TreasureConfigInfo.Instance.GetDataByID(m_id);
                iconStr = treasureConfig.Icon;
                nameStr = treasureConfig.Name;
                break;
            case CheckoutType.Gold:
                iconStr = "Common/Gold_Icon_01";
                nameStr = "布恩币";
                break;
            case CheckoutType.Exp:
                iconStr = "Common/Gold_Icon_01";
                nameStr = "职业经验";
                break;
        }
        // Each widget is optional: an unassigned or destroyed Unity reference tests false, and
        // that part is skipped.
        if (m_iconImg)
            m_iconImg.overrideSprite = CommonTool.GetUISprite(iconStr);
        if (m_nameText)
            m_nameText.text = nameStr;
        if (m_numberText)
            m_numberText.text = (number == 1) ? string.Empty : number.ToString();
    }

    public void OnClickTip()
    {
        string dscribeStr = string.Empty;
        string name = string.Empty;
        switch (m_type)
        {
            case CheckoutType.Class:
                PlayerClassConfig classConfig = PlayerClassConfigInfo.Instance.GetDataByID(m_id);
                dscribeStr = classConfig.Describe;
                name = classConfig.Name;
                break;
            case CheckoutType.Equip:
                EquipConfig equipConfig = EquipConfigInfo.Instance.GetDataByID(m_id);
                dscribeStr = equipConfig.Describe;
                name = equipConfig.Name;
                break;
            case CheckoutType.Item:
                ItemConfig itemConfig = ItemConfigInfo.Instance.GetDataByID(m_id);
                dscribeStr = itemConfig.Describe;
                name = itemConfig.Name;
                break;
            case CheckoutType.TreasureChip:
                TreasureConfig treasureConfig = TreasureConfigInfo.Instance.GetDataByID(m_id);
                dscribeStr = treasureConfig.Describe;
                name = treasureConfig.Name;
                break;
            case CheckoutType.Gold:
                dscribeStr = "布恩大陆的通用货币,可以购买各种商品或补给";
                name = "布恩币";
                break;
            case CheckoutType.Exp:
                dscribeStr = "当前职业经验,提高职业经验可解锁相关技能";
                name = "职业经验";
                break;
        }
        // The popup text is a fixed notice, a blank line, then the name and the description on
        // their own lines.
        CommonTool.ShowPop(string.Format("抱歉，详情描述暂未开发，敬请期待\n\n{0}\n{1}", name, dscribeStr));
    }
}
