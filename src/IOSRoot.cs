/*
 * Destroys its own GameObject as soon as it wakes.
 */
using System;
using UnityEngine;

public class IOSRoot : MonoBehaviour
{
	private void Awake()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
