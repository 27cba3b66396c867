// Stand-in for the Unity engine (UnityEngine.Rigidbody2D, RigidbodyType2D): a body's settings, kept as data; nothing
// moves it (there is no physics simulation). Its presence lets triggers fire (see Physics2D).
namespace UnityEngine
{
	public enum RigidbodyType2D
	{
		Dynamic = 0,
		Kinematic = 1,
		Static = 2,
	}

	public class Rigidbody2D : Component
	{
		public RigidbodyType2D bodyType { get; set; } = RigidbodyType2D.Dynamic;

		/// <summary>A kinematic body is one of body type Kinematic; setting false makes it Dynamic.</summary>
		public bool isKinematic
		{
			get => bodyType == RigidbodyType2D.Kinematic;
			set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic;
		}

		public Vector2 velocity { get; set; }
		public float gravityScale { get; set; } = 1f;
	}
}
