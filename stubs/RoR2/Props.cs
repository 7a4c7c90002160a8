// Stand-in for the game's props and their parts (RoR2.RigidbodySoundOnImpact,
// SpecialObjectAttributes, PickupDisplay, TrialGongInteraction): the methods read the parts
// that the scene set up, with no check that they are still there.
using System.Collections.Generic;
using UnityEngine;

namespace RoR2
{
	public partial class RigidbodySoundOnImpact : MonoBehaviour
	{
		public Rigidbody rb;
		public float minimumSpeed;
		public int impactsPlayed;

		public void Awake()
		{
			rb = GetComponent<Rigidbody>();
		}

		// An impact sounds when the body moves fast enough.
		public void OnCollisionEnter(Collision collision)
		{
			if (rb.velocity.magnitude >= minimumSpeed)
				impactsPlayed++;
		}
	}

	public partial class PickupDisplay : MonoBehaviour
	{
	}

	public partial class SpecialObjectAttributes : MonoBehaviour
	{
		public List<GameObject> collisionToDisable = new List<GameObject>();
		public List<GameObject> objectsToDetach = new List<GameObject>();
		public List<Renderer> renderersToDisable = new List<Renderer>();
		public List<Light> lightsToDisable = new List<Light>();
		public List<PickupDisplay> pickupDisplaysToDisable = new List<PickupDisplay>();

		// The listed objects lose their collision, and the detached ones leave the hierarchy.
		public void Start()
		{
			foreach (var target in collisionToDisable)
				foreach (var collider in target.GetComponents<Collider>())
					collider.enabled = false;
			foreach (var target in objectsToDetach)
				target.transform.parent = null;
		}

		// Shows or hides every listed renderer, light and pickup display.
		public void InternalSetVisible(bool visible)
		{
			foreach (var renderer in renderersToDisable)
				renderer.enabled = visible;
			foreach (var light in lightsToDisable)
				light.enabled = visible;
			foreach (var display in pickupDisplaysToDisable)
				display.enabled = visible;
		}
	}

	public partial class TrialGongInteraction : MonoBehaviour
	{
		public HurtBox mainHurtBox;
		public HurtBox struckHurtBox;
		public Vector3 struckPosition;
		public CharacterBody ringer;

		// The gong rings where its hurt box was struck, for the attacker's body.
		public void OnIncomingDamageServer(DamageInfo damageInfo)
		{
			struckHurtBox = damageInfo.inflictedHurtbox;
			struckPosition = struckHurtBox.transform.position;
			ringer = damageInfo.attacker.GetComponent<CharacterBody>();
		}
	}
}
