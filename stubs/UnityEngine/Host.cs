// Stand-in for the Unity engine (not Unity's code): the player loop that Unity runs, driven by the host
// program (example/ or a test). It keeps the objects, builds the scenes the host registers, runs the
// frames in Unity's order (Start, Update, coroutines, Invoke, then destroys and scene loads at the end
// of the frame) and feeds the touches and keys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// Every frame lasts exactly this long, 1/60 of a second, whatever the real time, so
        /// Time.deltaTime is always FrameTime times timeScale; in Unity it follows the real frame
        /// time.
        /// </summary>
        public const float FrameTime = 1f / 60f;

        /// <summary>Turns a scene path or short name into the code that builds it; null for an unknown scene.</summary>
        public static Func<string, Action> Scenes = name => null;
        /// <summary>Turns a build index into a scene path; null past the last one.</summary>
        public static Func<int, string> BuildOrder = index => null;
        public static bool HasQuit;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> pendingDestroys = new List<Object>();
        static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> routines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
        static readonly List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
        static readonly List<Tuple<float, Action>> delayed = new List<Tuple<float, Action>>();
        static readonly Queue<Action> inputs = new Queue<Action>();
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static string activeScene = "";
        static Action pendingScene;
        static string pendingName;

        public static string ActiveScene { get { return activeScene; } }

        /// <summary>Forgets every object, scene, timer and input, as a new start of the player does.</summary>
        public static void Reset()
        {
            objects.Clear();
            pendingDestroys.Clear();
            routines.Clear();
            invokes.Clear();
            delayed.Clear();
            inputs.Clear();
            loads.Clear();
            pendingScene = null;
            activeScene = "";
            HasQuit = false;
            Time.timeScale = 1;
            FairyGUI.GRoot._inst = null;
            FairyGUI.Timers.Reset();
            AndroidApp.Reset();
        }

        /// <summary>Loads the first scene at once, as the player does when it starts.</summary>
        public static void Start(string scene)
        {
            SceneManagement.SceneManager.LoadScene(scene);
            if (pendingScene != null)
                SwitchScene();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !HasQuit; i++)
                Frame();
        }

        public static void Frame()
        {
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += FrameTime;
            Input.NextFrame();
            // At most one queued input runs per frame, so a Touch and then a Release land on two
            // frames: the first frame sees GetMouseButtonDown and the second sees
            // GetMouseButtonUp.
            if (inputs.Count > 0)
                inputs.Dequeue()();

            List<MonoBehaviour> behaviours = Components().OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in behaviours)
            {
                if (!b.started && Alive(b))
                {
                    b.started = true;
                    Message(b, "Start");
                }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (Alive(b))
                    Message(b, "Update");
            }
            foreach (var routine in routines.ToList())
            {
                if (!routines.Contains(routine))
                    continue;
                object wait = routine.Value.Current;
                // Only an unfinished WWW or AsyncOperation holds a routine back. Any other yielded
                // value, a Coroutine included, resumes it on the next frame, whereas Unity makes a
                // routine that yields another coroutine wait until that one ends.
                if ((wait is WWW www && !www.isDone) || (wait is AsyncOperation op && !op.isDone))
                    continue;
                if (!Alive(routine.Key) || !routine.Value.MoveNext())
                    routines.Remove(routine);
            }
            foreach (var invoke in invokes.ToList())
            {
                if (invoke.Item3 <= Time.time + 0.0001f)
                {
                    invokes.Remove(invoke);
                    if (Alive(invoke.Item1))
                        Message(invoke.Item1, invoke.Item2);
                }
            }
            foreach (var action in delayed.ToList())
            {
                if (action.Item1 <= Time.unscaledTime + 0.0001f)
                {
                    delayed.Remove(action);
                    action.Item2();
                }
            }
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            foreach (AsyncOperation op in loads.ToList())
            {
                // Progress rises by a fixed 0.1 each frame and stops at 0.9 until
                // allowSceneActivation is set, unlike Unity, where it follows the real loading.
                // Once it is done, the scene switches at the end of that same frame.
                op.progress = Math.Min(0.9f, op.progress + 0.1f);
                if (op.allowSceneActivation && op.progress >= 0.9f)
                {
                    loads.Remove(op);
                    pendingName = op.scene;
                    pendingScene = op.build;
                    op.progress = 1;
                    op.isDone = true;
                }
            }
            if (pendingScene != null)
                SwitchScene();
            DestroyPending();
        }

        static void SwitchScene()
        {
            Action build = pendingScene;
            pendingScene = null;
            foreach (GameObject go in objects.ToList())
            {
                if (!go.transform.root.gameObject.kept)
                    pendingDestroys.Add(go);
            }
            DestroyPending();
            activeScene = pendingName.Substring(pendingName.LastIndexOf('/') + 1);
            build();
            DestroyPending();
        }

        static void DestroyPending()
        {
            while (pendingDestroys.Count > 0)
            {
                Object obj = pendingDestroys[0];
                pendingDestroys.RemoveAt(0);
                if (obj.destroyed)
                    continue;
                if (obj is GameObject go)
                {
                    for (int i = 0; i < go.transform.childCount; i++)
                        pendingDestroys.Add(go.transform.GetChild(i).gameObject);
                    foreach (Component c in go.components.ToList())
                        Kill(c);
                    go.destroyed = true;
                    go.transform.SetParent(null);
                    objects.Remove(go);
                }
                else
                {
                    Kill((Component)obj);
                }
            }
        }

        static void Kill(Component c)
        {
            // OnDestroy is called on every destroyed component, even one whose object was never
            // active, unlike Unity, which calls it only on objects that have been active.
            Message(c, "OnDestroy");
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        static bool Alive(MonoBehaviour b)
        {
            return !b.destroyed && b.isActiveAndEnabled;
        }

        internal static IEnumerable<Component> Components()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList();
        }

        internal static GameObject Find(string path)
        {
            string[] parts = path.Split(new[] { '/' }, 2);
            foreach (GameObject go in objects)
            {
                if (go.name != parts[0] || !go.activeInHierarchy)
                    continue;
                if (parts.Length == 1)
                    return go;
                Transform child = go.transform.Find(parts[1]);
                if (child != null && child.gameObject.activeInHierarchy)
                    return child.gameObject;
            }
            return null;
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null && !(obj is Component c && c.gameObject == null))
                pendingDestroys.Add(obj);
        }

        /// <summary>Calls a method of the game's code by name, public or not, as Unity calls its messages.</summary>
        public static object Message(object target, string method, params object[] args)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                if (m != null)
                {
                    try
                    {
                        return m.Invoke(target, args);
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogError(e.InnerException.ToString());
                        return null;
                    }
                }
            }
            return null;
        }

        /// <summary>Unity's SendMessage: the method runs on each component of the named active object.</summary>
        public static void SendMessage(string objectName, string method, object arg)
        {
            GameObject go = Find(objectName);
            if (go == null)
            {
                Debug.LogError("SendMessage: no active object named " + objectName);
                return;
            }
            foreach (Component c in go.components.ToList())
                Message(c, method, arg);
        }

        /// <summary>The physics engine's part: another object's collider enters the target's trigger.</summary>
        public static void Trigger(GameObject target, Collider other)
        {
            foreach (Component c in target.components.ToList())
                Message(c, "OnTriggerEnter", other);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(owner, routine));
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add(Tuple.Create(owner, method, Time.time + delay));
        }

        /// <summary>Runs an action of the host or the Android app after some real seconds.</summary>
        public static void After(float seconds, Action action)
        {
            delayed.Add(Tuple.Create(Time.unscaledTime + seconds, action));
        }

        /// <summary>The code that builds the scene; an unknown scene logs an error and gives null.</summary>
        static Action Builder(string name)
        {
            Action build = Scenes(name);
            if (build == null)
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            return build;
        }

        internal static void LoadScene(string name)
        {
            Action build = Builder(name);
            if (build != null)
            {
                pendingName = name;
                pendingScene = build;
            }
        }

        internal static void LoadScene(int buildIndex)
        {
            string name = BuildOrder(buildIndex);
            if (name == null)
                Debug.LogError("Scene with build index " + buildIndex + " couldn't be loaded because it has not been added to the build settings");
            else
                LoadScene(name);
        }

        internal static AsyncOperation LoadSceneAsync(string name)
        {
            AsyncOperation op = new AsyncOperation { scene = name, build = Builder(name) };
            if (op.build != null)
                loads.Add(op);
            return op;
        }

        /// <summary>Queues a touch, a move, a release or a key; each takes the next frame of its own.</summary>
        public static void Touch(float x, float y)
        {
            inputs.Enqueue(() => { Input.mousePosition = new Vector3(x, y, 0); Input.down = true; });
        }

        public static void Move(float x, float y)
        {
            inputs.Enqueue(() => Input.mousePosition = new Vector3(x, y, 0));
        }

        public static void Release()
        {
            inputs.Enqueue(() => Input.up = true);
        }

        public static void Key(KeyCode key)
        {
            inputs.Enqueue(() => Input.keys.Add(key));
        }
    }
}
