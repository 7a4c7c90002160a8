// Stand-in for the game's event-lockable interactable (RoR2.EventLockableInteractable): it hands
// out its own object.
using UnityEngine;

namespace RoR2
{
	public partial class EventLockableInteractable : MonoBehaviour
	{
		public GameObject GetGameObject() => gameObject;
	}
}
