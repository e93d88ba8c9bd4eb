// Stand-in for Unity's engine (UnityEngine): AndroidJavaObject/AndroidJavaClass. There is no Java VM here: every call is
// logged and answers default(T), so Java SDKs (OneStore billing...) are never reached.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Debug.Log("[AndroidJava] new " + className + " (no Java VM)");
        }

        void Log(string what, string name) { Debug.Log("[AndroidJava] " + what + " " + className + "." + name + " (no Java VM)"); }

        public void Call(string methodName, params object[] args) { Log("Call", methodName); }
        public T Call<T>(string methodName, params object[] args) { Log("Call", methodName); return default(T); }
        public void CallStatic(string methodName, params object[] args) { Log("CallStatic", methodName); }
        public T CallStatic<T>(string methodName, params object[] args) { Log("CallStatic", methodName); return default(T); }
        public T Get<T>(string fieldName) { Log("Get", fieldName); return default(T); }
        public T GetStatic<T>(string fieldName) { Log("GetStatic", fieldName); return default(T); }
        /// <summary>
        /// Dispose does nothing in this stub, unlike Unity, where it releases the Java object's
        /// reference.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
