// Stands in for the engine's Android Java bridge (UnityEngine.AndroidJavaObject and AndroidJavaClass).
// There is no Java VM here: every call is recorded in AndroidJavaObject.Calls and logged, so what the game asks
// of Android (e.g. the share intent) can be seen.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public sealed class JavaCall
        {
            public string Class { get; }
            public string Method { get; }
            public object[] Args { get; }
            public JavaCall(string cls, string method, object[] args) { Class = cls; Method = method; Args = args; }
            public override string ToString()
            {
                if (Args == null) return Class + "." + Method;
                string args = "(" + string.Join(", ", Args.Select(a => a is string s ? "\"" + s + "\"" : a?.ToString() ?? "null")) + ")";
                return Method == "new" ? "new " + Class + args : Class + "." + Method + args;
            }
        }

        /// <summary>Every Java call made, in order; a constructor is recorded as method "new", a static field read with Args null.</summary>
        public static readonly List<JavaCall> Calls = new List<JavaCall>();

        /// <summary>The Java class name, or for a returned object the member that returned it.</summary>
        public string ClassName { get; }

        public AndroidJavaObject(string className, params object[] args) : this(className) => Record("new", args ?? new object[0]);

        protected AndroidJavaObject(string className) { ClassName = className; }

        public void Call(string methodName, params object[] args) => Record(methodName, args ?? new object[0]);

        public T Call<T>(string methodName, params object[] args) { Record(methodName, args ?? new object[0]); return Result<T>(methodName + "()"); }

        public T CallStatic<T>(string methodName, params object[] args) { Record(methodName, args ?? new object[0]); return Result<T>(methodName + "()"); }

        public T GetStatic<T>(string fieldName) { Record(fieldName, null); return Result<T>(fieldName); }

        public override string ToString() => "<" + ClassName + ">";

        void Record(string member, object[] args)
        {
            var call = new JavaCall(ClassName, member, args);
            Calls.Add(call);
            Debug.Log("AndroidJava: " + call);
        }

        /// <summary>Objects come back as new handles named after the member; a string field gives its own qualified name.</summary>
        T Result<T>(string member)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(ClassName + "." + member);
            if (typeof(T) == typeof(string)) return (T)(object)(ClassName + "." + member);
            return default;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
