using System;

/// <summary>
/// 剧情动态数据
/// </summary>
[Serializable]
public class StroySerializeData
{
    /// <summary>
    /// 当前剧情点
    /// </summary>
    public int CurStoryID = 0;
    /// <summary>
    /// 是否首次获得装备
    /// </summary>
    public bool FirstGetEquip = true;
}
