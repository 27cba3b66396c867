using System;
using UnityEngine;

namespace Com.Pelnerix.Stores
{
	/// <summary>
	/// Sits next to a manager the start scene waits for. The manager reports its loading steps
	/// through LoadChanged(done, total), which passes them on to callbackOnLoadChanged and sets
	/// Ready once the last step is done.
	/// </summary>
	public class ManagerChecker : MonoBehaviour
	{
		public bool Ready;

		public Action<int, int> callbackOnLoadChanged;

		public void LoadChanged(int done, int total)
		{
			Ready = done >= total;
			if (callbackOnLoadChanged != null)
				callbackOnLoadChanged(done, total);
		}
	}
}
