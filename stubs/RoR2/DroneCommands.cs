// Stand-in for the drones' command receiver (RoR2.DroneCommandReceiver, RoR2.ChestBehavior,
// UnityEngine.RaycastHit): a command aimed at a chest sends the drones to the point that the
// command's ray hit on it.
using UnityEngine;

namespace UnityEngine
{
	public partial struct RaycastHit
	{
		public Collider hitCollider;

		public Collider collider => hitCollider;
	}
}

namespace RoR2
{
	public partial class ChestBehavior : MonoBehaviour
	{
	}

	public partial class DroneCommandReceiver : MonoBehaviour
	{
		// What the last command's ray hit, and the chest it belongs to.
		public RaycastHit lastHit;
		public ChestBehavior lastHitChest;
		public GameObject targetObject;
		public Vector3 targetPosition;

		public void DoTargetInfoSearch()
		{
			RaycastHit hitInfo = lastHit;
			ChestBehavior chest = lastHitChest;
			targetObject = chest ? chest.gameObject : null;
			targetPosition = hitInfo.collider.transform.position;
		}
	}
}
