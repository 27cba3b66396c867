// Stand-in for the Unity engine (UnityEngine.Physics2D, RaycastHit2D): queries answered from the colliders' bounds,
// and OnTriggerEnter2D sent each frame for pairs of colliders that begin to overlap. No other physics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public float distance { get; internal set; }
		public float fraction { get; internal set; }

		public Transform transform => collider != null ? collider.transform : null;
	}

	public static class Physics2D
	{
		/// <summary>The stand-in has no layers: every object counts as being on the engine's Default layer.</summary>
		private const int DefaultLayer = 0;

		/// <summary>Pairs (by instance id, lower first) whose bounds overlapped at the last check.</summary>
		private static HashSet<(int, int)> s_overlapping = new HashSet<(int, int)>();

		/// <summary>The first collider, of an object on a layer in the mask, whose bounds the ray from origin meets
		/// within distance (a collider around the origin is met at once); an empty hit when there is none.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			RaycastHit2D hit = new RaycastHit2D();
			float length = direction.magnitude;
			if (length == 0f || (layerMask & (1 << DefaultLayer)) == 0)
			{
				return hit;
			}
			Vector2 step = direction / length;
			float nearest = float.PositiveInfinity;
			foreach (Collider2D collider in Object.FindObjectsOfType<Collider2D>())
			{
				if (TryEnter(collider.bounds, origin, step, distance, out float enter) && enter < nearest)
				{
					nearest = enter;
					hit = new RaycastHit2D
					{
						collider = collider,
						point = origin + step * enter,
						distance = enter,
						fraction = float.IsInfinity(distance) ? 0f : enter / distance,
					};
				}
			}
			return hit;
		}

		/// <summary>Where along the ray (0 when it starts inside) it enters the box's x-y rectangle, if within maxDistance.</summary>
		private static bool TryEnter(Bounds box, Vector2 origin, Vector2 step, float maxDistance, out float enter)
		{
			Vector3 min = box.min;
			Vector3 max = box.max;
			enter = 0f;
			float exit = maxDistance;
			for (int axis = 0; axis < 2; axis++)
			{
				float from = axis == 0 ? origin.x : origin.y;
				float along = axis == 0 ? step.x : step.y;
				float lo = axis == 0 ? min.x : min.y;
				float hi = axis == 0 ? max.x : max.y;
				if (along == 0f)
				{
					if (from < lo || from > hi)
					{
						return false;
					}
					continue;
				}
				float t1 = (lo - from) / along;
				float t2 = (hi - from) / along;
				enter = Math.Max(enter, Math.Min(t1, t2));
				exit = Math.Min(exit, Math.Max(t1, t2));
				if (enter > exit)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>Run after each frame's FixedUpdate: for every two active, enabled colliders on different objects, at
		/// least one of them attached to a Rigidbody2D (on its object or a parent) and not both to the same one, whose
		/// bounds overlap now and did not at the last check, sends OnTriggerEnter2D(the other collider) to the active,
		/// enabled scripts of each of the two objects.</summary>
		internal static void SendTriggerEnters()
		{
			Collider2D[] colliders = Object.FindObjectsOfType<Collider2D>();
			HashSet<(int, int)> overlapping = new HashSet<(int, int)>();
			List<(Collider2D, Collider2D)> entering = new List<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Length; i++)
			{
				Collider2D a = colliders[i];
				Rigidbody2D bodyA = a.GetComponentInParent<Rigidbody2D>();
				Bounds boundsA = a.bounds;
				for (int j = i + 1; j < colliders.Length; j++)
				{
					Collider2D b = colliders[j];
					Rigidbody2D bodyB = b.GetComponentInParent<Rigidbody2D>();
					if (a.gameObject == b.gameObject || (bodyA == null && bodyB == null) || bodyA == bodyB || !Overlap(boundsA, b.bounds))
					{
						continue;
					}
					(int, int) pair = a.GetInstanceID() < b.GetInstanceID() ? (a.GetInstanceID(), b.GetInstanceID()) : (b.GetInstanceID(), a.GetInstanceID());
					overlapping.Add(pair);
					if (!s_overlapping.Contains(pair))
					{
						entering.Add((a, b));
					}
				}
			}
			s_overlapping = overlapping;
			foreach ((Collider2D a, Collider2D b) in entering)
			{
				SendTriggerEnter(a, b);
				SendTriggerEnter(b, a);
			}
		}

		/// <summary>Forgets every overlap (engine reset).</summary>
		internal static void ForgetContacts()
		{
			s_overlapping = new HashSet<(int, int)>();
		}

		/// <summary>Overlap in the x-y plane, edges touching included; depth plays no part in 2D physics.</summary>
		private static bool Overlap(Bounds a, Bounds b)
		{
			Vector3 aMin = a.min;
			Vector3 aMax = a.max;
			Vector3 bMin = b.min;
			Vector3 bMax = b.max;
			return aMin.x <= bMax.x && aMax.x >= bMin.x && aMin.y <= bMax.y && aMax.y >= bMin.y;
		}

		private static void SendTriggerEnter(Collider2D receiver, Collider2D other)
		{
			if (receiver == null || other == null || !receiver.isActiveAndEnabled || !other.isActiveAndEnabled)
			{
				return;
			}
			foreach (MonoBehaviour behaviour in receiver.gameObject.GetComponents<MonoBehaviour>())
			{
				if (behaviour.isActiveAndEnabled)
				{
					MessageTable.Call(behaviour, behaviour.Messages.OnTriggerEnter2D, other);
				}
			}
		}
	}
}
