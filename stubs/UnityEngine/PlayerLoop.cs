// Stand-in for the Unity player's host side: the frame loop, the scene table, injected taps and keys, and a
// printout of the screen with what the plug-in stand-ins showed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static bool s_assetMode;
        internal static bool s_building;
        internal static string s_levelToLoad;
        internal static bool s_quitRequested;
        internal static readonly Dictionary<string, GameObject> s_resources = new Dictionary<string, GameObject>();

        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<Object> s_pendingDestroy = new List<Object>();
        static readonly List<Action> s_nextFrame = new List<Action>();
        static readonly Dictionary<Type, object> s_services = new Dictionary<Type, object>();
        static readonly List<string> s_shown = new List<string>();
        static readonly List<KeyValuePair<string, Action<bool>>> s_prompts = new List<KeyValuePair<string, Action<bool>>>();
        static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Builds each scene by name: the objects it holds, with their components and inspector values.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        /// <summary>False once Application.Quit has ended the player.</summary>
        public static bool Running { get; private set; } = true;

        /// <summary>Starts a fresh world: no objects, no scenes, no prefabs; PlayerPrefs are read again from their file.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_objects)
            {
                go.m_destroyed = true;
                go.m_components.ForEach(component => component.m_destroyed = true);
            }
            s_objects.Clear();
            s_pendingDestroy.Clear();
            s_nextFrame.Clear();
            Scenes.Clear();
            s_resources.Clear();
            s_services.Clear();
            s_shown.Clear();
            s_prompts.Clear();
            Input.s_touches.Clear();
            Input.s_keysHeld.Clear();
            Input.s_keysUp.Clear();
            TouchScreenKeyboard.s_open = null;
            Application.loadedLevelName = string.Empty;
            Application.targetFrameRate = 60;
            s_levelToLoad = null;
            s_quitRequested = false;
            s_building = false;
            s_assetMode = false;
            Running = true;
            PlayerPrefs.Reload();
        }

        /// <summary>A prefab: built once, inert until instantiated; with a path, Resources.Load finds it.</summary>
        public static GameObject Asset(Func<GameObject> build, string resourcePath = null)
        {
            bool wasAssetMode = s_assetMode;
            s_assetMode = true;
            try
            {
                GameObject prefab = build();
                if (resourcePath != null)
                {
                    s_resources[resourcePath] = prefab;
                }
                return prefab;
            }
            finally
            {
                s_assetMode = wasAssetMode;
            }
        }

        /// <summary>One object a plug-in keeps for the life of this world.</summary>
        public static T Service<T>() where T : new()
        {
            if (!s_services.TryGetValue(typeof(T), out object service))
            {
                s_services[typeof(T)] = service = new T();
            }
            return (T)service;
        }

        /// <summary>What a plug-in shows the player: listed once, on the next printout.</summary>
        public static void Show(string line) { s_shown.Add(line); }

        /// <summary>A native dialog that stays on screen until the player answers it.</summary>
        public static void Prompt(string text, Action<bool> answer) { s_prompts.Add(new KeyValuePair<string, Action<bool>>(text, answer)); }

        /// <summary>
        /// The scene is built at once inside this call in this stub, unlike Unity, where
        /// SceneManager.LoadScene completes the load in the next frame.
        /// </summary>
        public static void LoadScene(string name) { LoadNow(name); }

        /// <summary>What a plug-in finishes later, as a store's connection does: run at the start of the next frame.</summary>
        public static void NextFrame(Action action) { s_nextFrame.Add(action); }

        public static void Frame()
        {
            if (!Running)
            {
                return;
            }
            List<Action> finishing = s_nextFrame.ToList();
            s_nextFrame.Clear();
            finishing.ForEach(action => action());
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.m_awoken && !b.m_started && IsLive(b)))
            {
                behaviour.m_started = true;
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.m_started))
            {
                if (IsLive(behaviour))
                {
                    Call(behaviour, "Update");
                }
            }
            // Each body steps once per frame, after every Update, by the frame's delta time in
            // this stub, while Unity steps physics at a fixed timestep before Update.
            foreach (GameObject go in ActiveObjects())
            {
                go.rigidbody2D?.Step(Time.deltaTime);
            }
            EndOfFrame();
        }

        /// <summary>Frames for this many seconds at the frame rate.</summary>
        public static void Wait(float seconds)
        {
            int frames = (int)Math.Round(seconds * Application.targetFrameRate);
            for (int i = 0; i < frames && Running; ++i)
            {
                Frame();
            }
        }

        /// <summary>One finger down on this screen point for one frame.</summary>
        public static void Tap(Vector2 screenPosition)
        {
            Input.s_touches.Add(new Touch { phase = TouchPhase.Began, position = screenPosition });
            Frame();
        }

        /// <summary>A tap on the active object with this name.</summary>
        public static void Tap(string name)
        {
            GameObject target = GameObject.Find(name) ?? throw new ArgumentException("No active object named " + name);
            Vector3 viewport = Camera.main.WorldToViewportPoint(target.transform.position);
            Tap(new Vector2(viewport.x * Screen.width, viewport.y * Screen.height));
        }

        /// <summary>The key held down for one frame, then let go for one.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.s_keysHeld.Add(key);
            Frame();
            Input.s_keysHeld.Remove(key);
            Input.s_keysUp.Add(key);
            Frame();
        }

        /// <summary>The app goes to the background and comes back.</summary>
        public static void PauseApplication()
        {
            foreach (bool paused in new[] { true, false })
            {
                foreach (MonoBehaviour behaviour in Behaviours())
                {
                    Call(behaviour, "OnApplicationPause", paused);
                }
            }
            Frame();
        }

        /// <summary>Answers the newest open dialog; false when none is open.</summary>
        public static bool Answer(bool yes)
        {
            if (s_prompts.Count == 0)
            {
                return false;
            }
            Action<bool> answer = s_prompts[s_prompts.Count - 1].Value;
            s_prompts.RemoveAt(s_prompts.Count - 1);
            answer(yes);
            Frame();
            return true;
        }

        /// <summary>Types this text into the open on-screen keyboard and closes it.</summary>
        public static void Type(string text)
        {
            if (TouchScreenKeyboard.s_open != null)
            {
                TouchScreenKeyboard.s_open.text = text;
                TouchScreenKeyboard.s_open = null;
            }
            Frame();
        }

        /// <summary>The scene name, every shown text and sprite, what the plug-ins showed since the last printout, and open dialogs.</summary>
        public static string Printout()
        {
            if (!Running)
            {
                return "[quit]\n";
            }
            List<string> items = new List<string>();
            foreach (GameObject go in ActiveObjects())
            {
                foreach (Behaviour shown in go.m_components.OfType<Behaviour>().Where(b => b.enabled))
                {
                    if (shown is GUIText text && text.text.Length > 0)
                        items.Add(go.name + ": \"" + text.text.Replace("\n", "\\n") + "\"" + Describe(text.color));
                    else if (shown is SpriteRenderer sprite && sprite.sprite != null)
                        items.Add(go.name + ": sprite " + sprite.sprite.name + Describe(sprite.color)
                            + (go.rigidbody2D != null ? " y " + go.transform.position.y.ToString("0.00", CultureInfo.InvariantCulture) : string.Empty));
                    else if (shown is GUITexture texture)
                        items.Add(go.name + ": texture " + texture.pixelInset.width + "x" + texture.pixelInset.height + Describe(texture.color));
                }
            }
            StringBuilder screen = new StringBuilder("[" + Application.loadedLevelName + "]\n");
            foreach (IGrouping<string, string> item in items.GroupBy(item => item))
            {
                screen.Append("  " + item.Key + (item.Count() > 1 ? " x" + item.Count() : string.Empty) + "\n");
            }
            s_shown.ForEach(line => screen.Append("  * " + line + "\n"));
            s_prompts.ForEach(prompt => screen.Append("  ? " + prompt.Key + " (answer yes|no)\n"));
            s_shown.Clear();
            return screen.ToString();
        }

        static string Describe(Color color)
        {
            string text = string.Empty;
            if (color.r != 1.0f || color.g != 1.0f || color.b != 1.0f)
                text += " #" + ((int)(color.r * 255)).ToString("X2") + ((int)(color.g * 255)).ToString("X2") + ((int)(color.b * 255)).ToString("X2");
            if (color.a < 1.0f)
                text += " alpha " + color.a.ToString("0.00");
            return text;
        }

        internal static void Register(GameObject go)
        {
            if (!go.m_isAsset)
            {
                s_objects.Add(go);
            }
        }

        internal static List<GameObject> LiveObjects() { return s_objects.Where(go => !go.m_destroyed).ToList(); }

        internal static IEnumerable<GameObject> ActiveObjects() { return LiveObjects().Where(go => go.activeInHierarchy); }

        static List<MonoBehaviour> Behaviours() { return LiveObjects().SelectMany(go => go.m_components.OfType<MonoBehaviour>()).ToList(); }

        static bool IsLive(MonoBehaviour behaviour)
        {
            return !behaviour.m_destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        /// <summary>Awake for every component not yet awake under this object, once it is live and active.</summary>
        internal static void Awake(GameObject go)
        {
            if (go.m_isAsset || go.m_destroyed || s_building || !go.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in go.m_components.OfType<MonoBehaviour>().Where(b => !b.m_awoken).ToList())
            {
                behaviour.m_awoken = true;
                Call(behaviour, "Awake");
                if (behaviour.enabled)
                {
                    Call(behaviour, "OnEnable");
                }
            }
            go.transform.m_children.ToList().ForEach(child => Awake(child.gameObject));
        }

        /// <summary>OnEnable or OnDisable for every awake component under this object whose activity SetActive changed.</summary>
        internal static void Enable(GameObject go, bool enable)
        {
            foreach (MonoBehaviour behaviour in go.m_components.OfType<MonoBehaviour>().Where(b => b.m_awoken && !b.m_destroyed && b.enabled).ToList())
            {
                Call(behaviour, enable ? "OnEnable" : "OnDisable");
            }
            go.transform.m_children.Where(child => child.gameObject.m_activeSelf).ToList().ForEach(child => Enable(child.gameObject, enable));
        }

        internal static Object Clone(Object original, Vector3? position)
        {
            // Only a GameObject can be cloned in this stub, whereas Unity's Instantiate also takes
            // a component and returns the same component on the cloned object.
            GameObject source = original as GameObject ?? throw new ArgumentException("Instantiate takes a GameObject");
            bool wasAssetMode = s_assetMode, wasBuilding = s_building;
            s_assetMode = false;
            s_building = true;
            GameObject copy = CloneTree(source, null);
            s_assetMode = wasAssetMode;
            s_building = wasBuilding;
            copy.name = source.name + "(Clone)";
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
            }
            Awake(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject source, Transform parent)
        {
            GameObject copy = new GameObject { name = source.name, m_activeSelf = source.m_activeSelf };
            copy.transform.parent = parent;
            copy.transform.position = source.transform.position;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.eulerAngles = source.transform.eulerAngles;
            foreach (Component component in source.m_components.Skip(1))
            {
                Component clone = (Component)Activator.CreateInstance(component.GetType(), true);
                for (Type type = component.GetType(); type != null; type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if ((field.Attributes & FieldAttributes.NotSerialized) == 0)
                        {
                            // Every field not marked NonSerialized is copied here, private ones
                            // included, and references keep pointing at the original's objects;
                            // Unity copies only public or SerializeField fields and points
                            // references within the cloned hierarchy at the clones.
                            field.SetValue(clone, field.GetValue(component));
                        }
                    }
                }
                clone.m_gameObject = copy;
                copy.m_components.Add(clone);
            }
            foreach (Transform child in source.transform.m_children)
            {
                CloneTree(child.gameObject, copy.transform);
            }
            return copy;
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null)
            {
                s_pendingDestroy.Add(obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                go.transform.m_children.ToList().ForEach(child => DestroyNow(child.gameObject));
                go.m_components.Skip(1).ToList().ForEach(DestroyNow);
                go.m_destroyed = go.transform.m_destroyed = true;
                go.transform.parent = null;
                s_objects.Remove(go);
                return;
            }
            if (obj is MonoBehaviour behaviour && behaviour.m_awoken)
            {
                if (IsLive(behaviour))
                {
                    Call(behaviour, "OnDisable");
                }
                Call(behaviour, "OnDestroy");
            }
            obj.m_destroyed = true;
            ((Component)obj).gameObject.m_components.Remove((Component)obj);
        }

        static void LoadNow(string name)
        {
            if (!Scenes.TryGetValue(name, out Action build))
            {
                throw new InvalidOperationException("Level '" + name + "' is not in the scene table");
            }
            LiveObjects().Where(go => go.transform.parent == null && !go.m_keepOnLoad).ToList().ForEach(DestroyNow);
            Application.loadedLevelName = name;
            int first = s_objects.Count;
            s_building = true;
            try
            {
                build();
            }
            finally
            {
                s_building = false;
            }
            s_objects.Skip(first).Where(go => go.transform.parent == null).ToList().ForEach(Awake);
        }

        static void EndOfFrame()
        {
            while (s_pendingDestroy.Count > 0)
            {
                List<Object> pending = s_pendingDestroy.ToList();
                s_pendingDestroy.Clear();
                pending.ForEach(DestroyNow);
            }
            if (s_levelToLoad != null)
            {
                string level = s_levelToLoad;
                s_levelToLoad = null;
                LoadNow(level);
            }
            Input.s_touches.Clear();
            Input.s_keysUp.Clear();
            if (s_quitRequested)
            {
                Behaviours().ForEach(behaviour => Call(behaviour, "OnApplicationQuit"));
                Running = false;
            }
        }

        /// <summary>Calls the message on the most derived type that declares it, private ones included.</summary>
        static void Call(MonoBehaviour behaviour, string message, bool argument = false)
        {
            Type behaviourType = behaviour.GetType();
            if (!s_methods.TryGetValue((behaviourType, message), out MethodInfo method))
            {
                for (Type type = behaviourType; method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
                }
                s_methods[(behaviourType, message)] = method;
            }
            try
            {
                method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new object[] { argument });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}
