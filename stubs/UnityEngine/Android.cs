// Stands in for the Unity engine's bridge to the Android device. Each object remembers the calls made
// on it; startActivity prints the activity that the phone would start.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string className;
        readonly List<string> calls = new List<string>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            calls.Add(methodName + "(" + string.Join(", ", args) + ")");
            if (methodName == "startActivity") Console.WriteLine("Android starts " + args[0]);
        }

        // Like the Intent's setters, a call hands back the object it was made on.
        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return (T)(object)this;
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            var result = new AndroidJavaObject(className);
            result.Call(methodName, args);
            return (T)(object)result;
        }

        // A string field stands for its own name; any other field is an object of its own.
        public T GetStatic<T>(string fieldName) =>
            (T)(typeof(T) == typeof(string) ? fieldName : (object)new AndroidJavaObject(className + "." + fieldName));

        public override string ToString() => className + string.Concat(calls.Select(call => " " + call));
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
