// Stand-in for the Unity engine (UnityEngine.AndroidJavaObject, AndroidJavaClass): there is no Java side here
// (the host stands in for it), so each call is only logged.
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		private readonly string m_className;

		internal AndroidJavaObject(string className)
		{
			m_className = className;
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Debug.Log(m_className + "." + methodName + "(" + string.Join(", ", args.Select(arg => arg == null ? "null" : arg.ToString())) + ")");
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
