// Stand-in for Unity's UnityEngine.GameObject: components, activation and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        internal bool awoken;
        private bool active = true;

        public int layer { get; set; }
        /// <summary>
        /// Unless it is set, the tag stays null in this stub, whereas Unity starts every GameObject
        /// with the tag "Untagged".
        /// </summary>
        public string tag { get; set; }
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        /// <summary>
        /// This stub names the object "GameObject", whereas Unity names a GameObject made with no
        /// arguments "New Game Object".
        /// </summary>
        public GameObject() : this("GameObject")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.Attach(this);
            components.Add(transform);
            Engine.Register(this);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!active || destroyed)
                {
                    return false;
                }
                return transform.parent == null || transform.parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            active = value;
            bool isActive = activeInHierarchy;
            if (!wasActive && isActive)
            {
                Engine.Activate(this);
            }
            else if (wasActive && !isActive)
            {
                Engine.Deactivate(this);
            }
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.Objects)
            {
                // Only the object's own name is compared, so a name with a '/' matches nothing
                // here, whereas Unity's GameObject.Find reads such a name as a path down the
                // hierarchy.
                if (go.activeInHierarchy && go.name == name)
                {
                    return go;
                }
            }
            return null;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.Attach(this);
            components.Add(component);
            if (activeInHierarchy && !Engine.Building)
            {
                Engine.AwakeComponent(component);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in components)
            {
                if (!component.destroyed && type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (go.destroyed || (!includeInactive && !go.activeInHierarchy))
            {
                return;
            }
            foreach (Component component in go.components)
            {
                if (!component.destroyed && component is T)
                {
                    found.Add((T)(object)component);
                }
            }
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, includeInactive, found);
            }
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (Component component in components.ToArray())
            {
                if (component is MonoBehaviour && !component.destroyed)
                {
                    Engine.Call(component, methodName, value);
                }
            }
        }
    }
}
