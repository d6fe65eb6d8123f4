/*
 * Opens and closes UI screens by type name, loading each prefab from Resources once and caching
 * its BaseView. Opening a view raises a shared counter and writes it to the view's Canvas
 * sortingOrder so the newest screen draws on top, then moves the name to the end of the open list.
 * When the counter passes 10, every open view is renumbered from 1 in list order. GetView returns
 * a view, opening it first if needed.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// REMARK UI管理器
/// 主要用于所有界面的打开，关闭进行统一管理
/// 每个窗体界面应该交给各自数据管理器自行管理
/// </summary>
public class UIManager
{
    /// <summary>
    /// 排序参数
    /// </summary>
    int m_sortOrder = 0;
    /// <summary>
    /// 打开的界面列表
    /// </summary>
    readonly List<string> m_openList = new List<string>();
    /// <summary>
    /// 模块字典
    /// </summary>
    readonly Dictionary<string, BaseView> m_viewDic = new Dictionary<string, BaseView>();

    #region P_OPEN 打开界面方法专区
    /// <summary>
    /// 打开界面
    /// </summary>
    public void OpenView<T>(object useData = null) where T : BaseView
    {
        string viewName = typeof(T).ToString();
        OpenView(viewName, useData);
    }
    /// <summary>
    /// 打开界面
    /// </summary>
    /// <param name="viewName">界面名</param>
    public void OpenView(string viewName, object useData = null)
    {
        LoadView(viewName);
        #region 窗口设置层级
        // Views with CanAutoSort off keep their current sortingOrder here, and every view needs a
        // Canvas on its root object.
        if (m_viewDic[viewName].GetComponent<BaseView>().CanAutoSort)
        {
            m_sortOrder++;
            m_viewDic[viewName].GetComponent<Canvas>().sortingOrder = m_sortOrder;
        }
        #endregion
        m_viewDic[viewName].Open(useData, true);
        // Reopening an already open view moves it to the end, so the list stays ordered from
        // oldest to newest.
        if (m_openList.Contains(viewName))
        {
            m_openList.Remove(viewName);
        }
        m_openList.Add(viewName);

        //存储认为最大达到上限后，需要重新设置UI层级
        if (m_sortOrder > 10)
        {
            // For example, after the 11th auto-sorted open with three views still open, they get
            // orders 1, 2 and 3 and the counter restarts at 3. Renumbering also covers views with
            // CanAutoSort off.
            ResetSort();
        }
    }
    /// <summary>
    /// 重新计算排序
    /// </summary>
    void ResetSort()
    {
        m_sortOrder = 0;
        for (int i = 0; i < m_openList.Count; i++)
        {
            m_sortOrder++;
            m_viewDic[m_openList[i]].GetComponent<Canvas>().sortingOrder = m_sortOrder;
        }
    }
    #endregion

    #region P_CLOSE 关闭界面方法专区
    /// <summary>
    /// 关闭界面
    /// </summary>
    public void CloseView<T>() where T : BaseView
    {
        string viewName = typeof(T).ToString();
        CloseView(viewName);
    }
    /// <summary>
    /// 关闭界面
    /// </summary>
    public void CloseView(string viewName)
    {
        if (m_viewDic.ContainsKey(viewName))
        {
            m_viewDic[viewName].Close(true);
            // Closing does not lower the counter, and a name that was never loaded is ignored.
            m_openList.Remove(viewName);
        }
    }
    #endregion

    #region P_OTHER 其他方法
    /// <summary>
    /// 获取界面，实现界面动态加载
    /// </summary>
    public T GetView<T>() where T : BaseView
    {
        //确保模块已经实例化
        LoadView<T>();

        string viewName = typeof(T).ToString();
        //如果界面没有打开 ，就将界面进行打开，避免发生空引用异常
        if (!m_openList.Contains(viewName))
        {
            OpenView(viewName, null);
        }
        //获取是基类，但是返回的却是派生类，这个功能牛掰啦
        return m_viewDic[viewName] as T;
    }
    #endregion

    #region P_ASSIST 辅助方法
    /// <summary>
    /// 加载界面
    /// </summary>
    void LoadView<T>() where T : BaseView
    {
        string viewName = typeof(T).ToString();
        LoadView(viewName);
    }
    /// <summary>
    /// 加载界面
    /// </summary>
    void LoadView(string viewName)
    {
        if (!m_viewDic.ContainsKey(viewName))
        {
            string path = string.Format(GamePathTool.UI_PREFAB_PATH, viewName);
            UnityEngine.Object prefab = Resources.Load(path, typeof(GameObject));
            GameObject obj = UnityEngine.Object.Instantiate(prefab) as GameObject;
            obj.SetActive(false);
            // A scene object named UI must exist; the view is parented under it and stays inactive
            // until Open activates it.
            GameObject uiRoot = GameObject.Find("UI");
            obj.transform.SetParent(uiRoot.transform);
            m_viewDic.Add(viewName, obj.GetComponent<BaseView>());
        }
    }
    #endregion
}
