// Stand-in for parts of the game's characters (RoR2.FootstepHandler, SetStateOnHurt,
// AlterBuffDuration, MinionOwnership) and the temporary items' decay on RoR2.Inventory.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace RoR2
{
	public partial class FootstepHandler : MonoBehaviour
	{
		public bool enableFootstepDust;
		public GameObject footstepDustPrefab;
		public GameObject footstepDustInstance;

		// With dust on, a dust effect is made from the prefab to follow the feet.
		public void Start()
		{
			if (enableFootstepDust)
			{
				footstepDustInstance = Instantiate(footstepDustPrefab);
				footstepDustInstance.transform.parent = transform;
			}
		}
	}

	// Scales how long buffs and stuns last on its object.
	public partial class AlterBuffDuration : MonoBehaviour
	{
		public float durationMultiplier = 1f;
	}

	public partial class SetStateOnHurt : MonoBehaviour
	{
		public AlterBuffDuration[] buffDurationControllers;

		public void Awake()
		{
			buffDurationControllers = GetComponents<AlterBuffDuration>();
		}

		// Each controller on the object scales the stun's duration.
		public float GetModifiedDuration(float duration)
		{
			foreach (var controller in buffDurationControllers)
				duration *= controller.durationMultiplier;
			return duration;
		}
	}

	public partial class MinionOwnership : NetworkBehaviour
	{
		public CharacterMaster ownerMaster;

		// A minion that left its owner's group no longer follows that owner.
		public static void HandleMinionRemoved(MinionOwnership minion)
		{
			Debug.Log($"Minion '{minion.name}' left its owner's group.");
			minion.ownerMaster = null;
		}
	}

	public partial class Inventory
	{
		public readonly Dictionary<ItemIndex, float> tempItemDecayDurations = new Dictionary<ItemIndex, float>();

		// The decay time is kept, and the body of the inventory's master recounts its stats.
		public void SetItemDecayDurationServer(ItemIndex itemIndex, float decayDuration)
		{
			tempItemDecayDurations[itemIndex] = decayDuration;
			var body = GetComponent<CharacterMaster>()?.GetBody();
			if (body)
				body.MarkAllStatsDirty();
		}
	}

	public partial class CharacterBody
	{
		public bool statsDirty;

		public void MarkAllStatsDirty() => statsDirty = true;
	}
}
