// Stand-in only (no Unity counterpart): the engine's host side - the scene, the frame loop, and the calls the example and tests make in place of the engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        class InvokeTimer
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeTimer> invokes = new List<InvokeTimer>();
        static readonly Dictionary<Object, float> pendingDestroys = new Dictionary<Object, float>(ReferenceEqualityComparer.Instance);
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();

        // Raised by Clear, so the other stand-ins reset too.
        public static event Action Cleared;

        // One frame: Start, FixedUpdate, trigger messages, Update, coroutines, Invoke timers, LateUpdate, OnGUI, end-of-frame coroutines, destroys.
        public static void Frame(float deltaTime = 0.02f)
        {
            Time.Advance(deltaTime);
            RunStarts();
            // FixedUpdate runs exactly once per frame here, whatever deltaTime is. In Unity it
            // runs on a fixed timestep, so a frame can run it zero, one or several times.
            Broadcast("FixedUpdate");
            CheckTriggers();
            RunStarts();
            Broadcast("Update");
            RunCoroutines(false);
            RunInvokes();
            Broadcast("LateUpdate");
            GUI.BeginFrame();
            // OnGUI gets one call per frame here. Unity calls it once per GUI event, so it usually
            // runs several times a frame, with layout and repaint passes.
            Broadcast("OnGUI");
            RunCoroutines(true);
            RunDestroys();
        }

        public static void Frames(int count, float deltaTime = 0.02f)
        {
            for (int i = 0; i < count; i++)
                Frame(deltaTime);
        }

        // Empties the scene at once (no messages), resets time and resources, then raises Cleared.
        public static void Clear()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                    c.destroyed = true;
            }
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroys.Clear();
            touching.Clear();
            resources.Clear();
            Time.Reset();
            GUI.Reset();
            Application.Reset();
            if (Cleared != null)
                Cleared();
        }

        // Makes go a prefab asset: out of the scene, but instantiable and listed by Resources.FindObjectsOfTypeAll.
        // Mark it before adding scripts, so that no Awake runs on the asset.
        public static void MarkPrefab(GameObject go)
        {
            go.transform.Detach();
            go.isPrefab = true;
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
            {
                foreach (MonoBehaviour mb in t.gameObject.GetComponents<MonoBehaviour>())
                {
                    mb.enableSent = false;
                    StopCoroutines(mb);
                    CancelInvokes(mb);
                }
            }
        }

        public static void RegisterResource(string path, Object asset)
        {
            resources[path] = asset;
        }

        // Scene bookkeeping

        internal static void AddObject(GameObject go)
        {
            objects.Add(go);
        }

        internal static Object LoadResource(string path)
        {
            Object asset;
            if (resources.TryGetValue(path, out asset) && asset)
                return asset;
            return null;
        }

        internal static IEnumerable<Object> AllObjects()
        {
            List<Object> all = new List<Object>();
            foreach (GameObject go in objects)
            {
                if (go.destroyed)
                    continue;
                all.Add(go);
                all.AddRange(go.components);
            }
            foreach (Object asset in resources.Values)
                if (asset && !all.Contains(asset))
                    all.Add(asset);
            return all;
        }

        internal static List<GameObject> SceneObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in objects)
                if (go.inScene)
                    list.Add(go);
            return list;
        }

        // Objects of that type on active objects of the scene.
        internal static IEnumerable<Object> FindInScene(Type type, bool firstOnly)
        {
            foreach (GameObject go in SceneObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                    if (firstOnly)
                        yield break;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (c.destroyed || !type.IsInstanceOfType(c))
                        continue;
                    yield return c;
                    if (firstOnly)
                        yield break;
                }
            }
        }

        // Lifecycle

        internal static void RefreshHierarchy(GameObject go)
        {
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
                foreach (MonoBehaviour mb in t.gameObject.GetComponents<MonoBehaviour>())
                    RefreshBehaviour(mb);
        }

        // Sends Awake (first activation), OnEnable or OnDisable as the behaviour's state now calls for.
        internal static void RefreshBehaviour(MonoBehaviour mb)
        {
            GameObject go = mb.gameObject;
            if (mb.destroyed || go == null || go.destroyed)
                return;
            bool active = go.activeInHierarchy;
            if (active && !mb.awoken)
            {
                mb.awoken = true;
                Messages.Loop(mb, "Awake");
                if (mb.destroyed)
                    return;
                active = go.activeInHierarchy;
            }
            bool want = active && mb.awoken && mb.enabled;
            if (want && !mb.enableSent)
            {
                mb.enableSent = true;
                Messages.Loop(mb, "OnEnable");
            }
            else if (!want && mb.enableSent)
            {
                mb.enableSent = false;
                Messages.Loop(mb, "OnDisable");
            }
            if (!go.activeInHierarchy)
                StopCoroutines(mb);
        }

        internal static void RefreshBehaviour(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb != null)
                RefreshBehaviour(mb);
        }

        static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.inScene || !go.activeInHierarchy)
                    continue;
                foreach (Component c in go.components)
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.destroyed)
                        list.Add(mb);
                }
            }
            return list;
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                List<MonoBehaviour> pending = LiveBehaviours().FindAll(mb => mb.awoken && !mb.started && mb.enabled);
                if (pending.Count == 0)
                    return;
                foreach (MonoBehaviour mb in pending)
                {
                    if (mb.started || !mb.isActiveAndEnabled || mb.destroyed)
                        continue;
                    mb.started = true;
                    Messages.Loop(mb, "Start");
                }
            }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in LiveBehaviours())
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled)
                    Messages.Loop(mb, message);
        }

        // Physics triggers

        static void CheckTriggers()
        {
            List<Collider> colliders = Physics.ActiveColliders();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    // Here, a trigger flag on either collider is enough for a pair to count. In
                    // Unity, trigger messages also need a Rigidbody on at least one of the two
                    // objects.
                    if (!a.isTrigger && !b.isTrigger)
                        continue;
                    if (a.gameObject == b.gameObject)
                        continue;
                    Rigidbody ra = a.attachedRigidbody;
                    if (ra != null && ra == b.attachedRigidbody)
                        continue;
                    if (!a.Overlaps(b))
                        continue;
                    (Collider, Collider) key = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
                    now.Add(key);
                }
            }
            // Only enter and exit messages are sent here. Unity also sends OnTriggerStay on every
            // physics step while a pair keeps overlapping.
            foreach ((Collider, Collider) pair in now)
            {
                if (touching.Contains(pair))
                    continue;
                SendTrigger("OnTriggerEnter", pair.Item1, pair.Item2);
                SendTrigger("OnTriggerEnter", pair.Item2, pair.Item1);
            }
            foreach ((Collider, Collider) pair in touching)
            {
                if (now.Contains(pair))
                    continue;
                // As in the engine, no exit message when a collider was disabled, deactivated or destroyed.
                if (!colliders.Contains(pair.Item1) || !colliders.Contains(pair.Item2))
                    continue;
                SendTrigger("OnTriggerExit", pair.Item1, pair.Item2);
                SendTrigger("OnTriggerExit", pair.Item2, pair.Item1);
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        static void SendTrigger(string message, Collider self, Collider other)
        {
            if (!self || !self.gameObject.activeInHierarchy)
                return;
            SendCollisionMessage(self.gameObject, message, other);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject)
                SendCollisionMessage(body.gameObject, message, other);
        }

        static void SendCollisionMessage(GameObject go, string message, Collider other)
        {
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                if (!mb.destroyed && mb.awoken)
                    Messages.Call(mb, message, other, true);
        }

        // Coroutines

        internal static void AddCoroutine(Coroutine c)
        {
            coroutines.Add(c);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == (object)owner)
                    c.Stop();
        }

        // Resumes every coroutine whose wait is over; one that waited on a coroutine finished in this pass resumes in the same pass.
        static void RunCoroutines(bool endOfFrame)
        {
            HashSet<Coroutine> stepped = new HashSet<Coroutine>();
            bool any = true;
            while (any)
            {
                any = false;
                foreach (Coroutine c in coroutines.ToArray())
                {
                    if (c.done || stepped.Contains(c))
                        continue;
                    if (!c.owner || !c.owner.gameObject.activeInHierarchy)
                    {
                        c.Stop();
                        continue;
                    }
                    if (c.Ready(endOfFrame))
                    {
                        stepped.Add(c);
                        c.Step();
                        any = true;
                    }
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        // Invoke timers

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add(new InvokeTimer { owner = owner, method = method, due = Time.time + delay });
        }

        internal static void CancelInvokes(MonoBehaviour owner)
        {
            invokes.RemoveAll(t => t.owner == (object)owner);
        }

        static void RunInvokes()
        {
            foreach (InvokeTimer timer in invokes.ToArray())
            {
                if (!invokes.Contains(timer))
                    continue;
                if (!timer.owner)
                {
                    invokes.Remove(timer);
                    continue;
                }
                if (Time.time < timer.due)
                    continue;
                invokes.Remove(timer);
                if (!timer.owner.gameObject.activeInHierarchy)
                    continue;
                if (Messages.Resolve(timer.owner.GetType(), timer.method, null, false) == null)
                    Debug.LogError("Trying to Invoke method: " + timer.owner.GetType().Name + "." + timer.method + " couldn't be called.");
                else
                    Messages.Call(timer.owner, timer.method, null, false);
            }
        }

        // Destroying

        internal static void ScheduleDestroy(Object obj, float due)
        {
            float old;
            if (pendingDestroys.TryGetValue(obj, out old) && old <= due)
                return;
            pendingDestroys[obj] = due;
        }

        static void RunDestroys()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                List<Object> due = new List<Object>();
                foreach (KeyValuePair<Object, float> entry in pendingDestroys)
                    if (entry.Value <= Time.time)
                        due.Add(entry.Key);
                if (due.Count == 0)
                    return;
                foreach (Object obj in due)
                {
                    pendingDestroys.Remove(obj);
                    DestroyNow(obj);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                Transform[] hierarchy = go.GetComponentsInChildren<Transform>(true);
                foreach (Transform t in hierarchy)
                    foreach (MonoBehaviour mb in t.gameObject.GetComponents<MonoBehaviour>())
                        EndBehaviour(mb);
                go.transform.Detach();
                foreach (Transform t in hierarchy)
                {
                    t.gameObject.destroyed = true;
                    foreach (Component c in t.gameObject.components)
                        c.destroyed = true;
                    objects.Remove(t.gameObject);
                }
                return;
            }
            Component component = obj as Component;
            if (component != null)
            {
                if (component is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of '" + component.name + "'.");
                    return;
                }
                MonoBehaviour mb = component as MonoBehaviour;
                if (mb != null)
                    EndBehaviour(mb);
                component.destroyed = true;
                if (component.gameObject != null)
                    component.gameObject.components.Remove(component);
                return;
            }
            obj.destroyed = true;
        }

        static void EndBehaviour(MonoBehaviour mb)
        {
            if (mb.destroyed)
                return;
            if (mb.enableSent)
            {
                mb.enableSent = false;
                Messages.Loop(mb, "OnDisable");
            }
            if (mb.awoken)
                Messages.Loop(mb, "OnDestroy");
            StopCoroutines(mb);
            CancelInvokes(mb);
        }
    }
}
