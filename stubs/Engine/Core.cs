// Stand-in for the Unity engine's object model (UnityEngine): GameObject tree, components,
// MonoBehaviour messages, coroutines and the frame loop that the host drives. Not Unity: only the
// members the game calls, behaving as Unity does where the game relies on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        static bool isNull(Object pObject) { return ReferenceEquals(pObject, null) || pObject.destroyed; }
        public static bool operator ==(Object pA, Object pB) { return isNull(pA) ? isNull(pB) : !isNull(pB) && ReferenceEquals(pA, pB); }
        public static bool operator !=(Object pA, Object pB) { return !(pA == pB); }
        public static implicit operator bool(Object pObject) { return !isNull(pObject); }
        /// <summary>
        /// Compares references only; in Unity, Equals also treats a destroyed object as equal to
        /// null.
        /// </summary>
        public override bool Equals(object pOther) { return ReferenceEquals(this, pOther); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Destroys at once, children first. Unity defers Destroy until after the current frame's
        /// Update loop and logs an error for a Transform, which this stub silently ignores.
        /// </summary>
        public static void Destroy(Object pObject)
        {
            if (isNull(pObject)) return;
            if (pObject is GameObject tGo) tGo.destroy();
            else if (pObject is Component tComponent && !(pObject is Transform)) tComponent.gameObject.removeComponent(tComponent);
        }

        public static void DontDestroyOnLoad(Object pObject)
        {
            GameObject tGo = pObject as GameObject ?? (pObject as Component)?.gameObject;
            if (tGo != null) tGo.dontDestroy = true;
        }

        /// <summary>Prefabs are built anew by the builder that made them (Resources.Load).</summary>
        public static Object Instantiate(Object pOriginal)
        {
            GameObject tPrefab = pOriginal as GameObject;
            Func<GameObject> tBuilder = tPrefab == null ? null : tPrefab.builder ?? tPrefab.origin;
            if (tBuilder == null) throw new NotSupportedException("Instantiate takes a prefab from Resources.Load or an object built from one");
            return tBuilder();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool dontDestroy;
        internal Func<GameObject> builder;
        internal Func<GameObject> origin;
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string pName) : this(pName, false) { }
        internal GameObject(string pName, bool pPrefab)
        {
            name = pName;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (!pPrefab) Engine.objects.Add(this);
        }

        internal bool isPrefab { get { return builder != null; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && !isPrefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool pValue)
        {
            if (active == pValue) return;
            bool tWas = activeInHierarchy;
            active = pValue;
            Engine.hierarchyChanged(this, tWas);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type pType)
        {
            Component tComponent = (Component)Activator.CreateInstance(pType, true);
            tComponent.gameObject = this;
            components.Add(tComponent);
            if (activeInHierarchy && tComponent is MonoBehaviour tBehaviour) tBehaviour.activate();
            return tComponent;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public Component GetComponent(Type pType) { return components.FirstOrDefault(c => pType.IsInstanceOfType(c)); }
        /// <summary>
        /// Searches inactive children too; Unity's GetComponentInChildren by default skips
        /// components on inactive objects.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T tFound = GetComponent<T>();
            if (tFound != null) return tFound;
            foreach (Transform tChild in transform.children)
            {
                tFound = tChild.gameObject.GetComponentInChildren<T>();
                if (tFound != null) return tFound;
            }
            return default(T);
        }

        public static GameObject Find(string pName)
        {
            return Engine.objects.FirstOrDefault(o => o.name == pName && o.activeInHierarchy);
        }

        /// <summary>Calls every method of that name on this object's behaviours, private ones too,
        /// with the value where the method takes one.</summary>
        public void SendMessage(string pMethod, object pValue = null)
        {
            bool tReceived = false;
            foreach (MonoBehaviour tBehaviour in components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo tMethod = Engine.findMethod(tBehaviour.GetType(), pMethod);
                if (tMethod == null) continue;
                tReceived = true;
                Engine.invoke(tBehaviour, tMethod, tMethod.GetParameters().Length == 0 ? null : new[] { pValue });
            }
            // Unity's default RequireReceiver logs an error here; this stub only logs a warning.
            if (!tReceived) Debug.LogWarning("SendMessage " + pMethod + " has no receiver on " + name);
        }

        internal void removeComponent(Component pComponent)
        {
            if (pComponent is MonoBehaviour tBehaviour) tBehaviour.destroy(activeInHierarchy);
            pComponent.destroyed = true;
            components.Remove(pComponent);
        }

        internal void destroy()
        {
            foreach (Transform tChild in transform.children.ToList()) tChild.gameObject.destroy();
            bool tWas = activeInHierarchy;
            foreach (MonoBehaviour tBehaviour in components.OfType<MonoBehaviour>().ToList()) tBehaviour.destroy(tWas);
            foreach (Component tComponent in components) tComponent.destroyed = true;
            destroyed = true;
            transform.parent?.children.Remove(transform);
            Engine.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type pType) { return gameObject.GetComponent(pType); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public void SendMessage(string pMethod, object pValue = null) { gameObject.SendMessage(pMethod, pValue); }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform mParent;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int pIndex) { return children[pIndex]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public Transform parent
        {
            get { return mParent; }
            // Leaves localPosition unchanged; Unity's parent setter keeps the world position, so
            // the local values change.
            set
            {
                bool tWas = gameObject.activeInHierarchy;
                mParent?.children.Remove(this);
                mParent = value;
                mParent?.children.Add(this);
                Engine.hierarchyChanged(gameObject, tWas);
            }
        }

        /// <summary>
        /// Matches direct children by name only; Unity's Transform.Find also takes a path separated
        /// by slashes.
        /// </summary>
        public Transform Find(string pName) { return children.FirstOrDefault(c => c.name == pName); }
    }

    public class Behaviour : Component
    {
        bool mEnabled = true;
        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value) return;
                mEnabled = value;
                MonoBehaviour tBehaviour = this as MonoBehaviour;
                if (tBehaviour == null || gameObject == null || !gameObject.activeInHierarchy) return;
                if (value) tBehaviour.activate(); else Engine.message(tBehaviour, "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        internal void activate()
        {
            if (!awoken) { awoken = true; Engine.message(this, "Awake"); }
            if (!enabled || destroyed) return;
            Engine.message(this, "OnEnable");
            if (!started) Engine.toStart.Add(this);
        }

        internal void deactivate()
        {
            Engine.stopCoroutines(this, null);
            if (awoken && enabled) Engine.message(this, "OnDisable");
        }

        /// <summary>Disabled if its object was active, marked destroyed, then OnDestroy once awoken.</summary>
        internal void destroy(bool pWasActive)
        {
            if (pWasActive) deactivate();
            destroyed = true;
            if (awoken) Engine.message(this, "OnDestroy");
        }

        public Coroutine StartCoroutine(IEnumerator pRoutine) { return Engine.startCoroutine(this, pRoutine, null); }
        public Coroutine StartCoroutine(string pMethod)
        {
            return Engine.startCoroutine(this, (IEnumerator)Engine.findMethod(GetType(), pMethod).Invoke(this, null), pMethod);
        }
        public void StopCoroutine(string pMethod) { Engine.stopCoroutines(this, pMethod); }
        public static void print(object pMessage) { Debug.Log(pMessage); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal string method;
        internal bool done;
        internal object waitFor;
        internal int readyFrame;
        internal float readyTime;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float pSeconds) { seconds = pSeconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string pText) { text = pText; }
    }
}
