// Stand-in for Unity's Android Java bridge (UnityEngine.AndroidJavaObject, AndroidJavaClass). There is no Java
// VM here: every call returns the default value.

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private readonly string m_ClassName;

        private protected AndroidJavaObject(string className)
        {
            m_ClassName = className;
        }

        public void CallStatic(string methodName, params object[] args)
        {
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return default(ReturnType);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return default(FieldType);
        }

        public override string ToString()
        {
            return m_ClassName;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(className)
        {
        }
    }
}
