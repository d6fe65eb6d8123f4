// Stand-in for Unity's engine, not Unity itself: Component, Transform (every transform a
// RectTransform), Behaviour and MonoBehaviour with Unity's messages and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        public Transform transform
        {
            get { return m_gameObject.transform; }
        }

        public override string name
        {
            get { return m_gameObject.name; }
            set { m_gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.m_parent)
            {
                T component = t.gameObject.GetComponent<T>();
                if (component != null)
                {
                    return component;
                }
            }
            return default(T);
        }
    }

    public class Transform : Component
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        [SerializeField] Vector3 m_LocalPosition;
        [SerializeField] Vector3 m_LocalScale = Vector3.one;

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public int childCount
        {
            get { return m_children.Count; }
        }

        public Transform GetChild(int index)
        {
            return m_children[index];
        }

        public void SetParent(Transform parent)
        {
            if (m_parent != null)
            {
                m_parent.m_children.Remove(this);
            }
            GameObject.s_roots.Remove(gameObject);
            m_parent = parent;
            if (parent != null)
            {
                parent.m_children.Add(this);
            }
            else if (!gameObject.m_asset)
            {
                GameObject.s_roots.Add(gameObject);
            }
        }
    }

    public class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal,
            Vertical,
        }

        [SerializeField] Vector2 m_AnchoredPosition;
        [SerializeField] Vector2 m_SizeDelta = new Vector2(100, 100);

        public Vector2 anchoredPosition
        {
            get { return m_AnchoredPosition; }
            set { m_AnchoredPosition = value; }
        }

        public Rect rect
        {
            get { return new Rect(0, 0, m_SizeDelta.x, m_SizeDelta.y); }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            if (axis == Axis.Horizontal)
            {
                m_SizeDelta.x = size;
            }
            else
            {
                m_SizeDelta.y = size;
            }
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<string, MethodInfo> s_messages = new Dictionary<string, MethodInfo>();
        internal bool m_awoken;
        internal bool m_started;
        readonly List<KeyValuePair<IEnumerator, int>> m_coroutines = new List<KeyValuePair<IEnumerator, int>>();

        public static void print(object message)
        {
            Debug.Log(message);
        }

        /// <summary>
        /// Runs the enumerator to its first yield, then resumes it once a frame.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (Resume(routine))
            {
                m_coroutines.Add(new KeyValuePair<IEnumerator, int>(routine, Frame.s_frameCount));
            }
        }

        internal void ResumeCoroutines()
        {
            foreach (KeyValuePair<IEnumerator, int> routine in m_coroutines.ToArray())
            {
                if (routine.Value < Frame.s_frameCount && !Resume(routine.Key))
                {
                    m_coroutines.Remove(routine);
                }
            }
        }

        static bool Resume(IEnumerator routine)
        {
            try
            {
                return routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
        }

        internal bool IsRunning
        {
            get { return enabled && !m_destroyed && gameObject.activeInHierarchy; }
        }

        /// <summary>
        /// Calls one of Unity's messages by name, private and inherited ones too; an exception is
        /// logged and the game goes on, as in Unity.
        /// </summary>
        internal void SendMessage(string message)
        {
            string key = GetType().FullName + "." + message;
            MethodInfo method;
            if (!s_messages.TryGetValue(key, out method))
            {
                for (Type type = GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                s_messages[key] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }
}
