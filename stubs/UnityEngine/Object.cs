// Stand-in for Unity's engine, not Unity itself: UnityEngine.Object with Unity's null rules,
// Instantiate (a clone of the tree with its serialized fields), Destroy and DontDestroyOnLoad.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_destroyed;
        string m_name = string.Empty;

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        static bool IsNull(Object obj)
        {
            return ReferenceEquals(obj, null) || obj.m_destroyed;
        }

        public static implicit operator bool(Object obj)
        {
            return !IsNull(obj);
        }

        public static bool operator ==(Object a, Object b)
        {
            return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object ? this == (Object)other : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        /// <summary>
        /// Clones the object's tree as a scene object named "X(Clone)". Serialized fields are copied,
        /// with references into the cloned tree pointed at the clones; other fields start fresh.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component)
                {
                    CopySerializedFields(pair.Key, pair.Value, map);
                }
            }
            copy.AwakeTree();
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.m_activeSelf, parent, false);
            map[source] = copy;
            foreach (Component component in source.m_components)
            {
                map[component] = component is Transform ? copy.transform : copy.AddComponentNoAwake(component.GetType());
            }
            foreach (Transform child in source.transform.m_children)
            {
                CloneTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        static void CopySerializedFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type type = from.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsInitOnly)
                    {
                        field.SetValue(to, Remap(field.GetValue(from), map));
                    }
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object obj = value as Object;
            Array array = value as Array;
            if (!ReferenceEquals(obj, null))
            {
                return map.ContainsKey(obj) ? map[obj] : obj;
            }
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            return value;
        }

        /// <summary>
        /// Destroys at once: OnDestroy runs, and the object then reads as null.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject gameObject = obj as GameObject;
            if (gameObject != null)
            {
                foreach (Transform child in gameObject.transform.m_children.ToArray())
                {
                    Destroy(child.gameObject);
                }
                foreach (Component component in gameObject.m_components.ToArray())
                {
                    Destroy(component);
                }
                gameObject.transform.SetParent(null);
                GameObject.s_roots.Remove(gameObject);
            }
            else if (obj is Component)
            {
                MonoBehaviour behaviour = obj as MonoBehaviour;
                if (behaviour != null && behaviour.m_awoken)
                {
                    behaviour.SendMessage("OnDestroy");
                }
                ((Component)obj).gameObject.m_components.Remove((Component)obj);
            }
            obj.m_destroyed = true;
        }

        /// <summary>
        /// The game has one scene, so there is nothing to keep across loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}
