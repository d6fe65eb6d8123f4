/*
 * Virtualized list for a ScrollRect that scrolls on one axis: only data entries that overlap the
 * viewport get a live item object. Init stores the data and update callback, lays out every entry
 * along the scroll axis (writing line, position and extent into the data objects), sizes this
 * RectTransform, and scrolls to a data ID. Each frame, UpdateCellGroup compares the anchored
 * position with a cached value, works out the visible entries, reuses pooled items of the matching
 * type or instantiates templates, positions them, calls the callback, and returns items that went
 * out of view to the pool. Refresh reruns layout and forces a rebuild on the next frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
/// <summary>
/// UI列表组
/// 组件化的UIList
/// 列表的ViewPort要和ScrollView同级。如果嵌套或放到Content下，导致ViewPort变大，或者增大了宽高，会导致显示不正确。
/// 列表名使用的是Content，仍依赖于ScrollView，没有ScrollView也无法正常工作，虽然去掉也可以，但会改一些代码，所以就暂时这样。
/// </summary>
public class WrapGroup<T> : MonoBehaviour where T : WrapCellDataBase
{

    /// <summary>
    /// 由于本组件有复用特性，不能使用GameObject直接实例化，否则会有Bug。
    /// 本组件将会保留使用过的GameObject进行复用。
    /// </summary>
    [SerializeField] WrapItemBase[] m_copyItems;
    [SerializeField] Transform m_poolTransform;
    /// <summary>
    /// Maps a cell type to its template in m_copyItems and is filled lazily by GetWrapItemTempData.
    /// </summary>
    Dictionary<int, WrapItemBase> m_itemUIDataDic = new Dictionary<int, WrapItemBase>();
    /// <summary>
    /// Inactive items of every type, reused before any new instance is created.
    /// </summary>
    List<WrapItemBase> m_itemPool = new List<WrapItemBase>();

    /// <summary>
    /// The caller's own list; layout writes position fields into these objects and the visibility
    /// pass reads them.
    /// </summary>
    List<T> m_dataList = null; //无排序数据
    [SerializeField] Transform m_cellParent;    //显示组件存放节点
    /// <summary>
    /// When false, consecutive data entries of the same type may share a line, up to the template's
    /// SameCellInLineMaxCount.
    /// </summary>
    public bool m_constraintOneCell = true; //一行只能存放一种数据
    [SerializeField] bool m_onHorizontalArrayStartLeft = true;  //List在水平上，默认左边是起始位置
    [SerializeField] bool m_onVerticalArrayStartTop = true; //List在垂直上，默认顶部是起始位置

    /// <summary>
    /// Data entries that currently have a live item in their m_item field.
    /// </summary>
    List<T> m_showedCellList = new List<T>();   //已显示的组件集合

    float m_displacement;   //位移量，水平时是X坐标，垂直时是Y坐标。
    /// <summary>
    /// −1 means not yet measured. It is reset by each layout and stays −1 when the ScrollRect does
    /// not scroll on exactly one axis.
    /// </summary>
    float m_viewportOnAxisSize = -1f;
    bool m_initFlag = false;

    //这个参数，为了让刷新不需要等ScrollRect的位置变化，因有View矩形变化，这个List已经需要刷新。
    //在刷新动态尺寸的组件的时候很有用，如窗口大小变化等
    bool m_forceUpdateUIGroup = false;

    WrapGroupUpdateCell m_UpdateCell;

    RectTransform RectTransform
    {
        get
        {
            if (m_rectTransform == null)
            {
                m_rectTransform = GetComponent<RectTransform>();
            }
            return m_rectTransform;
        }
    }
    RectTransform m_rectTransform;

    ScrollRect ScrollRect
    {
        get
        {
            if (m_scrollRect == null)
            {
                // Looked up among the parents on first use and cached.
                m_scrollRect = GetComponentInParent<ScrollRect>();
            }
            return m_scrollRect;
        }
    }
    ScrollRect m_scrollRect;

    bool OnlyHorizontal
    {
        get
        {
            // True only when horizontal scrolling is on and vertical is off; with both or neither
            // on, this and OnlyVertical are both false and most axis-specific branches do nothing.
            return ScrollRect.horizontal && !ScrollRect.vertical;
        }
    }

    bool OnlyVertical
    {
        get
        {
            return !ScrollRect.horizontal && ScrollRect.vertical;
        }

    }

    //可见区的尺寸
    float ViewportOnAxisSize
    {
        get
        {
            if (m_viewportOnAxisSize == -1f)
            {
                RectTransform viewportRectTransform = ScrollRect.viewport.GetComponent<RectTransform>();
                if (OnlyHorizontal)
                {
                    m_viewportOnAxisSize = viewportRectTransform.rect.width;
                }
                else if (OnlyVertical)
                {
                    m_viewportOnAxisSize = viewportRectTransform.rect.height;
                }
            }
            return m_viewportOnAxisSize;
        }
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame, but does nothing until Init has been called.
        UpdateCellGroup();
    }

    #region 功能函数

    //初始化WrapGroup
    //传入可排序数据列表，用于UpdateCell的点击事件监听等
    //刷新显示组件的回调
    //搜素开始位置的索引。当搜索ID为X时，X数据应为首个进入可见区的数据
    public void Init(List<T> dataList, WrapGroupUpdateCell updateCell, int searchId = 0)
    {
        // The callback must be set before the first layout, because SetCellItemByData calls it for
        // each item it shows.
        this.m_UpdateCell = updateCell;
        m_dataList = dataList;

        SerializeBaseData();

        RepositionByDataID(searchId);

        m_initFlag = true;
    }

    //通过预制体ID重置WrapGroup
    public void RepositionByDataID(int dataId)
    {
        // Converts the data entry's layout start into a signed anchored position and applies it,
        // which scrolls the content.
        m_displacement = GetStartDisplacement(dataId);
        SyncOnAxisCacheToRectPos();
    }

    //删除或增加了数据后，刷新一下组件。
    //将会重置属性
    public void Refresh()
    {
        // Relayouts after entries are added or removed and forces a rebuild, but does not change
        // the scroll position.
        SerializeBaseData();
    }

    #endregion    

    /// <summary>
    /// 实时更新Cell的显示
    /// </summary>
    void UpdateCellGroup()
    {
        if (!m_initFlag)
        {
            return;
        }

        // Without a forced refresh, work is skipped when every entry is already shown or the
        // content has not moved.
        if (!m_forceUpdateUIGroup)
        {
            if (m_showedCellList.Count == m_dataList.Count)
            {
                return;
            }

            if (!OnAxisRectPosHadChanged())
            {
                return;
            }
        }

        //同步一下位置偏移
        SyncOnAxisRectPosChangedToCache();

        //视口
        float viewportStart = m_displacement * ((OnlyHorizontal ? m_onHorizontalArrayStartLeft : !m_onVerticalArrayStartTop) ? -1 : 1);
        float viewportEnd = viewportStart + ViewportOnAxisSize;

        List<T> willShowList = new List<T>();   //即将显示的数据列表
        for (int i = 0; i < m_dataList.Count; i++)
        {
            // The overlap test includes both ends, so an entry just touching the viewport edge
            // counts as visible.
            if (m_dataList[i].m_startOnLine <= viewportEnd && m_dataList[i].m_endOnLine >= viewportStart)
            {
                //可见
                willShowList.Add(m_dataList[i]);
            }
        }

        //没发生变化没有强制刷新的话，就不刷了
        if (!m_forceUpdateUIGroup && willShowList.Count == m_showedCellList.Count)
        {
            if (willShowList.Count == 0)
            {
                return;
            }

            //取第一个数据ID进行对比
            if (willShowList[0].m_dataID == m_showedCellList[0].m_dataID)
            {
                return;
            }
        }

        //遍历所有显示的组件，看是否需要创建或删除
        for (int i = 0; i < willShowList.Count; i++)
        {
            // Entries that stay visible are removed from the old list, so what remains afterwards
            // is exactly the set that left the view.
            if (m_showedCellList.Contains(willShowList[i]))
            {
                //本来有就不做处理
                m_showedCellList.Remove(willShowList[i]);

                //强制刷新是当窗体的UI有变化时，需要刷新当前ScrollGroup中的组件的情况
                if (m_forceUpdateUIGroup)
                {
                    // A forced refresh re-places kept items and calls the callback again, because
                    // layout positions may have changed.
                    SetCellItemByData(willShowList[i].m_item, willShowList[i]);
                }
                continue;
            }
            else
            {
                //本来没有就创建或复用
                //根据类型创建一个
                WrapItemBase item = CreateCellItemByData(willShowList[i]);
                
                //更新显示数据
                SetCellItemByData(item, willShowList[i]);
            }

        }


        //已显示集合中剩余的就是需要屏蔽的
        for (int i = 0; i < m_showedCellList.Count; i++)
        {
            //删除显示的组件
            RetrieveCell(m_showedCellList[i].m_item);

            //引用置空
            m_showedCellList[i].m_item = null;
        }

        //更新当前显示的集合
        m_showedCellList = willShowList;

        if (m_forceUpdateUIGroup)
        {
            m_forceUpdateUIGroup = false;
        }
    }

    /// <summary>
    /// The first pooled item with a matching CellType is reused; otherwise the template for that
    /// type is instantiated. The new object is only parented and activated later, in
    /// SetCellItemByData.
    /// </summary>
    WrapItemBase CreateCellItemByData(T data)
    {
        //从复用Pool中取
        for (int i = 0; i < m_itemPool.Count; i++)
        {
            if (m_itemPool[i].CellType == data.m_itemType)
            {
                WrapItemBase catchItem = m_itemPool[i];

                m_itemPool.Remove(catchItem);
                return catchItem;
            }
        }

        WrapItemBase wrapItemDataTemplate = GetWrapItemTempData(data.m_itemType);
        GameObject obj = GameObject.Instantiate(wrapItemDataTemplate.GameObject);

        WrapItemBase pageBase = obj.GetComponent<WrapItemBase>();

        return pageBase;
    }

    //给组件分配数据
    void SetCellItemByData(WrapItemBase item, T data)
    {
        // Linking the item back to the data lets later frames find and recycle it.
        data.m_item = item;

        item.GameObject.SetActive(true);
        item.transform.SetParent(m_cellParent);
        item.transform.localScale = Vector3.one;

        //位置初始化
        float xPos = 0; float yPos = 0;

        if (OnlyHorizontal)
        {
            // The scroll axis uses the line's start position, and the cross axis uses the slot
            // within the line times size plus spacing. Example: top-down vertical with slot 2,
            // width 100 and spacing 10 gives x = 220 and y = −start.
            xPos = (data.m_startOnLine) * (m_onHorizontalArrayStartLeft ? 1 : -1);
            yPos = (data.m_inLineIndex) * (item.m_size.y + item.m_spacing.y) * (m_onVerticalArrayStartTop ? -1 : 1);
        }
        else if (OnlyVertical)
        {
            xPos = (data.m_inLineIndex) * (item.m_size.x + item.m_spacing.x) * (m_onHorizontalArrayStartLeft ? 1 : -1);
            yPos = (data.m_startOnLine) * (m_onVerticalArrayStartTop ? -1 : 1);
        }

        item.transform.localPosition = new Vector3(xPos, yPos, 0) + item.m_offset;

        //通知组件刷新
        m_UpdateCell(data);
    }

    //回收组件
    void RetrieveCell(WrapItemBase item)
    {
        item.GameObject.SetActive(false);
        m_itemPool.Add(item);

        item.transform.SetParent(m_poolTransform);
    }

    #region MoveTransform

    /// <summary>
    /// Exact float comparison against the cached displacement; any change in anchored position
    /// counts as movement.
    /// </summary>
    bool OnAxisRectPosHadChanged()
    {
        if (OnlyHorizontal)
        {
            if (m_displacement != RectTransform.anchoredPosition.x)
            {
                return true;
            }
        }
        else if (OnlyVertical)
        {
            if (m_displacement != RectTransform.anchoredPosition.y)
            {
                return true;
            }
        }
        return false;
    }

    //位置变化影响变量
    void SyncOnAxisRectPosChangedToCache()
    {
        if (OnlyHorizontal)
        {
            m_displacement = RectTransform.anchoredPosition.x;
        }
        else if (OnlyVertical)
        {
            m_displacement = RectTransform.anchoredPosition.y;
        }
    }

    //变量更新影响位置
    void SyncOnAxisCacheToRectPos()
    {
        if (OnlyHorizontal)
        {
            RectTransform.anchoredPosition = new Vector2(m_displacement, RectTransform.anchoredPosition.y);
        }
        else if (OnlyVertical)
        {
            RectTransform.anchoredPosition = new Vector2(RectTransform.anchoredPosition.x, m_displacement);
        }
    }

    #endregion

    /// <summary>
    /// 序列化数据
    /// </summary>
    void SerializeBaseData()
    {
        //序列化数据后可以获取数据的总长度
        float totalLength = SerializeCellDataGetLenght();

        // Content length is set on the horizontal axis only when scrolling is horizontal-only; in
        // every other case the vertical axis is sized.
        RectTransform.SetSizeWithCurrentAnchors(OnlyHorizontal ? RectTransform.Axis.Horizontal : RectTransform.Axis.Vertical, totalLength);

        m_viewportOnAxisSize = -1f;
        // Makes the next UpdateCellGroup rebuild and re-place every visible item, even when
        // nothing has scrolled.
        m_forceUpdateUIGroup = true;
    }

    #region 序列化函数

    /// <summary>
    /// 序列化数据，获取数据的总长度，即总长度内的开始位置与结束位置
    /// </summary>
    /// <returns></returns>
    float SerializeCellDataGetLenght()
    {
        //转换数据的start，end
        float startIndex = 0;

        int recordType = -1;
        int sameCellInLineCount = 0;
        int lineCount = 0;
        int inLineIndex = 0;

        for (int i = 0; i < m_dataList.Count; i++)
        {
            int nowType = m_dataList[i].m_itemType;
            WrapItemBase itemTempData = GetWrapItemTempData(nowType);

            bool enterLine = false;    //换行

            if (!m_constraintOneCell)
            {
                if (recordType != nowType)
                {
                    //不同则换行
                    recordType = nowType;
                    enterLine = true;
                }
                else if (itemTempData.ForceLineFeed)
                {
                    enterLine = true;
                }
                else
                {
                    //如果是同一种，则增加一行有可能的数据
                    sameCellInLineCount += 1;
                    if (sameCellInLineCount >= itemTempData.SameCellInLineMaxCount)
                    {
                        //大于最大数，换行
                        sameCellInLineCount = 0;
                    }

                    if (sameCellInLineCount == 0)
                    {
                        enterLine = true;
                    }
                }

            }
            else
            {
                //一行一个数据的情况每行都换行
                enterLine = true;
            }


            if (enterLine)
            {
                sameCellInLineCount = 0;

                // Data IDs are set to list positions on every layout, so GetStartDisplacement's
                // direct index lookup usually hits.
                m_dataList[i].m_dataID = i;
                m_dataList[i].m_lineIndex = lineCount;
                lineCount += 1;
                m_dataList[i].m_inLineIndex = inLineIndex = 0;
                inLineIndex += 1;
                //起始和结束的偏移值 
                m_dataList[i].m_startOnLine = startIndex + (i != 0 ? GetWrapMoveDirectionSpacing(itemTempData, OnlyHorizontal) : 0);
                m_dataList[i].m_endOnLine = m_dataList[i].m_startOnLine + GetWrapMoveDirectionSize(itemTempData, OnlyHorizontal);

                //需要换行了，更新一下开始位置
                startIndex = m_dataList[i].m_endOnLine;
            }
            else
            {
                m_dataList[i].m_dataID = i;
                // A continued entry copies the line, start and end of the entry just before it;
                // only its slot index within the line differs.
                m_dataList[i].m_lineIndex = m_dataList[i - 1].m_lineIndex;
                m_dataList[i].m_inLineIndex = inLineIndex;
                inLineIndex += 1;
                //同一行的，与上一个起始和结束的偏移值相同
                m_dataList[i].m_startOnLine = m_dataList[i - 1].m_startOnLine;
                m_dataList[i].m_endOnLine = m_dataList[i - 1].m_endOnLine;

            }
        }

        if (m_dataList.Count > 0)
        {
            //最后一个数据要加上Spacing的宽度
            int nowType = m_dataList[m_dataList.Count - 1].m_itemType;
            WrapItemBase itemTempData = GetWrapItemTempData(nowType);
            // Trailing spacing after the last line is included in the content length.
            startIndex += GetWrapMoveDirectionSpacing(itemTempData, OnlyHorizontal);
        }

        return startIndex;
    }

    #endregion

    #region 辅助函数

    //返回预制体模板
    WrapItemBase GetWrapItemTempData(int type)
    {
        if (!m_itemUIDataDic.ContainsKey(type))
        {
            //可能这个WrapGroup没有添置这类型的预制体
            for (int i = 0; i < m_copyItems.Length; i++)
            {
                if (m_copyItems[i].CellType == type)
                {
                    m_itemUIDataDic.Add(type, m_copyItems[i]);
                    break;
                }
            }
        }

        return m_itemUIDataDic[type];
    }

    /// <summary>
    /// Tries the entry at position dataId first and falls back to a linear search by m_dataID. An
    /// unknown ID leaves the result at 0, the content start. The sign is then flipped to match the
    /// anchored-position convention used in UpdateCellGroup.
    /// </summary>
    float GetStartDisplacement(int dataId)
    {
        float searchIndex = 0;

        if (m_dataList.Count > dataId && m_dataList[dataId].m_dataID == dataId)
        {
            //寻找这个ID的数据
            searchIndex = m_dataList[dataId].m_startOnLine;
        }
        else
        {
            //如果找不到则进入for寻找
            for (int i = 0; i < m_dataList.Count; i++)
            {
                if (m_dataList[i].m_dataID == dataId)
                {
                    //寻找这个ID的数据
                    searchIndex = m_dataList[i].m_startOnLine;
                    break;
                }
            }
        }

        if (OnlyHorizontal)
        {
            searchIndex *= m_onHorizontalArrayStartLeft ? -1 : 1;
        }
        else if (OnlyVertical)
        {
            searchIndex *= m_onVerticalArrayStartTop ? 1 : -1;
        }

        return searchIndex;
    }

    float GetWrapMoveDirectionSize(int type, bool horizontal)
    {
        WrapItemBase itemTempData = GetWrapItemTempData(type);
        return GetWrapMoveDirectionSize(itemTempData, horizontal);
    }

    float GetWrapMoveDirectionSize(WrapItemBase item, bool horizontal)
    {
        return horizontal ? item.m_size.x : item.m_size.y;
    }

    float GetWrapMoveDirectionSpacing(int type, bool horizontal)
    {
        WrapItemBase itemTempData = GetWrapItemTempData(type);
        return GetWrapMoveDirectionSpacing(itemTempData, horizontal);
    }

    float GetWrapMoveDirectionSpacing(WrapItemBase item, bool horizontal)
    {
        return horizontal ? item.m_spacing.x : item.m_spacing.y;
    }

    /// <summary>
    /// Returns the item's size along the axis, plus its spacing unless it is the first item.
    /// </summary>
    float GetWrapMoveDirectionSizeAndSpacing(WrapItemBase item, bool horizontal, bool first)
    {
        float offset = 0;
        offset += GetWrapMoveDirectionSize(item, horizontal);
        if (!first)
        {
            offset += GetWrapMoveDirectionSpacing(item, horizontal);
        }

        return offset;
    }

    #endregion

    #region 事件

    /// <summary>
    /// The callback receives data whose m_item has already been assigned and positioned.
    /// </summary>
    public delegate void WrapGroupUpdateCell(T data);

    #endregion
}
