// Stand-in for Unity's UnityEngine.Object: names, Instantiate, Destroy and the null test that
// treats a destroyed object as null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !(o is null) && !o.destroyed;
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Only the name is returned, whereas Unity's ToString adds the type in brackets after
            // the name.
            return name;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject;
            if (source == null)
            {
                source = ((Component)original).gameObject;
            }
            GameObject copy = Engine.Clone(source);
            if (original is Component)
            {
                return copy.GetComponent(original.GetType());
            }
            return copy;
        }

        /// <summary>
        /// The object is dead at once for the loop; OnDestroy and removal come at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            Engine.Destroy(obj);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            // This stub marks the root when given a child object, whereas Unity's
            // DontDestroyOnLoad works only on root objects and warns for others.
            go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.Objects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                T found = go.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
