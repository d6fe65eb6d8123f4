/*
 * Component placed on each item template and instance that WrapGroup shows. It carries the layout
 * inputs WrapGroup reads: size and spacing for placement, an offset added to the final position, a
 * type used to match templates and pooled items, and the rules for when same-type items start a
 * new line.
 */
using UnityEngine;

/// <summary>
/// 这是一个通用的、简单的、不知道该叫什么名字的类。
/// 对应WrapGroup的显示组件，应挂在显示组件上。
/// </summary>
public class WrapItemBase : MonoBehaviour
{
    public Vector2 m_size;    //数据显示尺寸
    public Vector2 m_spacing; //实例化Item后距离其他数据显示的间距
    public Vector3 m_offset; //图片偏移
    //类型：原型体，一样的原型体将不能放在一行中。
    [SerializeField] int m_cellType;

    public int m_inLineIndex;

    /// <summary>
    /// Only applies when m_constraintOneCell is false and an item follows one of the same type; it
    /// always starts a new line.
    /// </summary>
    [SerializeField] bool m_forceLineFeed = false;   //不论什么情况下，强制换行
                                                     //是否允许在同一行显示
    [SerializeField] int m_sameCellInLineMaxCount = 1;

    //------------Property------------

    public GameObject GameObject
    {
        get
        {
            return gameObject;
        }
    }

    public int CellType
    {
        get
        {
            return m_cellType;
        }
    }

    /// <summary>
    /// The default of 1 makes every same-type item start its own line, because the count reaches
    /// the limit at once.
    /// </summary>
    public int SameCellInLineMaxCount
    {
        get
        {
            return m_sameCellInLineMaxCount;
        }
    }

    public bool ForceLineFeed
    {
        get
        {
            return m_forceLineFeed;
        }
    }
}
