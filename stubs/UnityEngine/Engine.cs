// Host side of the engine stand-in: the world of live objects, the frame loop driven by the host
// program, Unity's messages found by name, coroutines and object copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<GameObject> pendingDestroy = new List<GameObject>();
        private static readonly List<Behaviour> pendingDisable = new List<Behaviour>();
        private static readonly List<Component> pendingComponents = new List<Component>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        internal static bool Building;
        internal static readonly List<GameObject> built = new List<GameObject>();

        /// <summary>Every line printed through Debug, for the host and the tests to read.</summary>
        public static readonly List<string> Log = new List<string>();

        /// <summary>True once Application.Quit ran; the host's loop ends.</summary>
        public static bool Quitting { get; internal set; }

        /// <summary>Raised by Reset so other stand-ins can drop their static state.</summary>
        public static event Action OnReset;

        public static List<GameObject> Objects
        {
            get
            {
                List<GameObject> live = new List<GameObject>();
                foreach (GameObject go in objects)
                {
                    if (!go.destroyed)
                    {
                        live.Add(go);
                    }
                }
                return live;
            }
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            if (Building)
            {
                built.Add(go);
            }
        }

        /// <summary>Empties the world and the engine's static state, for a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component component in go.components)
                {
                    component.destroyed = true;
                }
            }
            objects.Clear();
            pendingDestroy.Clear();
            pendingDisable.Clear();
            pendingComponents.Clear();
            coroutines.Clear();
            built.Clear();
            Building = false;
            Log.Clear();
            Quitting = false;
            Time.Reset();
            Input.Reset();
            SceneManager.Reset();
            Application.targetFrameRate = -1;
            AudioListener.pause = false;
            Social.Scores.Clear();
            if (OnReset != null)
            {
                OnReset();
            }
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count && !Quitting; i++)
            {
                Frame();
            }
        }

        /// <summary>
        /// One frame: Start for what is active and not started, Update, coroutines, the end of the
        /// frame, then what was destroyed is removed and a pending scene load moves on.
        /// </summary>
        public static void Frame()
        {
            Time.Advance();
            Input.BeginFrame();
            List<MonoBehaviour> behaviours = LiveBehaviours();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.awoken && !behaviour.started && IsRunning(behaviour))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start", null);
                }
            }
            // This loop sends only Start and Update. Unity also sends FixedUpdate and LateUpdate
            // each frame, so a script that does work in those methods gets no call here.
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.started && IsRunning(behaviour))
                {
                    Call(behaviour, "Update", null);
                }
            }
            ResumeCoroutines(false);
            ResumeCoroutines(true);
            FlushDestroyed();
            SceneManager.Tick();
        }

        private static bool IsRunning(Behaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        private static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed)
                {
                    continue;
                }
                foreach (Component component in go.components)
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour != null)
                    {
                        list.Add(behaviour);
                    }
                }
            }
            return list;
        }

        /// <summary>Sends a message to every awoken script on an active object.</summary>
        public static void SendToAll(string methodName, object value = null)
        {
            foreach (MonoBehaviour behaviour in LiveBehaviours())
            {
                if (behaviour.awoken && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
                {
                    Call(behaviour, methodName, value);
                }
            }
        }

        // ---- messages ----

        private static MethodInfo FindMethod(Type type, string methodName)
        {
            string key = type.FullName + ":" + methodName;
            MethodInfo method;
            if (methods.TryGetValue(key, out method))
            {
                return method;
            }
            // The most derived declaration only, private ones too.
            for (Type t = type; t != null && method == null; t = t.BaseType)
            {
                foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (candidate.Name == methodName && candidate.GetParameters().Length <= 1 && !candidate.IsGenericMethodDefinition)
                    {
                        method = candidate;
                        break;
                    }
                }
            }
            methods[key] = method;
            return method;
        }

        internal static object Call(Component target, string methodName, object value)
        {
            MethodInfo method = FindMethod(target.GetType(), methodName);
            if (method == null)
            {
                return null;
            }
            ParameterInfo[] parameters = method.GetParameters();
            object[] args = new object[parameters.Length];
            if (parameters.Length == 1)
            {
                args[0] = value ?? (parameters[0].HasDefaultValue ? parameters[0].DefaultValue : DefaultOf(parameters[0].ParameterType));
            }
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        private static object DefaultOf(Type type)
        {
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }

        /// <summary>As Unity does, an exception in a script is printed and the loop goes on.</summary>
        internal static void Report(Exception e)
        {
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        // ---- activation ----

        internal static void AwakeComponent(Component component)
        {
            Behaviour behaviour = component as Behaviour;
            if (behaviour == null || behaviour.awoken)
            {
                return;
            }
            behaviour.awoken = true;
            Call(behaviour, "Awake", null);
            if (!behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
            {
                Call(behaviour, "OnEnable", null);
            }
        }

        /// <summary>The object has just become active in the hierarchy: Awake or OnEnable below it.</summary>
        internal static void Activate(GameObject go)
        {
            if (Building || !go.activeInHierarchy)
            {
                return;
            }
            go.awoken = true;
            foreach (Component component in go.components.ToArray())
            {
                if (component.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                Behaviour behaviour = component as Behaviour;
                if (behaviour == null)
                {
                    continue;
                }
                if (!behaviour.awoken)
                {
                    AwakeComponent(behaviour);
                }
                else if (behaviour.enabled)
                {
                    Call(behaviour, "OnEnable", null);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    Activate(child.gameObject);
                }
            }
        }

        /// <summary>The object has just gone inactive: OnDisable below it and its coroutines stop.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (Component component in go.components.ToArray())
            {
                Behaviour behaviour = component as Behaviour;
                if (behaviour != null && behaviour.awoken && behaviour.enabled && !behaviour.destroyed)
                {
                    Call(behaviour, "OnDisable", null);
                }
            }
            StopCoroutinesOf(go);
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        // ---- destruction ----

        internal static void Destroy(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                // Unity keeps a destroyed object alive until the end of the frame. Here the
                // object, its children and their components are flagged destroyed at once, and
                // only OnDisable and OnDestroy wait for FlushDestroyed.
                MarkDestroyed(go, go.activeInHierarchy);
                pendingDestroy.Add(go);
                return;
            }
            Component component = (Component)obj;
            Behaviour behaviour = component as Behaviour;
            if (behaviour != null && behaviour.awoken && behaviour.enabled && component.gameObject.activeInHierarchy)
            {
                pendingDisable.Add(behaviour);
            }
            // Likewise, a destroyed component is flagged at once here, not at the end of the frame
            // as in Unity.
            component.destroyed = true;
            pendingComponents.Add(component);
            StopCoroutines(component as MonoBehaviour, null);
        }

        private static void MarkDestroyed(GameObject go, bool wasActive)
        {
            bool active = wasActive && go.activeSelf;
            foreach (Component component in go.components)
            {
                Behaviour behaviour = component as Behaviour;
                if (active && behaviour != null && behaviour.awoken && behaviour.enabled && !behaviour.destroyed)
                {
                    pendingDisable.Add(behaviour);
                }
            }
            foreach (Transform child in go.transform.children)
            {
                MarkDestroyed(child.gameObject, active);
            }
            go.destroyed = true;
            foreach (Component component in go.components)
            {
                component.destroyed = true;
            }
            StopCoroutinesOf(go);
        }

        /// <summary>OnDisable and OnDestroy for what was destroyed, then it leaves the world.</summary>
        internal static void FlushDestroyed()
        {
            while (pendingDestroy.Count > 0 || pendingComponents.Count > 0 || pendingDisable.Count > 0)
            {
                Behaviour[] disabled = pendingDisable.ToArray();
                pendingDisable.Clear();
                foreach (Behaviour behaviour in disabled)
                {
                    Call(behaviour, "OnDisable", null);
                }
                GameObject[] gos = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                Component[] comps = pendingComponents.ToArray();
                pendingComponents.Clear();
                foreach (Component component in comps)
                {
                    component.gameObject.components.Remove(component);
                    CallOnDestroy(component);
                }
                foreach (GameObject go in gos)
                {
                    RemoveTree(go);
                    if (go.transform.parent != null)
                    {
                        go.transform.parent.children.Remove(go.transform);
                    }
                }
            }
        }

        private static void CallOnDestroy(Component component)
        {
            Behaviour behaviour = component as Behaviour;
            // Not ==: a destroyed object compares equal to null.
            if (!ReferenceEquals(behaviour, null) && behaviour.awoken)
            {
                Call(behaviour, "OnDestroy", null);
            }
        }

        private static void RemoveTree(GameObject go)
        {
            foreach (Component component in go.components)
            {
                CallOnDestroy(component);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                RemoveTree(child.gameObject);
            }
            objects.Remove(go);
        }

        /// <summary>The scene change: every object not kept by DontDestroyOnLoad goes now.</summary>
        internal static void DestroySceneObjects()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad)
                {
                    Destroy(go);
                }
            }
            FlushDestroyed();
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(owner, routine, methodName);
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        private static void Step(Coroutine coroutine)
        {
            coroutine.lastStepFrame = Time.frameCount;
            bool more;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                more = false;
            }
            if (!more)
            {
                coroutine.Stop();
                return;
            }
            object current = coroutine.routine.Current;
            WaitForSeconds wait = current as WaitForSeconds;
            if (wait != null)
            {
                coroutine.resumeAt = Time.time + wait.seconds;
            }
            IEnumerator nested = current as IEnumerator;
            if (nested != null)
            {
                current = StartCoroutine(coroutine.owner, nested, null);
            }
            coroutine.waitingFor = current;
        }

        private static bool IsReady(Coroutine coroutine, bool endOfFrame)
        {
            object waiting = coroutine.waitingFor;
            if (waiting is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame || coroutine.lastStepFrame >= Time.frameCount)
            {
                return false;
            }
            if (waiting is WaitForSeconds)
            {
                return Time.time >= coroutine.resumeAt;
            }
            Coroutine nested = waiting as Coroutine;
            if (nested != null)
            {
                return nested.done;
            }
            AsyncOperation operation = waiting as AsyncOperation;
            if (operation != null)
            {
                return operation.isDone;
            }
            WWW www = waiting as WWW;
            if (www != null)
            {
                return www.isDone;
            }
            return true;
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.done)
                {
                    continue;
                }
                if (coroutine.owner.destroyed || !coroutine.owner.gameObject.activeInHierarchy)
                {
                    coroutine.Stop();
                    continue;
                }
                if (IsReady(coroutine, endOfFrame))
                {
                    Step(coroutine);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine coroutine in coroutines)
            {
                if (coroutine.owner == (object)owner && (methodName == null || coroutine.methodName == methodName))
                {
                    coroutine.Stop();
                }
            }
        }

        private static void StopCoroutinesOf(GameObject go)
        {
            foreach (Coroutine coroutine in coroutines)
            {
                if ((object)coroutine.owner.gameObject == go)
                {
                    coroutine.Stop();
                }
            }
        }

        // ---- copies ----

        /// <summary>
        /// Copies a hierarchy as Unity's Instantiate does: each component's public fields are copied
        /// as Unity serializes them; references into the copied hierarchy point to the copies.
        /// </summary>
        internal static GameObject Clone(GameObject source)
        {
            Dictionary<object, object> map = new Dictionary<object, object>();
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            bool wasBuilding = Building;
            Building = true;
            GameObject copy;
            try
            {
                copy = CloneTree(source, null, map, pairs);
            }
            finally
            {
                Building = wasBuilding;
                if (!wasBuilding)
                {
                    built.Clear();
                }
            }
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            Activate(copy);
            return copy;
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject copy = new GameObject(source.name);
            copy.layer = source.layer;
            copy.tag = source.tag;
            if (!source.activeSelf)
            {
                copy.SetActive(false);
            }
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.forward = source.transform.forward;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components)
            {
                if (component is Transform || component.destroyed)
                {
                    continue;
                }
                Component made = (Component)Activator.CreateInstance(component.GetType());
                made.Attach(copy);
                copy.components.Add(made);
                map[component] = made;
                pairs.Add(new KeyValuePair<Component, Component>(component, made));
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, copy.transform, map, pairs);
            }
            return copy;
        }

        private static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            Behaviour behaviour = from as Behaviour;
            if (behaviour != null)
            {
                ((Behaviour)to).enabled = behaviour.enabled;
            }
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
            {
                // Only public fields are copied here. Unity's Instantiate also copies private and
                // protected fields marked SerializeField, so such a field keeps its constructor
                // value in the copy.
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || field.IsNotSerialized || !IsSerialized(field.FieldType))
                    {
                        continue;
                    }
                    field.SetValue(to, CopyValue(field.GetValue(from), map));
                }
            }
        }

        private static bool IsSerialized(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (typeof(Delegate).IsAssignableFrom(type))
            {
                return false;
            }
            // Arrays of arrays and lists of lists pass this test and are copied here, while
            // Unity's serializer skips such nested collections.
            if (type.IsArray)
            {
                return IsSerialized(type.GetElementType());
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerialized(type.GetGenericArguments()[0]);
            }
            // Every struct counts as serialized here. Unity needs [Serializable] on a struct it
            // does not know, so such a field is copied here but not by Unity.
            return type.IsValueType || type.IsDefined(typeof(SerializableAttribute), false);
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            // A null field of a [Serializable] class stays null in the copy here. Unity's
            // serializer does not keep null for such classes and gives the copy a new instance.
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            object mapped;
            if (value is Object)
            {
                return map.TryGetValue(value, out mapped) ? mapped : value;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            IList list = value as IList;
            if (list != null)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            object instance = Activator.CreateInstance(value.GetType());
            CopyFields(value, instance, map);
            return instance;
        }
    }
}
