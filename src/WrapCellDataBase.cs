/*
 * Serializable per-cell record for a wrapping scroll list: item type, data ID, grid row and
 * column, start and end line positions, and its item.
 */
using System;

/// <summary>
/// 项的基本数据
/// </summary>
[System.Serializable]
public class WrapCellDataBase
{
    public int m_itemType;
    public int m_dataID;

    /// <summary>
    /// 占据的行位置(n/每行数量)
    /// </summary>
    public int m_lineIndex;

    /// <summary>
    /// 占据的列位置 (n%每行数量)
    /// </summary>
    public int m_inLineIndex;

    /// <summary>
    /// 从这行开始
    /// </summary>
    public float m_startOnLine;

    /// <summary>
    /// 从这行结束
    /// </summary>
    public float m_endOnLine;

    public WrapItemBase m_item;
}
