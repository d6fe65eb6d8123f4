/*
 * Base for UI screens whose opening and closing always pass through UIManager. A direct Open or
 * Close call forwards the view's type name to the manager, which loads the prefab and sets the
 * layer. The manager then calls back with byManager true to store the data, activate the object
 * and run Init. Start and OnDestroy bracket the subclass's event hooks.
 */
using UnityEngine;

/// <summary>
/// REMARK 界面基类
/// </summary>
public class BaseView : MonoBehaviour
{
    public bool CanAutoSort = true;
    protected object m_useData;

    #region P_VIRTUAL 虚方法
    protected virtual void Start()
    {
        RegisterEvent();
    }

    protected virtual void OnDestroy()
    {
        UnregisterEvent();
    }

    /// <summary>
    /// 打开UI
    /// </summary>
    /// <param name="useData">数据:用于动态创建UI后的数据注入</param>
    public virtual void Open(object useData = null, bool byManager = false)
    {
        //不允许外界调用Open方法，UI打开管理应该交给UIManager统一管理
        if (!byManager)
        {
            // The type name, namespace included, must match the prefab name in the View resources
            // folder.
            string viewName = this.GetType().ToString();
            GameApp.Instance.UIManager.OpenView(viewName, useData);
        }
        else
        {
            m_useData = useData;
            gameObject.SetActive(true);
            Init();
        }
    }

    /// <summary>
    /// 关闭UI
    /// </summary>
    public virtual void Close(bool byManager = false)
    {
        if (!byManager)
        {
            string viewName = this.GetType().ToString();
            GameApp.Instance.UIManager.CloseView(viewName);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    protected virtual void RegisterEvent()
    {

    }

    protected virtual void UnregisterEvent()
    {

    }
    #endregion

    #region UI功能方法
    protected void CloseSelf()
    {
        string viewName = this.GetType().ToString();
        GameApp.Instance.UIManager.CloseView(viewName);
    }
    #endregion

    protected virtual void Init(){ }
}
