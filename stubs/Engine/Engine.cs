// Stand-in for the Unity player loop: the host (example, tests) drives frames; messages,
// coroutines, scene loading and the placeholder prefabs live here. Host-only API; game code never
// calls it.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static int requestsInFlight;

        /// <summary>Host name -> "127.0.0.1:port": WWW sends a fixed host the code names to this machine.</summary>
        public static readonly Dictionary<string, string> hosts = new Dictionary<string, string>();
        /// <summary>Folder holding Resources/ and StreamingAssets/.</summary>
        public static string assetsPath = Path.Combine(AppContext.BaseDirectory, "Assets");
        public static float frameSeconds = 0.1f;

        /// <summary>Destroys every object and forgets queued work, as a fresh player start.</summary>
        public static void reset()
        {
            foreach (GameObject tGo in objects.Where(o => o.transform.parent == null).ToList()) tGo.destroy();
            objects.Clear();
            toStart.Clear();
            coroutines.Clear();
            while (posted.TryDequeue(out _)) { }
            scenes.Clear();
        }

        public static void registerScene(string pName, Action pBuilder) { scenes[pName] = pBuilder; }

        /// <summary>
        /// Builds the new scene at once; Unity's scene load completes on a later frame rather than
        /// during the call.
        /// </summary>
        internal static void loadLevel(string pName)
        {
            foreach (GameObject tGo in objects.Where(o => o.transform.parent == null && !o.dontDestroy).ToList()) tGo.destroy();
            if (scenes.TryGetValue(pName, out Action tBuilder)) tBuilder();
            else Debug.LogError("Level '" + pName + "' is not registered");
        }

        /// <summary>Runs an action on the frame thread at the next frame; any thread may call it.</summary>
        public static void post(Action pAction) { posted.Enqueue(pAction); }

        public static void runFrame()
        {
            Time.frameCount++;
            Time.time += frameSeconds;
            Time.deltaTime = frameSeconds;
            int tCount = posted.Count;
            for (int i = 0; i < tCount && posted.TryDequeue(out Action tAction); i++) guard(tAction);
            foreach (MonoBehaviour tBehaviour in toStart.ToList())
            {
                toStart.Remove(tBehaviour);
                if (tBehaviour.started || tBehaviour.destroyed || !tBehaviour.enabled || !tBehaviour.gameObject.activeInHierarchy) continue;
                tBehaviour.started = true;
                message(tBehaviour, "Start");
            }
            foreach (MonoBehaviour tBehaviour in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
            {
                if (tBehaviour.started && tBehaviour.enabled && !tBehaviour.destroyed) message(tBehaviour, "Update");
            }
            foreach (Coroutine tRoutine in coroutines.ToList())
            {
                if (!tRoutine.done && isReady(tRoutine)) step(tRoutine);
            }
            coroutines.RemoveAll(c => c.done);
        }

        /// <summary>True when no posted work, HTTP request or coroutine is waiting.</summary>
        public static bool isIdle { get { return posted.IsEmpty && requestsInFlight == 0 && coroutines.Count == 0; } }

        /// <summary>Runs frames until the condition holds or the real seconds pass.</summary>
        public static bool runUntil(Func<bool> pCondition, float pSeconds = 10f)
        {
            Stopwatch tClock = Stopwatch.StartNew();
            while (!pCondition())
            {
                if (tClock.Elapsed.TotalSeconds > pSeconds) return false;
                runFrame();
                Thread.Sleep(1);
            }
            return true;
        }

        /// <summary>Runs frames until nothing has been pending for a short real while (replies
        /// over the network included).</summary>
        public static void runUntilIdle(int pMaxFrames = 3000, Action pEachFrame = null)
        {
            Stopwatch tQuiet = Stopwatch.StartNew();
            for (int i = 0; i < pMaxFrames && tQuiet.ElapsedMilliseconds < 250; i++)
            {
                if (!isIdle) tQuiet.Restart();
                runFrame();
                if (pEachFrame != null) pEachFrame();
                Thread.Sleep(1);
            }
        }

        #region Messages

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo findMethod(Type pType, string pName)
        {
            if (methods.TryGetValue((pType, pName), out MethodInfo tFound)) return tFound;
            for (Type t = pType; t != null && t != typeof(MonoBehaviour) && tFound == null; t = t.BaseType)
            {
                tFound = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == pName && m.GetParameters().Length <= 1).OrderBy(m => m.GetParameters().Length == 1 ? 0 : 1).FirstOrDefault();
            }
            return methods[(pType, pName)] = tFound;
        }

        internal static void message(MonoBehaviour pBehaviour, string pName)
        {
            MethodInfo tMethod = findMethod(pBehaviour.GetType(), pName);
            if (tMethod == null || tMethod.GetParameters().Length != 0) return;
            object tResult = invoke(pBehaviour, tMethod, null);
            if (tResult is IEnumerator tRoutine) startCoroutine(pBehaviour, tRoutine, null);
        }

        internal static object invoke(object pTarget, MethodInfo pMethod, object[] pArgs)
        {
            try { return pMethod.Invoke(pTarget, pArgs); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        static void guard(Action pAction)
        {
            try { pAction(); } catch (Exception e) { Debug.LogException(e); }
        }

        internal static void hierarchyChanged(GameObject pObject, bool pWasActive)
        {
            bool tNow = pObject.activeInHierarchy;
            if (tNow != pWasActive) propagate(pObject, tNow);
        }

        static void propagate(GameObject pObject, bool pActive)
        {
            if (!pObject.active) return;
            foreach (MonoBehaviour tBehaviour in pObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (pActive) tBehaviour.activate(); else tBehaviour.deactivate();
            }
            foreach (Transform tChild in pObject.transform.children.ToList()) propagate(tChild.gameObject, pActive);
        }

        #endregion

        #region Coroutines

        internal static Coroutine startCoroutine(MonoBehaviour pOwner, IEnumerator pRoutine, string pMethod)
        {
            if (pOwner.gameObject != null && !pOwner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + pOwner.name + "' is inactive!");
                return null;
            }
            Coroutine tRoutine = new Coroutine { owner = pOwner, method = pMethod };
            tRoutine.stack.Push(pRoutine);
            coroutines.Add(tRoutine);
            step(tRoutine);
            return tRoutine;
        }

        internal static void stopCoroutines(MonoBehaviour pOwner, string pMethod)
        {
            foreach (Coroutine tRoutine in coroutines.Where(c => c.owner == (object)pOwner && (pMethod == null || c.method == pMethod))) tRoutine.done = true;
        }

        static bool isReady(Coroutine pRoutine)
        {
            switch (pRoutine.waitFor)
            {
                case WWW tRequest: return tRequest.isDone;
                case Coroutine tInner: return tInner.done;
                case WaitForSeconds _: return Time.time >= pRoutine.readyTime;
                default: return Time.frameCount >= pRoutine.readyFrame;
            }
        }

        static void step(Coroutine pRoutine)
        {
            while (!pRoutine.done)
            {
                IEnumerator tTop = pRoutine.stack.Peek();
                bool tMoved;
                try { tMoved = tTop.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); pRoutine.done = true; return; }
                if (pRoutine.done) return;
                if (!tMoved)
                {
                    pRoutine.stack.Pop();
                    if (pRoutine.stack.Count == 0) pRoutine.done = true;
                    continue;
                }
                object tCurrent = tTop.Current;
                if (tCurrent is IEnumerator tNested) { pRoutine.stack.Push(tNested); continue; }
                pRoutine.waitFor = tCurrent;
                pRoutine.readyFrame = Time.frameCount + 1;
                if (tCurrent is WaitForSeconds tWait) pRoutine.readyTime = Time.time + tWait.seconds;
                return;
            }
        }

        #endregion

        #region Placeholder prefabs

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        static Type findType(string pName)
        {
            if (types.TryGetValue(pName, out Type tFound)) return tFound;
            return types[pName] = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } })
                .FirstOrDefault(t => t.Name == pName && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract);
        }

        /// <summary>A blank prefab: an object named by the path's last segment, carrying the
        /// component of that name where there is one, its fields filled with blank children.</summary>
        internal static GameObject placeholder(string pPath)
        {
            string tName = pPath.Substring(pPath.LastIndexOf('/') + 1);
            GameObject tPrefab = new GameObject(tName, true);
            tPrefab.builder = () =>
            {
                GameObject tGo = new GameObject(tName) { active = false, origin = tPrefab.builder };
                Type tType = findType(tName);
                if (tType != null) fill(tGo.AddComponent(tType));
                tGo.SetActive(true);
                return tGo;
            };
            return tPrefab;
        }

        /// <summary>Fills a component's unset public GameObject, Transform and component fields
        /// with blank children carrying that widget, and so on for theirs; arrays stay empty.</summary>
        public static void fill(Component pComponent) { fill(pComponent, 0); }

        static void fill(Component pComponent, int pDepth)
        {
            foreach (FieldInfo tField in pComponent.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type tType = tField.FieldType;
                object tValue = tField.GetValue(pComponent);
                if (tType.IsArray && tValue == null && (typeof(Object).IsAssignableFrom(tType.GetElementType())))
                {
                    tField.SetValue(pComponent, Array.CreateInstance(tType.GetElementType(), 0));
                    continue;
                }
                if (tValue != null || pDepth > 3) continue;
                if (tType != typeof(GameObject) && !(typeof(Component).IsAssignableFrom(tType) && !tType.IsAbstract)) continue;
                GameObject tChild = new GameObject(tField.Name);
                tChild.transform.parent = pComponent.transform;
                if (tField.Name.IndexOf("button", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    foreach (Type tButton in new[] { findType("UIButtonMessage"), findType("UIImageButton") })
                    {
                        if (tButton != null && tChild.GetComponent(tButton) == null) tChild.AddComponent(tButton);
                    }
                }
                if (tType == typeof(GameObject)) { tField.SetValue(pComponent, tChild); continue; }
                if (tType == typeof(Transform)) { tField.SetValue(pComponent, tChild.transform); continue; }
                Component tWidget = tChild.GetComponent(tType) ?? tChild.AddComponent(tType);
                tField.SetValue(pComponent, tWidget);
                fill(tWidget, pDepth + 1);
            }
        }

        #endregion
    }
}
