// Stand-in of Unity (UnityEngine): objects, game objects, components and their lifecycle, as the
// game's scripts rely on them. Only what src/ and the start call; not Unity's own code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        /// <summary>
        /// A destroyed object compares equal to null, as in Unity.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull == bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return obj != null;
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
        /// Destroys a component at once: OnDisable if it was running, OnDestroy, and it leaves the
        /// frame loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // This stub destroys at once and takes only components, so a GameObject throws
            // InvalidCastException at this cast. Unity delays destruction to the end of the frame
            // and accepts game objects.
            Component c = (Component)obj;
            if (c.destroyed)
            {
                return;
            }
            if (c.awake && c.gameObject.activeInHierarchy)
            {
                Engine.Send(c, "OnDisable");
            }
            if (c.awake)
            {
                Engine.Send(c, "OnDestroy");
            }
            Engine.StopCoroutines(c);
            c.destroyed = true;
            c.gameObject.components.Remove(c);
            Engine.components.Remove(c);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            Engine.objects.Add(this);
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            Engine.components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            // The transform is never added to components, so GetComponent<Transform>() gives null
            // here, unlike Unity, which returns it.
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Activating wakes the objects below that become active (Awake the first time, then
        /// OnEnable); deactivating calls their OnDisable and stops their coroutines.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            if (value)
            {
                active = true;
            }
            List<GameObject> changed = Engine.objects.Where(o => o.IsUnder(this) && o.activeInHierarchy).ToList();
            active = value;
            foreach (GameObject o in changed)
            {
                foreach (Component c in o.components.ToArray())
                {
                    if (value)
                    {
                        Engine.Wake(c);
                    }
                    else if (c.awake)
                    {
                        Engine.Send(c, "OnDisable");
                        Engine.StopCoroutines(c);
                    }
                }
            }
        }

        private bool IsUnder(GameObject root)
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (t.gameObject == root)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public class Component : Object
    {
        internal bool awake;
        internal bool started;

        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Transform parent;
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// Runs the routine to its first yield at once; it goes on in later frames until it ends or
        /// its object is deactivated or destroyed.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine);
            Engine.coroutines.Add(coroutine);
            coroutine.Resume();
            return coroutine;
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        private int resumeFrame;
        private double resumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Due
        {
            get { return Engine.frame >= resumeFrame && Engine.now >= resumeTime - 1e-6; }
        }

        internal void Resume()
        {
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Engine.Report(e);
                more = false;
            }
            if (!more)
            {
                Engine.coroutines.Remove(this);
                return;
            }
            resumeFrame = Engine.frame + 1;
            resumeTime = routine.Current is WaitForSeconds wait ? Engine.now + wait.seconds : 0;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
