// Stand-in for the Unity engine, which can't run here: only the members that src/ and player/ call,
// behaving as Unity does for them. Engine is the stand-in's own part: the player runs frames with it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // every live object, in the order it was made
        public static readonly List<GameObject> Objects = new List<GameObject> ();
        // builds the named scene; set by the player
        public static Action<string> BuildScene;
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation> ();

        public static void Frame ()
        {
            foreach (var load in loads.ToArray ())
            {
                // Each Frame adds a quarter to a load's progress, so the scene is swapped on the
                // fourth frame after LoadSceneAsync. Unity's progress follows the real loading
                // instead.
                load.progress = Math.Min (1, load.progress + 0.25f);
                if (!load.isDone)
                    continue;
                loads.Remove (load);
                foreach (var root in Objects.Where (o => o.transform.parent == null && !o.kept).ToArray ())
                    Object.Destroy (root);
                BuildScene (load.scene);
            }
            Each (b => { if (!b.started) { b.started = true; b.Send ("Start"); } });
            Each (b => { if (b.started) b.Send ("Update"); });
            Each (b => b.StepCoroutines ());
            Each (b => { if (b.started) b.Send ("LateUpdate"); });
        }

        static void Each (Action<MonoBehaviour> step)
        {
            foreach (var b in Objects.SelectMany (o => o.GetComponents<MonoBehaviour> ()).ToArray ())
                if (!b.gameObject.destroyed && b.gameObject.activeInHierarchy)
                    step (b);
        }
    }

    public class Object
    {
        string objectName;
        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static GameObject Instantiate (GameObject original)
        {
            var copy = original.Copy (null);
            if (copy.activeSelf)
                copy.Enable ();
            return copy;
        }

        /// <summary>
        /// Destroys at once and does nothing for a component. Unity removes a component too, and
        /// destroys at the end of the current frame.
        /// </summary>
        public static void Destroy (Object obj)
        {
            var gameObject = obj as GameObject;
            if (gameObject == null || gameObject.destroyed)
                return;
            gameObject.transform.SetParent (null, false);
            gameObject.Remove ();
        }

        public static void DontDestroyOnLoad (Object target)
        {
            ((GameObject)target).kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        readonly List<Component> components = new List<Component> ();
        bool active = true;
        internal bool kept, destroyed;

        /// <summary>
        /// A new object always gets a RectTransform here, where Unity gives a plain Transform.
        /// </summary>
        public GameObject (string name) : this (name, new RectTransform ()) { }

        GameObject (string name, params Component[] with)
        {
            this.name = name;
            foreach (var component in with)
                Attach (component);
            Engine.Objects.Add (this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public static GameObject Find (string name)
        {
            return Engine.Objects.FirstOrDefault (o => o.name == name && o.activeInHierarchy);
        }

        /// <summary>
        /// Deactivating sends no OnDisable here, unlike Unity.
        /// </summary>
        public void SetActive (bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy)
                Enable ();
        }

        public T AddComponent<T> () where T : Component, new()
        {
            var component = Attach (new T ());
            if (component is MonoBehaviour behaviour && activeInHierarchy)
                behaviour.Wake ();
            return component;
        }

        public T GetComponent<T> () { return GetComponents<T> ().FirstOrDefault (); }
        public T[] GetComponents<T> () { return components.OfType<T> ().ToArray (); }
        public T GetComponentInChildren<T> () { return GetComponentsInChildren<T> ().FirstOrDefault (); }

        public T[] GetComponentsInChildren<T> ()
        {
            return Tree ().Where (o => o.activeInHierarchy).SelectMany (o => o.GetComponents<T> ()).ToArray ();
        }

        public T GetComponentInParent<T> ()
        {
            var found = GetComponent<T> ();
            return found != null || transform.parent == null ? found : transform.parent.gameObject.GetComponentInParent<T> ();
        }

        T Attach<T> (T component) where T : Component
        {
            component.gameObject = this;
            components.Add (component);
            return component;
        }

        IEnumerable<GameObject> Tree ()
        {
            return new[] { this }.Concat (transform.children.SelectMany (child => child.gameObject.Tree ()));
        }

        // Awake (once) and OnEnable for this object and its active children, now active in the hierarchy
        internal void Enable ()
        {
            foreach (var behaviour in GetComponents<MonoBehaviour> ())
                behaviour.Wake ();
            foreach (var child in transform.children.ToArray ())
                if (child.gameObject.active)
                    child.gameObject.Enable ();
        }

        internal GameObject Copy (Transform parent)
        {
            var copy = new GameObject (name, components.Select (c => c.Clone ()).ToArray ()) { active = active };
            copy.transform.SetParent (parent, false);
            foreach (var child in transform.children.ToArray ())
                child.gameObject.Copy (copy.transform);
            return copy;
        }

        internal void Remove ()
        {
            destroyed = true;
            Engine.Objects.Remove (this);
            foreach (var behaviour in GetComponents<MonoBehaviour> ())
                if (behaviour.awoken)
                    behaviour.Send ("OnDestroy");
            foreach (var child in transform.children.ToArray ())
                child.gameObject.Remove ();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        internal virtual Component Clone () { return (Component)MemberwiseClone (); }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        List<IEnumerator> coroutines = new List<IEnumerator> ();

        public void StartCoroutine (IEnumerator routine)
        {
            coroutines.Add (routine);
            Step (routine);
        }

        internal void StepCoroutines ()
        {
            // Any yield other than an unfinished AsyncOperation waits just one frame, so a
            // WaitForSeconds would not wait its time as in Unity.
            foreach (var routine in coroutines.ToArray ())
                if (!(routine.Current is AsyncOperation load && !load.isDone))
                    Step (routine);
        }

        void Step (IEnumerator routine)
        {
            try
            {
                if (!routine.MoveNext ())
                    coroutines.Remove (routine);
            }
            catch (Exception e)
            {
                coroutines.Remove (routine);
                Debug.LogException (e);
            }
        }

        internal void Wake ()
        {
            if (!awoken)
            {
                awoken = true;
                Send ("Awake");
            }
            Send ("OnEnable");
        }

        internal void Send (string message)
        {
            var method = GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke (this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException (e.InnerException);
            }
        }

        internal override Component Clone ()
        {
            var copy = (MonoBehaviour)base.Clone ();
            copy.awoken = copy.started = false;
            copy.coroutines = new List<IEnumerator> ();
            return copy;
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform> ();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3 (1, 1, 1);

        public Transform parent { get { return parentTransform; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild (int index) { return children[index]; }

        /// <summary>
        /// worldPositionStays is ignored and the local values are always kept, which Unity does
        /// only when it is false.
        /// </summary>
        public void SetParent (Transform parent, bool worldPositionStays)
        {
            parentTransform?.children.Remove (this);
            parentTransform = parent;
            parent?.children.Add (this);
        }

        internal override Component Clone ()
        {
            var copy = (Transform)base.Clone ();
            copy.parentTransform = null;
            copy.children = new List<Transform> ();
            return copy;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 offsetMax;
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2 (float x, float y) { this.x = x; this.y = y; }

        public static implicit operator Vector3 (Vector2 v) { return new Vector3 (v.x, v.y, 0); }
        public static implicit operator Vector2 (Vector3 v) { return new Vector2 (v.x, v.y); }
        public static Vector2 operator - (Vector2 a, Vector2 b) { return new Vector2 (a.x - b.x, a.y - b.y); }

        public static float Distance (Vector2 a, Vector2 b) { return (float)Math.Sqrt ((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y)); }

        public static Vector2 MoveTowards (Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            float distance = Distance (current, target);
            if (distance <= maxDistanceDelta)
                return target;
            Vector2 step = target - current;
            return new Vector2 (current.x + step.x / distance * maxDistanceDelta, current.y + step.y / distance * maxDistanceDelta);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
    }

    public static class Mathf
    {
        public static float Abs (float f) { return Math.Abs (f); }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 seconds, where Unity reports the real time of the last frame.
        /// </summary>
        public static float deltaTime { get { return 0.02f; } }
    }

    public static class Application
    {
        // PERSISTENT_DATA_PATH, or a folder whose path holds neither "Exam" nor "Practice"
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable ("PERSISTENT_DATA_PATH") ?? Path.Combine (Path.GetTempPath (), "persistent-data");
                Directory.CreateDirectory (path);
                return path;
            }
        }

        /// <summary>
        /// Prints the URL instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL (string url) { Console.WriteLine ("OpenURL: " + url); }
    }

    public static class Debug
    {
        public static void Log (object message) { Console.WriteLine (message); }
        /// <summary>
        /// Prints only the type name and message, without the stack trace Unity logs.
        /// </summary>
        public static void LogException (Exception exception) { Console.WriteLine (exception.GetType ().Name + ": " + exception.Message); }
    }

    public class Sprite : Object { }

    public class AsyncOperation
    {
        internal string scene;
        public float progress { get; internal set; }
        public bool isDone { get { return progress >= 1; } }
    }

    public enum TouchPhase { Began, Moved }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        // set by the player for the frame of a pinch
        public static Touch[] touches = new Touch[0];
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync (string sceneName)
        {
            var load = new AsyncOperation { scene = sceneName };
            Engine.loads.Add (load);
            return load;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text = ""; }
    public class Image : Component { public Sprite sprite; }
    /// <summary>
    /// A plain field, with no clamping to a range and no onValueChanged event, unlike Unity's
    /// Slider.
    /// </summary>
    public class Slider : Component { public float value; }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { public Vector2 position; }
    public interface IPointerDownHandler { void OnPointerDown (PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp (PointerEventData eventData); }
}
