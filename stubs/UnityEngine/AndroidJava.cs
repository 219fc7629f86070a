// Stand-in for the Unity engine (UnityEngine): the Java bridge of an Android player. Off Android
// nothing reaches it; its calls only log. Not Unity's code.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string _className;

        public AndroidJavaObject(string className) { _className = className; }

        public void CallStatic(string methodName, params object[] args) => Debug.Log("Java: " + _className + "." + methodName);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public T GetStatic<T>(string fieldName) { CallStatic(fieldName); return default(T); }
    }
}
