// Stand-in for Unity's UnityEngine.GameObject (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformComponent;
        internal bool isPrefab;
        bool active = true;
        string objectTag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transformComponent = new Transform();
            transformComponent.owner = this;
            components.Add(transformComponent);
            EngineHost.AddObject(this);
        }

        // For the cloner: a bare object, not yet in the scene.
        internal GameObject(string name, Transform transform)
        {
            this.name = name;
            transformComponent = transform;
            transform.owner = this;
            components.Add(transform);
        }

        public Transform transform
        {
            get { return transformComponent; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when the tag is not defined in
        /// its tag list.
        /// </summary>
        public string tag
        {
            get { return objectTag; }
            set { objectTag = value; }
        }

        /// <summary>
        /// This is a plain string comparison, so a tag that is not defined just gives false, where
        /// Unity reports it as an error.
        /// </summary>
        public bool CompareTag(string tag)
        {
            return objectTag == tag;
        }

        public bool activeSelf
        {
            get { return active; }
        }

        // Active in the scene: the object and all its parents active, and not a prefab asset.
        public bool activeInHierarchy
        {
            get { return !transformComponent.root.gameObject.isPrefab && activeChain; }
        }

        internal bool activeChain
        {
            get
            {
                for (Transform t = transformComponent; t != null; t = t.parent)
                    if (!t.gameObject.active)
                        return false;
                return true;
            }
        }

        internal bool inScene
        {
            get { return !destroyed && !transformComponent.root.gameObject.isPrefab; }
        }

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            active = value;
            EngineHost.RefreshHierarchy(this);
        }

        internal void SetActiveRaw(bool value)
        {
            active = value;
        }

        // Old shortcuts of Unity 4.
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }

        // Components

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType.IsInstanceOfType(transformComponent))
                    return transformComponent;
                Transform replacement = (Transform)Activator.CreateInstance(componentType, true);
                replacement.owner = this;
                transformComponent.MoveTo(replacement);
                components[components.IndexOf(transformComponent)] = replacement;
                transformComponent = replacement;
                return replacement;
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.owner = this;
            components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !destroyed)
                EngineHost.RefreshBehaviour(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T && !c.destroyed)
                    return (T)(object)c;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed)
                    return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
                if (c is T && !c.destroyed)
                    list.Add((T)(object)c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            foreach (Component c in Collect(typeof(T), includeInactive, false))
                return (T)(object)c;
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            foreach (Component c in Collect(typeof(T), includeInactive, false))
                list.Add((T)(object)c);
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = transformComponent; t != null; t = t.parent)
            {
                if (!t.gameObject.activeChain)
                    continue;
                Component c = t.gameObject.GetComponent(type);
                if (c != null)
                    return c;
            }
            return null;
        }

        // This object's components (selfOnly) or those of the whole hierarchy, depth first, self included.
        List<Component> Collect(Type type, bool includeInactive, bool selfOnly)
        {
            List<Component> list = new List<Component>();
            Collect(type, includeInactive, selfOnly, list);
            return list;
        }

        void Collect(Type type, bool includeInactive, bool selfOnly, List<Component> list)
        {
            if (!selfOnly && !includeInactive && !activeChain)
                return;
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed)
                    list.Add(c);
            if (selfOnly)
                return;
            foreach (Transform child in transformComponent.children.ToArray())
                child.gameObject.Collect(type, includeInactive, false, list);
        }

        // Messages

        public void SendMessage(string methodName)
        {
            Send(methodName, null, false, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            Send(methodName, value, true, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            Send(methodName, null, false, options);
        }

        void Send(string methodName, object value, bool hasArg, SendMessageOptions options)
        {
            if (!activeInHierarchy)
                return;
            bool received = false;
            foreach (Component c in Collect(typeof(MonoBehaviour), false, true))
            {
                MonoBehaviour mb = (MonoBehaviour)c;
                if (mb.destroyed || Messages.Resolve(mb.GetType(), methodName, value, hasArg) == null)
                    continue;
                received = true;
                Messages.Call(mb, methodName, value, hasArg);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // Finding

        public static GameObject Find(string name)
        {
            // Each object's whole name is compared with the argument, so a name with slashes such
            // as Parent/Child only matches an object named exactly that; Unity would walk down the
            // hierarchy along that path instead.
            foreach (GameObject go in EngineHost.SceneObjects())
                if (go.activeInHierarchy && go.name == name)
                    return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array in this stub, unlike Unity, which
            // throws.
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in EngineHost.SceneObjects())
                if (go.activeInHierarchy && go.objectTag == tag)
                    list.Add(go);
            return list.ToArray();
        }
    }
}
