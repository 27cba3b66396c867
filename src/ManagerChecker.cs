using System;
using UnityEngine;

namespace Com.Pelnerix.Stores
{
	/// <summary>
	/// Sits next to a manager the start scene waits for. The manager reports its loading steps
	/// through callbackOnLoadChanged(done, total) and sets Ready once it is loaded.
	/// </summary>
	public class ManagerChecker : MonoBehaviour
	{
		public bool Ready;

		public Action<int, int> callbackOnLoadChanged;
	}
}
