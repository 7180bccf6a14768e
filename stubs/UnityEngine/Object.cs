// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool m_destroyed;
        private string m_name = string.Empty;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        /// <summary>A destroyed object compares equal to null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.m_destroyed;
            bool bNull = b is null || b.m_destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other is null && m_destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static Object Instantiate(Object original)
        {
            return PlayerLoop.Clone(original, null);
        }

        /// <summary>
        /// The rotation argument is ignored in this stub, unlike Unity, where the clone takes that
        /// rotation.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return PlayerLoop.Clone(original, position);
        }

        /// <summary>The object goes at the end of the frame.</summary>
        public static void Destroy(Object obj) { PlayerLoop.Destroy(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject gameObject = target is Component component ? component.gameObject : target as GameObject;
            gameObject.Root.m_keepOnLoad = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            return PlayerLoop.ActiveObjects()
                .SelectMany(go => go.m_components).FirstOrDefault(type.IsInstanceOfType);
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> m_components = new List<Component>();
        [NonSerialized] internal readonly bool m_isAsset;
        [NonSerialized] internal bool m_keepOnLoad;
        [NonSerialized] internal bool m_activeSelf = true;

        public GameObject()
        {
            name = "New Game Object";
            m_isAsset = PlayerLoop.s_assetMode;
            PlayerLoop.Register(this);
            m_components.Add(new Transform { m_gameObject = this });
        }

        public Transform transform { get { return (Transform)m_components[0]; } }
        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }

        internal GameObject Root { get { return transform.parent == null ? this : transform.parent.gameObject.Root; } }

        internal bool activeInHierarchy
        {
            get { return m_activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            component.m_gameObject = this;
            m_components.Add(component);
            PlayerLoop.Awake(this);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            return m_components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            m_activeSelf = value;
            if (wasActive != activeInHierarchy)
            {
                PlayerLoop.Enable(this, value);
            }
            PlayerLoop.Awake(this);
        }

        /// <summary>The active object with this name, or null.</summary>
        public static GameObject Find(string name)
        {
            // Only an exact name matches in this stub, whereas Unity's GameObject.Find also
            // follows a path of names split by slashes.
            return PlayerLoop.ActiveObjects().FirstOrDefault(go => go.name == name);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.transform; } }
        public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }
        public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
        public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }

        public T GetComponent<T>() where T : class { return m_gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_awoken;
        [NonSerialized] internal bool m_started;
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform m_parent;
        [NonSerialized] internal readonly List<Transform> m_children = new List<Transform>();

        public Vector3 position { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1.0f, 1.0f, 1.0f);
        public Vector3 eulerAngles { get; set; }

        /// <summary>Positions are kept in world space; a parent only groups its children.</summary>
        public Transform parent
        {
            get { return m_parent; }
            set
            {
                m_parent?.m_children.Remove(this);
                m_parent = value;
                m_parent?.m_children.Add(this);
            }
        }

        public void Rotate(Vector3 eulers)
        {
            // Only z wraps at 360 in this stub, and a negative sum stays negative, unlike Unity,
            // whose eulerAngles read back from 0 to 360.
            eulerAngles = new Vector3(eulerAngles.x + eulers.x, eulerAngles.y + eulers.y, (eulerAngles.z + eulers.z) % 360.0f);
        }

        /// <summary>The direct child with this name, inactive ones included, or null.</summary>
        public Transform Find(string name)
        {
            // A name with slashes finds nothing in this stub, unlike Unity, where Transform.Find
            // follows a path down through the children.
            return m_children.FirstOrDefault(child => !child.m_destroyed && child.name == name);
        }

        public Transform FindChild(string name) { return Find(name); }
    }
}
