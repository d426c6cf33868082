// Stand-in for the Unity engine, written for this game only: the objects, components, maths,
// input, time and player loop that the game's scripts and the example call, as one static world
// in memory. Player is the host's side: it builds the scenes that the host registers and runs the
// frames. No rendering; a host draws the screen from the objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aGone = (object)a == null || a.destroyed;
            bool bGone = (object)b == null || b.destroyed;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// A destroyed component is only marked here and stays in its object's component list, so
        /// GetComponent can still return it, unlike Unity, which removes it; no OnDestroy is ever
        /// called on a behaviour in this stub.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            Player.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        public static void DestroyObject(Object obj, float t = 0f)
        {
            Destroy(obj, t);
        }

        /// <summary>
        /// Copies the whole hierarchy with its components' fields, points references inside it at
        /// the copies, gives each renderer its own material and wakes the copy.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields((Component)pair.Key, (Component)pair.Value, map);
                }
            }
            copy.transform.localPosition = position;
            copy.transform.localRotation = rotation;
            copy.scene = Player.loaded.Count > 0 ? Player.loaded[0] : -1;
            if (copy.scene >= 0)
            {
                Player.roots.Add(copy);
            }
            Player.Wake(copy);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, false);
            copy.tag = source.tag;
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
                }
            }
            foreach (Transform child in source.transform.children)
            {
                Transform childCopy = Clone(child.gameObject, map).transform;
                childCopy.parentT = copy.transform;
                copy.transform.children.Add(childCopy);
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType)
            {
                if (type == typeof(MonoBehaviour))
                {
                    continue;
                }
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(from);
                    Object mapped;
                    if (value is Object && map.TryGetValue((Object)value, out mapped))
                    {
                        value = mapped;
                    }
                    else if (value is Material && from is Renderer)
                    {
                        value = new Material((Material)value);
                    }
                    else if (value is Array)
                    {
                        var array = (Array)((Array)value).Clone();
                        for (int i = 0; i < array.Length; i++)
                        {
                            object item = array.GetValue(i);
                            if (item is Object && map.TryGetValue((Object)item, out mapped))
                            {
                                array.SetValue(mapped, i);
                            }
                        }
                        value = array;
                    }
                    f.SetValue(to, value);
                }
            }
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true;
        internal int scene = -1;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; private set; }

        /// <summary>
        /// Made while the host builds a scene, it is a root of that scene; made outside, it is a
        /// prefab that no frame runs.
        /// </summary>
        public GameObject(string name) : this(name, Player.building >= 0)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = Attach(new Transform());
            if (inScene)
            {
                scene = Player.building;
                Player.roots.Add(this);
            }
        }

        internal T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            component.name = name;
            components.Add(component);
            return component;
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy)
            {
                Player.Wake(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            // No Awake is called here, unlike Unity, which wakes a behaviour added to an active
            // object at once; since Send starts only awoken behaviours, one added this way gets no
            // Start or Update until its object is woken, as by going from inactive to active.
            return Attach((T)Activator.CreateInstance(typeof(T), true));
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject root in Player.roots)
            {
                GameObject found = Search(root.transform, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        static GameObject Search(Transform t, string name)
        {
            if (!t.gameObject.active)
            {
                return null;
            }
            if (t.gameObject.name == name)
            {
                return t.gameObject;
            }
            GameObject found = null;
            for (int i = 0; found == null && i < t.childCount; i++)
            {
                found = Search(t.GetChild(i), name);
            }
            return found;
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                MethodInfo m = Player.Method(c.GetType(), methodName);
                if (c is MonoBehaviour && m != null)
                {
                    received = true;
                    if (m.GetParameters().Length > 1)
                    {
                        Debug.LogError("Failed to call function " + methodName + " of class " + c.GetType().Name);
                        continue;
                    }
                    Player.Call(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parentT)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            return InChildren<T>(transform);
        }

        static T InChildren<T>(Transform t)
        {
            if (!t.gameObject.activeInHierarchy)
            {
                return default(T);
            }
            T c = t.gameObject.GetComponent<T>();
            for (int i = 0; c == null && i < t.childCount; i++)
            {
                c = InChildren<T>(t.GetChild(i));
            }
            return c;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting it calls no OnEnable or OnDisable here, unlike Unity; the frame loop never sends
        /// either message.
        /// </summary>
        public bool enabled = true;

        public bool isActiveAndEnabled
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var r = new Player.Routine { owner = this, routine = routine };
            Player.routines.Add(r);
            Player.Step(r);
            return new Coroutine();
        }
    }

    public class Coroutine
    {
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Position and rotation, local and world; scale is kept but takes no part in the world pose.
    /// </summary>
    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value, true); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.rotation * localPosition + parentT.position; }
            set { localPosition = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * (value - parentT.position); }
        }

        public Quaternion rotation
        {
            get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            if (parentT != null)
            {
                parentT.children.Remove(this);
            }
            else
            {
                Player.roots.Remove(gameObject);
            }
            parentT = p;
            // A null parent throws here, unlike Unity, where SetParent(null) moves the object to
            // the root of its scene.
            p.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
        }

        public void Rotate(Vector3 eulers)
        {
            localRotation = (localRotation * Quaternion.Euler(eulers)).normalized;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
    }

    public class MeshCollider : Collider
    {
    }

    public struct ContactPoint
    {
        public Collider otherCollider { get; internal set; }
    }

    public class Collision
    {
        public GameObject gameObject { get; private set; }
        public Transform transform { get; private set; }
        public ContactPoint[] contacts { get; private set; }

        /// <summary>
        /// A contact with the collider hit, made by the host's physics.
        /// </summary>
        public Collision(Collider hit)
        {
            gameObject = hit.gameObject;
            transform = hit.transform;
            contacts = new[] { new ContactPoint { otherCollider = hit } };
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }
    }

    public class Renderer : Component
    {
        Material current = new Material();
        bool own;

        /// <summary>
        /// Reading it gives this renderer its own copy of a material it shares.
        /// </summary>
        public Material material
        {
            get
            {
                if (!own)
                {
                    current = new Material(current);
                    own = true;
                }
                return current;
            }
            set
            {
                current = value;
                own = false;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class Animator : Behaviour
    {
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float end;

        public bool isPlaying
        {
            // It follows scaled Time.time, so with Time.timeScale at 0 a sound never ends, unlike
            // Unity, whose audio plays on regardless of the time scale.
            get { return Time.time < end; }
        }

        public void Play()
        {
            Debug.Log("Sound: " + clip.name);
            end = Time.time + clip.length;
        }
    }

    public class Sprite : Object
    {
    }

    public class HideInInspector : Attribute
    {
    }

    public static class Resources
    {
        /// <summary>
        /// Nothing to free: unused objects go with the garbage collector.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static int targetFrameRate;

        public static bool isEditor
        {
            // A fixed value here; Unity gives true when running in the editor.
            get { return false; }
        }

        public static NetworkReachability internetReachability
        {
            // A fixed value here; Unity reports the device's actual connection, including
            // NotReachable when offline.
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        public static void Quit()
        {
            // Only sets a flag for the host to read; frames go on as long as the host calls Frame,
            // unlike Unity, where the application ends.
            Player.quit = true;
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
        public static float timeScale = 1;
    }

    public enum KeyCode
    {
        A,
        D,
        Escape
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    /// <summary>
    /// The host sets the keys held and the touches; a key is down in the first frame it is held.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static readonly List<Touch> touches = new List<Touch>();

        public static void Press(KeyCode key)
        {
            if (held.Add(key))
            {
                down.Add(key);
            }
        }

        public static void Release(KeyCode key)
        {
            held.Remove(key);
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static int touchCount
        {
            get { return touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        internal static void Clear()
        {
            held.Clear();
            down.Clear();
            touches.Clear();
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        /// <summary>
        /// From min to max, max excluded.
        /// </summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : generator.Next(min, max);
        }

        /// <summary>
        /// From min to max, both included.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (float)(generator.Next() / (double)(int.MaxValue - 1)) * (max - min);
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values are kept in memory only, only as ints, and Player.Reset clears them, unlike
        /// Unity, which also keeps floats and strings and saves them to disk.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            int value;
            return ints.TryGetValue(key, out value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }

        public static void DeleteAll()
        {
            ints.Clear();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 here; Unity reports the real screen or window size.
        /// </summary>
        public static int width
        {
            get { return 1080; }
        }

        public static int height
        {
            get { return 1920; }
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public enum TextAnchor
    {
        UpperLeft
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>
        /// The last label drawn, kept for the host's screen.
        /// </summary>
        public static string label;

        public static void Label(Rect position, string text, GUIStyle style)
        {
            label = text;
        }
    }

    public static class Social
    {
        public static ISocialPlatform Active { get; set; }

        public static ILocalUser localUser
        {
            get { return Active != null ? Active.localUser : NoPlatform.user; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (Active != null)
            {
                Active.ReportScore(score, board, callback);
            }
            else
            {
                callback(false);
            }
        }

        public static void ShowLeaderboardUI()
        {
            if (Active != null)
            {
                Active.ShowLeaderboardUI();
            }
        }

        /// <summary>
        /// With no platform active, sign-in is refused.
        /// </summary>
        class NoPlatform : ILocalUser
        {
            public static readonly NoPlatform user = new NoPlatform();

            public bool authenticated
            {
                get { return false; }
            }

            public void Authenticate(Action<bool> callback)
            {
                callback(false);
            }
        }
    }

    /// <summary>
    /// The host's side: scenes built by the functions it registers, and the frame. A frame is
    /// 1/60 s of game time: fixed steps of 0.02 s (FixedUpdate, physics, the host's contact
    /// check), then Update, coroutines, LateUpdate and OnGUI, then the end of the frame (due
    /// destroys, scene unloads and loads).
    /// </summary>
    public static class Player
    {
        const float frameTime = 1f / 60, fixedStep = 0.02f;
        public static Action contactCheck;
        public static bool quit;
        internal static int building = -1;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<int> loaded = new List<int>();
        internal static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        internal static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Action> later = new List<Action>();
        static readonly List<Action> sceneChanges = new List<Action>();
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static double fixedTime;
        static bool inFrame;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public float resume;
        }

        /// <summary>
        /// A new world: no scenes, time at zero, nothing saved, no keys, no signed-in player.
        /// </summary>
        public static void Reset()
        {
            roots.Clear();
            loaded.Clear();
            destroys.Clear();
            routines.Clear();
            later.Clear();
            sceneChanges.Clear();
            builders.Clear();
            fixedTime = 0;
            Time.time = 0;
            Time.timeScale = 1;
            quit = false;
            contactCheck = null;
            GUI.label = null;
            Input.Clear();
            PlayerPrefs.DeleteAll();
            Social.Active = null;
            GooglePlayGames.PlayGamesPlatform.instance = null;
            GoogleMobileAds.Api.RewardBasedVideoAd.instance = null;
        }

        public static void RegisterScene(int buildIndex, Action build)
        {
            builders[buildIndex] = build;
        }

        public static void Frame()
        {
            inFrame = true;
            Time.time += frameTime * Time.timeScale;
            var due = new List<Action>(later);
            later.Clear();
            foreach (Action a in due)
            {
                try
                {
                    a();
                }
                catch (Exception e)
                {
                    LogException(e);
                }
            }
            for (fixedTime += frameTime * Time.timeScale; fixedTime >= fixedStep - 1e-6; fixedTime -= fixedStep)
            {
                // Scaled by Time.timeScale here, so at a scale of 0.5 fixed steps come half as
                // often and each moves bodies by 0.01 s, unlike Unity, where FixedUpdate always
                // sees fixedDeltaTime as its deltaTime.
                Time.deltaTime = fixedStep * Time.timeScale;
                Send("FixedUpdate");
                foreach (Component c in All())
                {
                    var body = c as Rigidbody;
                    if (body != null && !body.isKinematic)
                    {
                        if (body.useGravity)
                        {
                            body.velocity.y -= 9.81f * Time.deltaTime;
                        }
                        body.transform.position += body.velocity * Time.deltaTime;
                    }
                }
                if (contactCheck != null)
                {
                    contactCheck();
                }
            }
            Time.deltaTime = frameTime * Time.timeScale;
            Send("Update");
            foreach (Routine r in routines.ToArray())
            {
                // Routines of an inactive object only pause here and go on once it is active
                // again, unlike Unity, which stops every coroutine of an object when it is
                // deactivated.
                if (!r.owner.destroyed && r.owner.gameObject.activeInHierarchy && Time.time >= r.resume)
                {
                    Step(r);
                }
            }
            Send("LateUpdate");
            Send("OnGUI");
            EndOfFrame();
            Input.down.Clear();
            inFrame = false;
        }

        /// <summary>
        /// Runs an event of a service, such as an ad's load, at the start of the next frame.
        /// </summary>
        internal static void Later(Action action)
        {
            later.Add(action);
        }

        internal static void LoadScene(int index, bool single)
        {
            sceneChanges.Add(() =>
            {
                if (single)
                {
                    foreach (int s in loaded.ToArray())
                    {
                        Unload(s);
                    }
                }
                loaded.Add(index);
                building = index;
                builders[index]();
                building = -1;
                foreach (GameObject g in roots.ToArray())
                {
                    if (g.scene == index)
                    {
                        Wake(g);
                    }
                }
            });
            if (!inFrame)
            {
                EndOfFrame();
            }
        }

        internal static void UnloadScene(int index)
        {
            sceneChanges.Add(() => Unload(index));
        }

        static void Unload(int index)
        {
            loaded.Remove(index);
            foreach (GameObject g in roots.ToArray())
            {
                if (g.scene == index)
                {
                    Kill(g.transform);
                }
            }
        }

        static void EndOfFrame()
        {
            foreach (KeyValuePair<Object, float> d in destroys.ToArray())
            {
                if (d.Value <= Time.time)
                {
                    destroys.Remove(d);
                    var g = d.Key as GameObject;
                    if (g != null && !g.destroyed)
                    {
                        Kill(g.transform);
                    }
                    d.Key.destroyed = true;
                }
            }
            while (sceneChanges.Count > 0)
            {
                Action change = sceneChanges[0];
                sceneChanges.RemoveAt(0);
                change();
            }
        }

        static void Kill(Transform t)
        {
            if (t.parentT != null)
            {
                t.parentT.children.Remove(t);
            }
            roots.Remove(t.gameObject);
            MarkDestroyed(t);
        }

        static void MarkDestroyed(Transform t)
        {
            t.gameObject.destroyed = true;
            foreach (Component c in t.gameObject.components)
            {
                c.destroyed = true;
            }
            foreach (Transform child in t.children)
            {
                MarkDestroyed(child);
            }
        }

        /// <summary>
        /// The components of every active object of the loaded scenes, in hierarchy order.
        /// </summary>
        internal static List<Component> All()
        {
            var list = new List<Component>();
            foreach (GameObject g in roots.ToArray())
            {
                Collect(g.transform, list);
            }
            return list;
        }

        static void Collect(Transform t, List<Component> list)
        {
            if (t.gameObject.active)
            {
                list.AddRange(t.gameObject.components);
                foreach (Transform child in t.children)
                {
                    Collect(child, list);
                }
            }
        }

        /// <summary>
        /// Awake, once, for each behaviour of an object of a loaded scene that has become active,
        /// enabled or not.
        /// </summary>
        internal static void Wake(GameObject g)
        {
            Transform root = g.transform;
            while (root.parentT != null)
            {
                root = root.parentT;
            }
            if (building >= 0 || !roots.Contains(root.gameObject))
            {
                return;
            }
            var list = new List<Component>();
            Collect(g.transform, list);
            foreach (Component c in list)
            {
                var b = c as MonoBehaviour;
                if (b != null && !b.awoken && b.gameObject.activeInHierarchy)
                {
                    b.awoken = true;
                    Call(b, Method(b.GetType(), "Awake"), null);
                }
            }
        }

        static void Send(string message)
        {
            List<Component> list = All();
            foreach (Component c in list)
            {
                var b = c as MonoBehaviour;
                if (b != null && !b.started && b.awoken && b.isActiveAndEnabled && !b.destroyed)
                {
                    b.started = true;
                    Call(b, Method(b.GetType(), "Start"), null);
                }
            }
            foreach (Component c in list)
            {
                var b = c as MonoBehaviour;
                if (b != null && b.started && b.isActiveAndEnabled && !b.destroyed)
                {
                    Call(b, Method(b.GetType(), message), null);
                }
            }
        }

        internal static void Step(Routine r)
        {
            try
            {
                if (!r.routine.MoveNext())
                {
                    routines.Remove(r);
                    return;
                }
            }
            catch (Exception e)
            {
                routines.Remove(r);
                LogException(e);
                return;
            }
            var wait = r.routine.Current as WaitForSeconds;
            // A yield of null waits 0.001 s of scaled time, so while Time.timeScale is 0 such a
            // routine never resumes, unlike Unity, which resumes it on the next frame; any other
            // yielded value, such as a nested IEnumerator, is treated the same way rather than run
            // as Unity runs it.
            r.resume = Time.time + (wait != null ? wait.seconds : 0.001f);
        }

        internal static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                m = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[key] = m;
            }
            return m;
        }

        /// <summary>
        /// Calls a script's method; an exception is logged and the frame goes on, as in Unity.
        /// </summary>
        internal static void Call(object target, MethodInfo method, object[] args)
        {
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
        }

        static void LogException(Exception e)
        {
            Debug.LogError(e.GetType().Name + ": " + e.Message + " (at " + (e.TargetSite == null ? "?" : e.TargetSite.DeclaringType.Name + "." + e.TargetSite.Name) + ")");
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
    }
}
