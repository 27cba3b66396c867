// Stand-in for the Unity engine (UnityEngine.Collider2D, BoxCollider2D): a 2D shape on an object, placed by its
// transform. There is no physics simulation; Physics2D answers queries and sends OnTriggerEnter2D from the shapes' bounds.
namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		static Collider2D()
		{
			EngineLoop.FixedUpdated += Physics2D.SendTriggerEnters;
			EngineLoop.Resetting += Physics2D.ForgetContacts;
		}

		/// <summary>Width and height of the shape's local box (before the transform's scale).</summary>
		internal virtual Vector2 LocalSize => Vector2.zero;

		/// <summary>The world-space box around the shape: the transform's position, rotation and scale applied to
		/// the local box. Like the engine's 2D bounds, it has no depth and sits at the transform's z.</summary>
		public Bounds bounds
		{
			get
			{
				Transform t = transform;
				Vector3 position = t.position;
				Quaternion rotation = t.rotation;
				Vector3 scale = t.lossyScale;
				Vector2 half = LocalSize * 0.5f;
				float minX = float.PositiveInfinity;
				float minY = float.PositiveInfinity;
				float maxX = float.NegativeInfinity;
				float maxY = float.NegativeInfinity;
				for (int corner = 0; corner < 4; corner++)
				{
					Vector3 local = new Vector3((corner & 1) == 0 ? -half.x : half.x, (corner & 2) == 0 ? -half.y : half.y, 0f);
					Vector3 world = position + rotation * Vector3.Scale(scale, local);
					minX = Mathf.Min(minX, world.x);
					minY = Mathf.Min(minY, world.y);
					maxX = Mathf.Max(maxX, world.x);
					maxY = Mathf.Max(maxY, world.y);
				}
				return new Bounds(new Vector3((minX + maxX) * 0.5f, (minY + maxY) * 0.5f, position.z), new Vector3(maxX - minX, maxY - minY, 0f));
			}
		}

		/// <summary>True when the point lies on or inside the shape.</summary>
		public bool OverlapPoint(Vector2 point)
		{
			Transform t = transform;
			Vector3 local = t.InverseTransformPoint(new Vector3(point.x, point.y, t.position.z));
			Vector2 half = LocalSize * 0.5f;
			return Mathf.Abs(local.x) <= half.x && Mathf.Abs(local.y) <= half.y;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1f, 1f);

		internal override Vector2 LocalSize => size;
	}
}
