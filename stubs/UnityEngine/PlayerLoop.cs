// Stand-in for the Unity engine: the player loop that drives the scripts' messages, for the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        internal static double time, fixedTime;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Set by Application.Quit: the host stops.</summary>
        public static bool quitRequested;

        /// <summary>A new launch: the old scene is unloaded, time starts again and prefs are read from dataPath.</summary>
        public static void Reset(string dataPath)
        {
            foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList())
            {
                bool was = go.activeInHierarchy;
                go.active = false;
                HierarchyChanged(go, was);
            }
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            behaviours.Clear();
            invokes.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            Physics2D.contacts.Clear();
            Resources.assets.Clear();
            Application.logCallbacks.Clear();
            time = fixedTime = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            AudioListener.volume = 1;
            quitRequested = false;
            Directory.CreateDirectory(dataPath);
            Application.persistentDataPath = Path.GetFullPath(dataPath);
            PlayerPrefs.Reload();
        }

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.deltaTime = FrameTime * Time.timeScale;
            time += Time.deltaTime;
            foreach (MonoBehaviour b in Snapshot())
                if (b.live && !b.started)
                {
                    b.started = true;
                    // The return value is dropped, so an IEnumerator Start never runs past its
                    // creation; Unity starts such a Start as a coroutine.
                    Send(b, "Start");
                }
            while (fixedTime + Time.fixedDeltaTime <= time + 1e-9)
            {
                fixedTime += Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
            }
            // No LateUpdate message is broadcast, while Unity calls LateUpdate on every live
            // script after Update each frame.
            Broadcast("Update");
            foreach (InvokeEntry e in invokes.Where(e => e.time <= time + 1e-9 && e.frame < Time.frameCount).OrderBy(e => e.time).ToList())
            {
                if (!invokes.Contains(e))
                    continue;
                if (e.repeat > 0)
                    e.time += e.repeat;
                else
                    invokes.Remove(e);
                Send(e.owner, e.method);
            }
            RunCoroutines(false);
            Broadcast("OnGUI");
            RunCoroutines(true);
            foreach (var d in destroyQueue.Where(d => d.time <= time + 1e-9).ToList())
            {
                destroyQueue.Remove(d);
                DestroyNow(d.obj);
            }
            Input.touches = new Touch[0];
            Input.keysDown.Clear();
        }

        static List<MonoBehaviour> Snapshot() => behaviours.ToList();

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in Snapshot())
                if (b.live && b.started)
                    Send(b, message);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToList())
                if (!c.done && c.endOfFrame == endOfFrame && c.wakeFrame <= Time.frameCount && c.wakeTime <= time + 1e-9)
                    Step(c);
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Step(Coroutine c)
        {
            c.endOfFrame = false;
            while (c.stack.Count > 0 && !c.done)
            {
                IEnumerator top = c.stack.Peek();
                try
                {
                    if (!top.MoveNext())
                    {
                        c.stack.Pop();
                        continue;
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    break;
                }
                c.wakeFrame = Time.frameCount + 1;
                c.wakeTime = time;
                switch (top.Current)
                {
                    // A yielded Coroutine, or any value not matched below, only waits one frame
                    // here; Unity waits until a yielded Coroutine has finished.
                    case IEnumerator nested:
                        c.stack.Push(nested);
                        continue;
                    case WaitForSeconds w:
                        c.wakeTime = time + w.seconds;
                        break;
                    case WaitForEndOfFrame _:
                        c.endOfFrame = true;
                        c.wakeFrame = Time.frameCount;
                        break;
                }
                return;
            }
            c.done = true;
        }

        internal static IEnumerable<T> Find<T>() =>
            objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToList();

        /// <summary>Awake (once) and OnEnable for the scripts below root, or for one new component.</summary>
        internal static void Activate(GameObject root, Component only = null)
        {
            foreach (MonoBehaviour b in only != null ? new[] { only }.OfType<MonoBehaviour>().ToList() : Tree(root).ToList())
            {
                if (b.destroyed || !b.gameObject.activeInHierarchy)
                    continue;
                if (!b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                Refresh(b);
            }
        }

        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            if (go.activeInHierarchy && !wasActive)
                Activate(go);
            else if (!go.activeInHierarchy && wasActive)
                foreach (MonoBehaviour b in Tree(go).ToList())
                    Refresh(b);
        }

        /// <summary>OnEnable or OnDisable where the script's active-and-enabled state has changed.</summary>
        internal static void Refresh(MonoBehaviour b)
        {
            bool now = b.awoken && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
            if (now == b.live)
                return;
            b.live = now;
            // This also stops coroutines when only the script is disabled; Unity stops them when
            // the GameObject is deactivated or the script is destroyed, not when enabled is set to
            // false.
            if (!now)
                b.StopAllCoroutines();
            Send(b, now ? "OnEnable" : "OnDisable");
        }

        static IEnumerable<MonoBehaviour> Tree(GameObject go) =>
            go.components.OfType<MonoBehaviour>().Concat(go.transform.children.ToList().SelectMany(t => Tree(t.gameObject)));

        /// <summary>
        /// No OnDestroy message is sent to destroyed scripts, unlike Unity, which calls it on
        /// scripts that were awoken.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj == null)
                return;
            if (obj is GameObject go)
            {
                bool was = go.activeInHierarchy;
                go.active = false;
                HierarchyChanged(go, was);
                foreach (Transform child in go.transform.children.ToList())
                    DestroyNow(child.gameObject);
                go.transform.parentTransform?.children.Remove(go.transform);
                go.components.ToList().ForEach(DestroyNow);
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                c.go.components.Remove(c);
                if (c is MonoBehaviour b)
                {
                    b.enabled = false;
                    behaviours.Remove(b);
                    invokes.RemoveAll(e => e.owner == b);
                }
            }
            obj.destroyed = true;
        }

        /// <summary>Calls a message on a script; false when it has none.</summary>
        internal static bool Send(MonoBehaviour b, string message, object arg = null)
        {
            Call(b, message, arg, out bool found);
            return found;
        }

        /// <summary>
        /// Calls the most derived declaration of the named method, private ones included, with arg when it
        /// takes one; an exception is logged, as Unity logs it, and the loop goes on.
        /// </summary>
        internal static object Call(object target, string name, object arg, out bool found)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length <= 1);
                methods[(type, name)] = m;
            }
            found = m != null;
            try
            {
                return m?.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }
    }
}
