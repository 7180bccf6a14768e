/*
 * Gives each derived component type one persistent instance. Create builds a new GameObject,
 * Instance falls back to searching the scene, and Awake keeps the first instance across scene
 * loads while destroying later duplicates. Initialize runs once per surviving instance during
 * Awake, so with Create it fires inside AddComponent.
 */
using UnityEngine;

namespace PelbeLor.Library.Unity
{
    public abstract class TMonoSingleton<T> : MonoBehaviour where T : TMonoSingleton<T>
    {
        static protected T m_instance = null;
        public static T Create()
        {
            if (null != m_instance)
            {
                return m_instance;
            }

            m_instance = new GameObject().AddComponent<T>();
            m_instance.gameObject.name = m_instance.GetType().Name;

            return m_instance;
        }

        public static T Instance
        {
            get
            {
                if (m_instance == null)
                {
                    // Returns null if no such object exists; it does not create one.
                    m_instance = FindObjectOfType(typeof(T)) as T;
                }

                return m_instance;
            }
        }

        void Awake()
        {
            if (m_instance == null)
            {
                m_instance = this as T;
            }
            else if (m_instance != this as T)
            {
                Destroy(gameObject);
                return;
            }

            DontDestroyOnLoad(this);
            Initialize();
        }

        public virtual void Initialize()
        {
        }
    }
}
