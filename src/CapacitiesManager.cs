/*
 * Scene component that exposes the last awakened instance and its designer-filled list of capacity
 * descriptions.
 */
using System.Collections.Generic;
using UnityEngine;

internal class CapacitiesManager : MonoBehaviour
{
	public static CapacitiesManager Instance;

	public List<CapacityDescription> Capacities;

	private void Awake()
	{
		CapacitiesManager.Instance = this;
	}
}
