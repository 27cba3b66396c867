// Stand-in for the publisher's Android bridge (gmTerminator.gm): messages from the game to the Java side of
// the app. The Java side is the host, which is not here: each message is logged and nothing answers.
using UnityEngine;

namespace gmTerminator
{
#pragma warning disable CS8981 // the package's own lower-case type name
	public static class gm
	{
		public static void gmst_sendMsgToAndroid(string key, string value)
		{
			Debug.Log("gmst_sendMsgToAndroid: " + key + " " + value);
		}
	}
#pragma warning restore CS8981
}
