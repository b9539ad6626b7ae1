// Stand-in for UnityEngine's AndroidJavaObject and AndroidJavaClass (the phone's Java side is not on this machine).
namespace UnityEngine
{
    /// <summary>A Java object by class name; every call is logged and answered by <see cref="StandIns.JavaPhone"/>.</summary>
    public class AndroidJavaObject
    {
        internal readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Debug.Log("[Android] new " + className + "(" + string.Join(", ", args) + ")");
        }

        public void Call(string methodName, params object[] args) { StandIns.JavaPhone.Answer(className, methodName, args, typeof(void)); }
        public T Call<T>(string methodName, params object[] args) { return (T)StandIns.JavaPhone.Answer(className, methodName, args, typeof(T)); }
        public void CallStatic(string methodName, params object[] args) { StandIns.JavaPhone.Answer(className, methodName, args, typeof(void)); }
        public T CallStatic<T>(string methodName, params object[] args) { return (T)StandIns.JavaPhone.Answer(className, methodName, args, typeof(T)); }
        public T GetStatic<T>(string fieldName) { return (T)StandIns.JavaPhone.Answer(className, fieldName, new object[0], typeof(T)); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
