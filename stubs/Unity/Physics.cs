// Stand-in for Unity's physics (UnityEngine.Rigidbody, Collider, Collision): the engine members
// throw once the object is destroyed.
namespace UnityEngine
{
	public partial class Rigidbody : Component
	{
		Vector3 currentVelocity;

		public Vector3 velocity { get { ThrowIfDestroyed(); return currentVelocity; } set { ThrowIfDestroyed(); currentVelocity = value; } }
	}

	public partial class Collider : Component
	{
		bool isEnabled = true;

		public bool enabled { get { ThrowIfDestroyed(); return isEnabled; } set { ThrowIfDestroyed(); isEnabled = value; } }
	}

	// What OnCollisionEnter receives.
	public partial class Collision
	{
	}
}
