/*
 * A confirmation dialog with one or two buttons. Each Show overload moves button A under the
 * anchor for its layout, shows or hides button B, sets the texts and stores the callbacks. A click
 * closes the view first, then runs that button's callback if one is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipsView : BaseView
{
    /// <summary>
    /// 一个按钮代理
    /// </summary>
    private NoParameterNoReturn m_buttonADelegate;

    [SerializeField]
    private GameObject m_buttonAObj;

    [SerializeField]
    private Text m_buttonAText;

    /// <summary>
    /// Only the two-button overload sets this. The one-button overload leaves the old value in
    /// place, but button B is hidden then.
    /// </summary>
    private NoParameterNoReturn m_buttonBDelegate;

    [SerializeField]
    private GameObject m_buttonBObj;

    [SerializeField]
    private Text m_buttonBText;

    [SerializeField]
    private Text m_info;

    /// <summary>
    /// 两个按钮时，第一个按钮的姿态
    /// </summary>
    [SerializeField]
    private Transform m_twoBtnModelATran;

    /// <summary>
    /// 单个按钮时，按钮的姿态
    /// </summary>
    [SerializeField]
    private Transform m_oneBtnModleATran;

    public void Show(string info, string btnAText, string btnBText, NoParameterNoReturn btnADlg, NoParameterNoReturn btnBDlg)
    {
        // Reparenting to the layout anchor and zeroing the offset centres button A there.
        m_buttonAObj.transform.SetParent(m_twoBtnModelATran);
        m_buttonAObj.transform.localPosition = Vector3.zero;

        m_buttonBObj.SetActive(true);
        m_info.text = info;
        m_buttonAText.text = btnAText;
        m_buttonADelegate = btnADlg;
        m_buttonBText.text = btnBText;
        m_buttonBDelegate = btnBDlg;
    }

    public void Show(string info, string btnAText, NoParameterNoReturn btnADlg = null)
    {
        // The one-button layout uses its own anchor, so button A moves back whenever the dialog
        // switches from two buttons to one.
        m_buttonAObj.transform.SetParent(m_oneBtnModleATran);
        m_buttonAObj.transform.localPosition = Vector3.zero;

        m_buttonBObj.SetActive(false);
        m_info.text = info;
        m_buttonAText.text = btnAText;
        m_buttonADelegate = btnADlg;
    }

    public void OnClickBtnA()
    {
        CommonTool.ClickSoundEffect();
        CloseSelf();
        // The check is needed because the one-button overload defaults the callback to null.
        if (m_buttonADelegate != null)
        {
            m_buttonADelegate.Invoke();
        }
    }

    public void OnClickBtnB()
    {
        CommonTool.ClickSoundEffect();
        // The view closes before the callback runs, so a callback can act on other views after
        // this dialog is gone.
        CloseSelf();
        if (m_buttonBDelegate != null)
        {
            m_buttonBDelegate.Invoke();
        }
    }
}
