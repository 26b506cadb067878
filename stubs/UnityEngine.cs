// Stand-in for the parts of the Unity engine that the game's scripts call. Unity is not rebuilt:
// objects, components and transforms only hold state, and Engine.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        // As in Unity, a destroyed object compares equal to null and reads as false.
        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (!a || !b)
            {
                return !a && !b;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object o)
        {
            return ReferenceEquals(this, o);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        internal virtual void Destroy()
        {
            destroyed = true;
        }

        public static void DestroyImmediate(Object o)
        {
            o.Destroy();
        }

        // There is a single scene here, so nothing is ever unloaded.
        public static void DontDestroyOnLoad(Object o)
        {
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        public string tag;
        public readonly Transform transform;
        public bool activeSelf = true;
        internal readonly List<Component> components = new List<Component>();

        /// <summary>
        /// Unity gives a new GameObject the tag "Untagged". This stub leaves tag null until it is
        /// set.
        /// </summary>
        public GameObject()
        {
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Unity also runs OnEnable or OnDisable here, and gives a first activation its deferred
        /// Awake. This stub only sets the flag, so a component added while inactive never gets
        /// Awake.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (activeInHierarchy)
            {
                Engine.Call(c, "Awake");
            }
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Unity throws for a tag that is not defined in the project. This stub gives null, or the
        /// first active object with any matching string.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }

        // Calls the named method on every component that has one, as Unity's messages do.
        public void SendMessage(string methodName, object value = null)
        {
            // Unity's SendMessage logs an error by default when no component has the method. This
            // stub passes over it silently.
            foreach (Component c in components.ToList())
            {
                Engine.Call(c, methodName, value);
            }
        }

        internal override void Destroy()
        {
            base.Destroy();
            Engine.objects.Remove(this);
            components.ForEach(c => c.Destroy());
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentTransform; }
            // Unity takes the transform out of its old parent's children and treats null as the
            // scene root. This stub adds it to the new parent's list only, and throws on null.
            set
            {
                parentTransform = value;
                value.children.Add(this);
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(new Engine.Routine { owner = this, body = routine });
        }

        public void StartCoroutine(string methodName)
        {
            StartCoroutine((IEnumerator)Engine.Call(this, methodName));
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Routine { owner = this, method = methodName, resumeAt = Time.time + time });
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public static readonly Vector3 zero = new Vector3(0f, 0f, 0f);

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    // Keeps the Euler angles it was made from, each read back in 0..360 as Unity does.
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion { eulerAngles = new Vector3(Wrap(x), Wrap(y), Wrap(z)) };
        }

        static float Wrap(float angle)
        {
            angle %= 360f;
            return angle < 0f ? angle + 360f : angle;
        }
    }

    public static class Time
    {
        // A step that floats add up exactly, so a 60-second ride reads exactly 60.
        public const float deltaTime = 1f / 64f;
        public static float time;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }
    }

    public class Collider : Component
    {
    }

    public class Rigidbody : Component
    {
        public Vector3 angularVelocity;
    }
}
