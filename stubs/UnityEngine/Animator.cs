// Stand-in for the Unity engine (UnityEngine.Animator): no animation runs; the parameters set are kept, and the integer ones can be read back.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		private readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
		private readonly Dictionary<string, int> m_integers = new Dictionary<string, int>();

		public void SetBool(string name, bool value) => m_bools[name] = value;

		public void SetInteger(string name, int value) => m_integers[name] = value;

		public int GetInteger(string name) => m_integers.TryGetValue(name, out int value) ? value : 0;
	}
}
