/*
 * UI cell that shows one supply config entry, found by ID, as icon, name, price and count, and
 * exposes that ID through the ID property.
 */
using System.Runtime;
using UnityEngine;
using System.Runtime.CompilerServices;
using UnityEngine.UI;

public class DepotMenuCell : MonoBehaviour
{
    [SerializeField] private Image m_iconImg;
    [SerializeField] private Text m_nameText;
    [SerializeField] private Text m_priceText;
    [SerializeField] private Text m_numberText;

    public Transform m_markRoot;

    private int m_id;
    public int ID { get { return m_id; } }

    public void SetInfo(int id)
    {
        m_id = id;

        SupplyConfig supplyConfig = SupplyConfigInfo.Instance.GetDataByID(id);

        m_iconImg.overrideSprite = CommonTool.GetUISprite(supplyConfig.Icon);
        m_nameText.text = supplyConfig.Name;
        m_priceText.text = supplyConfig.Price.ToString();
        // A configured Number of 0 is displayed as "??" instead of a count.
        m_numberText.text = supplyConfig.Number != 0 ? supplyConfig.Number.ToString() : "??";
    }
}
