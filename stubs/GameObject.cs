// Stands in for the Unity engine's GameObject and its message loop; it is not the engine.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject : Object
    {
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform in this stub, unlike Unity, where a new GameObject
            // gets a plain Transform.
            transform = new RectTransform();
            transform.gameObject = this;
            components.Add(transform);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy && component is MonoBehaviour behaviour)
                Wake(new List<MonoBehaviour> { behaviour });
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found)
                    return found;
            return default;
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            Changed(this, was);
        }

        /// <summary>
        /// Sends Awake (once), then OnEnable, to the behaviours of a tree that became active, then
        /// Start (once); OnDisable to those of a tree that became inactive.
        /// </summary>
        internal static void Changed(GameObject go, bool wasActive)
        {
            if (go.activeInHierarchy == wasActive)
                return;
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            Collect(go, behaviours);
            if (wasActive)
                foreach (MonoBehaviour b in behaviours)
                    Send(b, "OnDisable");
            else
                Wake(behaviours);
        }

        static void Wake(List<MonoBehaviour> behaviours)
        {
            foreach (MonoBehaviour b in behaviours)
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                Send(b, "OnEnable");
            }
            // Start runs here at once, right after OnEnable, in this stub; Unity runs it later,
            // before the behaviour's first Update.
            foreach (MonoBehaviour b in behaviours)
            {
                if (!b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
        }

        static void Collect(GameObject go, List<MonoBehaviour> behaviours)
        {
            foreach (Component c in go.components)
                if (c is MonoBehaviour b)
                    behaviours.Add(b);
            foreach (Transform child in go.transform)
                if (child.gameObject.active)
                    Collect(child.gameObject, behaviours);
        }

        static void Send(MonoBehaviour b, string message)
        {
            for (System.Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
                if (m != null)
                {
                    m.Invoke(b, null);
                    return;
                }
            }
        }
    }
}
