/*
 * Shows the view's use data as text through ToString and closes on click, so the use data must not
 * be null.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopView : BaseView
{
    [SerializeField]
    private Text m_info;

    protected override void Init()
    {
        base.Init();
        string info = m_useData.ToString();
        m_info.text = info;
    }

    public void OnClickClose()
    {
        CloseSelf();
    }
}
