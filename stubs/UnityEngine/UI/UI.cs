// Stand-in for Unity's engine, not Unity itself: the UnityEngine.UI components that the game's
// screens use, keeping what they show.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = string.Empty;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }
    }

    public class Image : Graphic
    {
        [SerializeField] float m_FillAmount = 1;
        [SerializeField] bool m_FillClockwise = true;

        public Sprite overrideSprite { get; set; }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = value; }
        }

        public bool fillClockwise
        {
            get { return m_FillClockwise; }
            set { m_FillClockwise = value; }
        }
    }

    public class ScrollRect : Behaviour
    {
        [SerializeField] bool m_Horizontal = true;
        [SerializeField] bool m_Vertical = true;
        [SerializeField] RectTransform m_Content;
        [SerializeField] RectTransform m_Viewport;

        public bool horizontal
        {
            get { return m_Horizontal; }
        }

        public bool vertical
        {
            get { return m_Vertical; }
        }

        public RectTransform content
        {
            get { return m_Content; }
        }

        public RectTransform viewport
        {
            get { return m_Viewport; }
        }
    }
}

namespace UnityEngine.Events
{
    /// <summary>
    /// Only so that the namespace, which a game script names in a using, exists.
    /// </summary>
    public delegate void UnityAction();
}
