// Stand-in for Unity's engine, not Unity itself: GameObject, its components and the scene's
// root objects. A prefab loaded from Resources is an asset: it is not in the scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> s_roots = new List<GameObject>();
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf;
        internal readonly bool m_asset;
        readonly Transform m_transform;

        public GameObject(string name) : this(name, true, null, false)
        {
        }

        internal GameObject(string name, bool active, Transform parent, bool asset)
        {
            this.name = name;
            m_activeSelf = active;
            m_asset = asset;
            m_transform = new RectTransform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            m_transform.SetParent(parent);
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        internal bool activeInHierarchy
        {
            get { return m_activeSelf && (m_transform.m_parent == null || m_transform.m_parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            m_activeSelf = value;
            AwakeTree();
        }

        /// <summary>
        /// Awake runs once, when a component is first active in the hierarchy.
        /// </summary>
        internal void AwakeTree()
        {
            if (m_asset || !activeInHierarchy)
            {
                return;
            }
            foreach (Component component in m_components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null && !behaviour.m_awoken)
                {
                    behaviour.m_awoken = true;
                    behaviour.SendMessage("Awake");
                }
            }
            foreach (Transform child in m_transform.m_children.ToArray())
            {
                child.gameObject.AwakeTree();
            }
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)AddComponentNoAwake(typeof(T));
            AwakeTree();
            return component;
        }

        internal Component AddComponentNoAwake(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.m_gameObject = this;
            m_components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return m_components.Find(type.IsInstanceOfType);
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            foreach (Component component in m_components)
            {
                if (component is T)
                {
                    result.Add((T)(object)component);
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Finds an active scene object by name.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject root in s_roots)
            {
                GameObject found = Find(root, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        static GameObject Find(GameObject gameObject, string name)
        {
            if (!gameObject.m_activeSelf)
            {
                return null;
            }
            if (gameObject.name == name)
            {
                return gameObject;
            }
            foreach (Transform child in gameObject.m_transform.m_children)
            {
                GameObject found = Find(child.gameObject, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
