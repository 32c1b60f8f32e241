// Stand-in for Unity's Android Java bridge (UnityEngine.AndroidJavaObject, AndroidJavaClass). There is no Java
// VM here: every call is recorded in Calls as "class.method(args)" and returns the default value.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>Every constructor and call made, in order.</summary>
        public static List<string> Calls = new List<string>();

        private readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args)
            : this(className)
        {
            Record("new", args);
        }

        private protected AndroidJavaObject(string className)
        {
            m_ClassName = className;
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Record(methodName, args);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return default(ReturnType);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            Record(fieldName, null);
            return default(FieldType);
        }

        public override string ToString()
        {
            return m_ClassName;
        }

        private void Record(string member, object[] args)
        {
            string list = args == null ? "" : "(" + string.Join(", ", args.Select(a => a == null ? "null" : a.ToString())) + ")";
            Calls.Add(m_ClassName + "." + member + list);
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
