/*
 * On Awake, shifts the object's local position by Offset when IsIphoneX is true. Here IsIphoneX
 * returns false.
 */
using UnityEngine;

public class IphoneXOffsetUI : MonoBehaviour {

	public Vector2 Offset;

	public static bool IsIphoneX
	{
		get
		{
			return false;
		}
	}


	void Awake ()
	{
		if (IsIphoneX)
		{
			transform.localPosition += new Vector3(Offset.x, Offset.y, 0);		
		}

	}
}
