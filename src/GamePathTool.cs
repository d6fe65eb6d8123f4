/*
 * Builds the file-system and Resources paths used to find tab tables, generated scripts and UI
 * prefabs.
 */
using UnityEngine;

/// <summary>
/// REMARK 路径工具截
/// </summary>
public class GamePathTool
{
    public static readonly string EDITOR_TAB_CSHARP_PATH = string.Format("{0}\\Script\\Auto\\", Application.dataPath);
    public static readonly string XML_PART_PATH = "XMLConfig\\Txt\\";
    static readonly string SOURCE_XML_PART_PATH = "XMLConfig\\Source\\";
    public static readonly string EDITOR_TAB_RESOURCES_PATH = string.Format("{0}\\{1}", Application.streamingAssetsPath, XML_PART_PATH);
    public static readonly string EDITOR_SOURCE_TAB_RESOURCES_PATH = string.Format("{0}\\{1}", Application.streamingAssetsPath, SOURCE_XML_PART_PATH);
    /// <summary>
    /// A format string that UIManager fills with the view name, so a view named ShopView loads from
    /// Resources at View/ShopView.
    /// </summary>
    public static readonly string UI_PREFAB_PATH = "View/{0}";

    /// <summary>
    /// 获取资源指定位置的路径
    /// </summary>
    static public string GetStreamingAssetsPath(string name)
    {
        // Joins with a forward slash regardless of the separators inside the name.
        return string.Format("{0}/{1}", Application.streamingAssetsPath, name);
    }
}
