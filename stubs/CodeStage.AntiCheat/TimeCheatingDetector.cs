// Stand-in for the Anti-Cheat Toolkit (CodeStage.AntiCheat.Detectors.TimeCheatingDetector): a component
// that checks the device clock against an online time. Here the only clock is this machine's, which
// agrees with itself, so a check ends at once finding no cheating. Instance is the detector that is
// awake in the scene, as with the real component.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.Detectors
{
	public class TimeCheatingDetector : MonoBehaviour
	{
		public static TimeCheatingDetector Instance { get; private set; }

		/// <summary>Always false: a check ends inside ForceCheck.</summary>
		public bool IsCheckingForCheat => false;

		/// <summary>
		/// Checks the clock now: onCheckComplete gets false (no cheating). onError is for an online time
		/// that cannot be fetched, which never happens here.
		/// </summary>
		public void ForceCheck(Action<bool> onCheckComplete, Action onError)
		{
			onCheckComplete(false);
		}

		private void Awake()
		{
			if (Instance == null)
			{
				Instance = this;
			}
		}

		private void OnDestroy()
		{
			if (Instance == this)
			{
				Instance = null;
			}
		}
	}
}
