// Stand-in for Unity's AndroidJavaObject and AndroidJavaClass: the device's side of a Java call.
// Objects remember what was set on them; starting an activity prints what it was asked to start.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected readonly string className;
        private readonly List<string> calls = new List<string>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            if (methodName == "startActivity")
            {
                Debug.Log("Android startActivity: " + string.Join(", ", args[0].ToString()));
                return;
            }
            calls.Add(methodName + "(" + string.Join(", ", args) + ")");
        }

        public override string ToString()
        {
            return className + (calls.Count > 0 ? " " + string.Join(" ", calls) : "");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            AndroidJavaObject result = new AndroidJavaObject(className + "." + methodName);
            result.Call("with", args);
            return (T)(object)result;
        }

        public T GetStatic<T>(string fieldName)
        {
            return (T)(object)new AndroidJavaObject(className + "." + fieldName);
        }
    }
}
