// Stand-in for the Unity engine (not Unity's code): objects, components, transforms, input, time,
// coroutines and the maths the game's scripts call, done plainly so that they run outside Unity.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string _header)
        {
        }
    }

    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Removes a GameObject with its children at the end of the frame.
        /// </summary>
        public static void Destroy(Object _obj)
        {
            // Unity's Destroy also takes a component and removes just that one; here the cast
            // makes a component throw InvalidCastException.
            Engine.toDestroy.Add((GameObject)_obj);
        }

        /// <summary>
        /// Unity accepts a component here and keeps its GameObject; this stub's cast throws for a
        /// component.
        /// </summary>
        public static void DontDestroyOnLoad(Object _target)
        {
            ((GameObject)_target).keptOnLoad = true;
        }
    }

    public class Sprite : Object
    {
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        internal bool keptOnLoad;

        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string _name)
        {
            name = _name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool _value)
        {
            // Only the flag changes: unlike Unity, no OnEnable or OnDisable reaches the object's
            // scripts.
            activeSelf = _value;
        }

        public bool CompareTag(string _tag)
        {
            return tag == _tag;
        }

        /// <summary>
        /// Awake runs at once; Start waits for the next frame.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            Engine.Send(component, "Awake", null);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public List<T> GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            return found;
        }

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.children.Count; i++)
            {
                found = transform.children[i].gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public T GetComponentInParent<T>()
        {
            T found = GetComponent<T>();
            if (found == null && transform.parent != null)
            {
                found = transform.parent.gameObject.GetComponentInParent<T>();
            }
            return found;
        }

        /// <summary>
        /// Calls the named method on every script of this object, as animation events and button
        /// clicks do.
        /// </summary>
        public void SendMessage(string _methodName)
        {
            if (!Engine.Send(this, _methodName, null))
            {
                // Unity only logs an error when no script has the method; this stub throws
                // MissingMethodException.
                throw new MissingMethodException("SendMessage " + _methodName + " has no receiver on " + name);
            }
        }

        public static GameObject Find(string _name)
        {
            // Matches the whole name only, whereas Unity's Find also reads a name with slashes as
            // a path through the hierarchy.
            return Engine.objects.Find(o => o.activeInHierarchy && o.name == _name);
        }

        public static GameObject FindGameObjectWithTag(string _tag)
        {
            // An undefined tag gives null here, but Unity throws for a tag not defined in the
            // project.
            return Engine.objects.Find(o => o.activeInHierarchy && o.tag == _tag);
        }

        public static GameObject FindWithTag(string _tag)
        {
            return FindGameObjectWithTag(_tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public bool CompareTag(string _tag)
        {
            return gameObject.CompareTag(_tag);
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInParent<T>()
        {
            return gameObject.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>
        /// Runs the routine up to its first yield at once; the frame loop goes on with it.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator _routine)
        {
            Coroutine coroutine = new Coroutine { owner = this, routine = _routine };
            Engine.coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        /// <summary>
        /// Stops this behaviour's own coroutines only.
        /// </summary>
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.coroutines)
            {
                if (c.owner == this)
                {
                    c.done = true;
                }
            }
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
        internal int lastFrame;
        internal bool done;

        internal void Advance()
        {
            lastFrame = Time.frameCount;
            if (!routine.MoveNext())
            {
                done = true;
            }
            else
            {
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                // Only WaitForSeconds delays; any other yielded value, a nested routine included,
                // resumes on a later frame, whereas Unity waits for a nested routine to finish.
                resumeAt = Time.time + (wait == null ? 0 : wait.seconds);
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float _seconds)
        {
            seconds = _seconds;
        }
    }

    /// <summary>
    /// Rotation is kept about the y axis only: a turn of 180 degrees mirrors the x offsets of the
    /// children.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        float yAngle;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        float XMirror
        {
            // Unity keeps a full rotation; here only y counts and its cosine rounds to -1, 0 or 1,
            // so 180 degrees mirrors child x offsets and 90 collapses them onto the parent.
            get { return (float)Math.Round(Math.Cos(WorldYAngle * Math.PI / 180)); }
        }

        float WorldYAngle
        {
            get { return yAngle + (parent == null ? 0 : parent.WorldYAngle); }
        }

        public Vector3 position
        {
            get
            {
                if (parent == null)
                {
                    return localPosition;
                }
                Vector3 origin = parent.position;
                return new Vector3(origin.x + localPosition.x * parent.XMirror, origin.y + localPosition.y, origin.z + localPosition.z);
            }
            set
            {
                if (parent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 origin = parent.position;
                localPosition = new Vector3((value.x - origin.x) * parent.XMirror, value.y - origin.y, value.z - origin.z);
            }
        }

        public void Rotate(float _xAngle, float _yAngle, float _zAngle)
        {
            // The x and z angles are ignored; Unity's Rotate turns about all three axes.
            yAngle = (yAngle + _yAngle) % 360;
        }
    }

    /// <summary>
    /// Kept beside the Transform rather than in its place.
    /// </summary>
    public class RectTransform : Component
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    /// <summary>
    /// Keeps the parameters it is given; no clips play, so animation events come through
    /// SendMessage.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string _name, bool _value)
        {
            parameters[_name] = _value;
        }

        public void SetTrigger(string _name)
        {
            parameters[_name] = true;
        }

        public bool GetBool(string _name)
        {
            return parameters.TryGetValue(_name, out bool value) && value;
        }
    }

    public enum KeyCode
    {
        A, D, E, S, W, Space, LeftShift, LeftControl, UpArrow, DownArrow, LeftArrow, RightArrow, Mouse0
    }

    /// <summary>
    /// The keyboard as the host holds and releases it (see Engine).
    /// </summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode _key)
        {
            return held.Contains(_key);
        }

        public static bool GetKeyDown(KeyCode _key)
        {
            return down.Contains(_key);
        }

        public static float GetAxisRaw(string _axisName)
        {
            if (_axisName == "Horizontal")
            {
                return Axis(KeyCode.D, KeyCode.RightArrow) - Axis(KeyCode.A, KeyCode.LeftArrow);
            }
            if (_axisName == "Vertical")
            {
                return Axis(KeyCode.W, KeyCode.UpArrow) - Axis(KeyCode.S, KeyCode.DownArrow);
            }
            throw new ArgumentException("Input axis " + _axisName + " is not set up");
        }

        static float Axis(KeyCode _key, KeyCode _arrow)
        {
            return GetKey(_key) || GetKey(_arrow) ? 1 : 0;
        }
    }

    public static class Time
    {
        public static float deltaTime
        {
            // A fixed step, where Unity measures each frame.
            get { return Engine.step; }
        }

        public static float time
        {
            get { return Engine.frame * Engine.step; }
        }

        public static int frameCount
        {
            get { return Engine.frame; }
        }
    }

    public static class Debug
    {
        public static void Log(object _message)
        {
            Console.WriteLine(_message);
        }
    }

    /// <summary>
    /// Gizmos show only in the editor, so nothing is drawn.
    /// </summary>
    public static class Gizmos
    {
        public static void DrawLine(Vector3 _from, Vector3 _to)
        {
        }
    }

    public static class Mathf
    {
        public static float Abs(float _f)
        {
            return Math.Abs(_f);
        }

        public static float Sqrt(float _f)
        {
            return (float)Math.Sqrt(_f);
        }

        public static float Lerp(float _a, float _b, float _t)
        {
            return _a + (_b - _a) * Math.Clamp(_t, 0, 1);
        }

        public static float PingPong(float _t, float _length)
        {
            // A negative _t keeps a negative remainder, so t -0.5, length 1 gives -0.5; Unity
            // wraps it and gives 0.5.
            return _length - Math.Abs(_t % (2 * _length) - _length);
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float _x, float _y)
        {
            x = _x;
            y = _y;
        }

        public static Vector2 zero
        {
            get { return new Vector2(0, 0); }
        }

        public static Vector2 right
        {
            get { return new Vector2(1, 0); }
        }

        public static Vector2 down
        {
            get { return new Vector2(0, -1); }
        }

        public float magnitude
        {
            get { return (float)Math.Sqrt(x * x + y * y); }
        }

        public static float Distance(Vector2 _a, Vector2 _b)
        {
            return (_a - _b).magnitude;
        }

        public static Vector2 operator +(Vector2 _a, Vector2 _b)
        {
            return new Vector2(_a.x + _b.x, _a.y + _b.y);
        }

        public static Vector2 operator -(Vector2 _a, Vector2 _b)
        {
            return new Vector2(_a.x - _b.x, _a.y - _b.y);
        }

        public static Vector2 operator *(Vector2 _a, float _d)
        {
            return new Vector2(_a.x * _d, _a.y * _d);
        }

        public static implicit operator Vector2(Vector3 _v)
        {
            return new Vector2(_v.x, _v.y);
        }

        public static implicit operator Vector3(Vector2 _v)
        {
            return new Vector3(_v.x, _v.y, 0);
        }

        public override string ToString()
        {
            return "(" + x.ToString("0.###") + ", " + y.ToString("0.###") + ")";
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float _x, float _y, float _z = 0)
        {
            x = _x;
            y = _y;
            z = _z;
        }

        public override string ToString()
        {
            // Prints x and y only; Unity's text includes z.
            return ((Vector2)this).ToString();
        }
    }
}
