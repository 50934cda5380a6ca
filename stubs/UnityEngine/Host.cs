// Stand-in for the Unity player loop: the host side that a program or a test drives in place of
// the engine. It loads a scene, runs frames (Start, Update, coroutines, LateUpdate, end-of-frame
// coroutines, destroys), copies objects, and feeds input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static bool loading;

        /// <summary>
        /// Every object of the scene, active or not, in the order they were made.
        /// </summary>
        public static IEnumerable<GameObject> Objects { get { return scene.ToList(); } }
        static int frameCount;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float until;
            public int frame;
        }

        /// <summary>
        /// Builds a scene as the inspector would: messages start only once every object is wired.
        /// </summary>
        public static void Load(Action build)
        {
            loading = true;
            try { build(); }
            finally { loading = false; }
            foreach (GameObject go in scene.Where(g => g.transform.parent == null).ToList()) Sync(go);
        }

        /// <summary>
        /// Makes an object built in Load an asset: it gets no messages, only its copies do.
        /// </summary>
        public static GameObject Prefab(GameObject go)
        {
            go.asset = true;
            scene.Remove(go);
            foreach (Transform child in go.transform.children) Prefab(child.gameObject);
            return go;
        }

        public static void Resource(string path, Object asset) { Resources.assets[path] = asset; }

        public static void Touch(float x, float y) { Input.touches.Add(new Touch { position = new Vector2(x, y), phase = TouchPhase.Began }); }
        public static void Key(KeyCode key) { Input.keys.Add(key); }
        public static void Location(float latitude, float longitude) { Input.location.Fix(latitude, longitude); }

        public static void Pause(bool pause)
        {
            foreach (MonoBehaviour b in Behaviours()) if (b.live) Send(b, "OnApplicationPause", pause);
        }

        public static void Frame(float deltaTime = 0.1f)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            frameCount++;
            List<MonoBehaviour> list = Behaviours();
            foreach (MonoBehaviour b in list)
            {
                if (b.live && !b.started && !b.destroyed) { b.started = true; Send(b, "Start"); }
            }
            foreach (MonoBehaviour b in list) if (b.live && b.started && !b.destroyed) Send(b, "Update");
            Resume(r => !(r.body.Current is WaitForEndOfFrame) && r.frame < frameCount && Time.time >= r.until - 1e-4f);
            foreach (MonoBehaviour b in list) if (b.live && b.started && !b.destroyed) Send(b, "LateUpdate");
            Resume(r => r.body.Current is WaitForEndOfFrame);
            Input.touches.Clear();
            Input.keys.Clear();
            // Destruction runs after the end-of-frame coroutines, so they still see objects
            // destroyed during the frame. Unity completes such destruction after the Update loop
            // and before rendering, which is ahead of WaitForEndOfFrame.
            foreach (var d in destroys.ToList())
            {
                if (Time.time >= d.Value - 1e-4f) { destroys.Remove(d); Kill(d.Key); }
            }
        }

        /// <summary>
        /// Forgets every object, asset, coroutine and input, as a fresh start of the player.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in scene)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            scene.Clear();
            destroys.Clear();
            routines.Clear();
            Resources.assets.Clear();
            Input.Reset();
            Shader.keywords.Clear();
            AndroidJavaClass.Calls.Clear();
            Time.time = Time.deltaTime = 0f;
            Screen.orientation = ScreenOrientation.Portrait;
            Application.platform = RuntimePlatform.LinuxPlayer;
        }

        static List<MonoBehaviour> Behaviours()
        {
            return scene.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        /// <summary>
        /// Sends Awake, OnEnable and OnDisable where an object's or a script's state changed.
        /// </summary>
        internal static void Sync(GameObject go)
        {
            if (loading || go == null || go.asset) return;
            bool on = go.activeInHierarchy;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (b.destroyed) continue;
                if (on && !b.awoken) { b.awoken = true; Send(b, "Awake"); }
                bool want = on && b.enabled;
                if (want != b.live) { b.live = want; Send(b, want ? "OnEnable" : "OnDisable"); }
            }
            foreach (Transform child in go.transform.children.ToList()) Sync(child.gameObject);
        }

        /// <summary>
        /// Finds a method by name on the class or its bases, public or private.
        /// </summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "." + name;
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null && t != typeof(Component); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            }
            return methods[key] = found;
        }

        /// <summary>
        /// Calls a message; an exception is logged and the frame goes on.
        /// </summary>
        internal static void Send(Component target, string name, object value = null)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null) return;
            try
            {
                m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
        }

        static void LogException(Exception e)
        {
            Debug.LogError(e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n')[0].Trim());
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            if (Step(r)) routines.Add(r);
            return new Coroutine();
        }

        static bool Step(Routine r)
        {
            try
            {
                if (!r.body.MoveNext()) return false;
            }
            catch (Exception e)
            {
                LogException(e);
                return false;
            }
            // Only WaitForSeconds delays by time. Any other yielded value, a Coroutine included,
            // resumes on a later frame, whereas in Unity yielding a Coroutine waits until that
            // coroutine has finished.
            r.until = Time.time + (r.body.Current is WaitForSeconds w ? w.seconds : 0f);
            r.frame = frameCount;
            return true;
        }

        static void Resume(Func<Routine, bool> due)
        {
            foreach (Routine r in routines.Where(due).ToList())
            {
                // If an owner is deactivated and reactivated before the routine comes due, the
                // routine keeps running. Unity stops all of a script's coroutines as soon as its
                // object is deactivated.
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy || !Step(r)) routines.Remove(r);
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj != null) destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        static void Kill(Object o)
        {
            if (o == null) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) Kill(child.gameObject);
                foreach (Component c in go.components.ToList()) Kill(c);
                go.transform.Attach(null);
                scene.Remove(go);
                go.destroyed = true;
                return;
            }
            Component component = (Component)o;
            if (component is MonoBehaviour b)
            {
                if (b.live) { b.live = false; Send(b, "OnDisable"); }
                if (b.awoken) Send(b, "OnDestroy");
            }
            component.destroyed = true;
            component.gameObject.components.Remove(component);
        }

        /// <summary>
        /// Instantiate: a deep copy with public fields copied and references inside the copied
        /// hierarchy pointing at the copies.
        /// </summary>
        internal static Object Clone(Object original, Transform parent, Pose? pose)
        {
            GameObject source = original as GameObject;
            // Only a GameObject can be copied here. Unity's Instantiate also accepts a component:
            // it copies that component's whole object and returns the matching component of the
            // copy.
            if (source == null) throw new ArgumentException("The Object you want to instantiate is null or not a GameObject.");
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Copy(source, map);
            foreach (var pair in map)
            {
                if (pair.Key is Transform || !(pair.Key is Component from)) continue;
                Component to = (Component)pair.Value;
                if (from is Behaviour fb) ((Behaviour)to).on = fb.on;
                for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    // Only public fields are copied. Private fields marked SerializeField
                    // therefore keep their defaults, and public fields marked NonSerialized are
                    // copied anyway, unlike with Unity's serializer.
                    foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public))
                    {
                        f.SetValue(to, Remap(f.GetValue(from), map));
                    }
                }
            }
            copy.name += "(Clone)";
            copy.transform.Attach(parent);
            if (pose.HasValue)
            {
                copy.transform.position = pose.Value.position;
                copy.transform.rotation = pose.Value.rotation;
            }
            Sync(copy);
            return copy;
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            // Beyond the local transform values, only sizeDelta is copied, whereas Unity copies
            // every RectTransform property.
            if (source.transform is RectTransform rect) ((RectTransform)copy.transform).sizeDelta = rect.sizeDelta;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children)
            {
                Copy(child.gameObject, map).transform.Attach(copy.transform);
            }
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object n) ? n : o;
            if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Any other value is shared with the original, so a copy and its source hold the same
            // list or plain-class instance. Unity serializes such fields and gives the copy its
            // own.
            return value;
        }
    }
}
