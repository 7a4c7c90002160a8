// Stand-in for the Solus heart boss (EntityStates.SolusHeart and its death sequence,
// RoR2.SolusWeb.ChipSilhouette, RoR2.SolusWebMissionController): the boss's moves play on the
// animator of the chip silhouette it stands in, and its fall waits on the mission's offering master.
using RoR2;
using RoR2.SolusWeb;
using UnityEngine;

namespace RoR2.SolusWeb
{
	public partial class ChipSilhouette : MonoBehaviour
	{
	}
}

namespace RoR2
{
	// The map event around the boss fight; it spawns the offering master when the fight is won.
	public partial class SolusWebMissionController : MonoBehaviour
	{
		public CharacterMaster offeringMaster;
	}
}

namespace EntityStates.SolusHeart
{
	public partial class SolusHeartBossBaseState : EntityState
	{
		public ChipSilhouette currentSilhouette { get; set; }

		// A silhouette without an animator shows no move.
		public void PlaySilhouetteAnimation(Animator animator, string stateName)
		{
			if (animator) animator.SetFloat(stateName, 1f);
		}
	}

	public partial class TeleportBaseState : SolusHeartBossBaseState
	{
		public override void FixedUpdate()
		{
			base.FixedUpdate();
			PlaySilhouetteAnimation(currentSilhouette.GetComponent<Animator>(), "Teleport");
		}
	}

	public partial class DDOS : SolusHeartBossBaseState
	{
		public override void OnEnter()
		{
			base.OnEnter();
			PlaySilhouetteAnimation(currentSilhouette.GetComponent<Animator>(), "DDOS");
		}
	}

	public partial class FireOrbitalStrike : SolusHeartBossBaseState
	{
		public override void OnEnter()
		{
			base.OnEnter();
			PlaySilhouetteAnimation(currentSilhouette.GetComponent<Animator>(), "FireOrbitalStrike");
		}
	}

	public partial class GroundSlamState : SolusHeartBossBaseState
	{
		public override void OnEnter()
		{
			base.OnEnter();
			PlaySilhouetteAnimation(currentSilhouette.GetComponent<Animator>(), "GroundSlam");
		}
	}

	public partial class Underclock : SolusHeartBossBaseState
	{
		public override void OnEnter()
		{
			base.OnEnter();
			PlaySilhouetteAnimation(currentSilhouette.GetComponent<Animator>(), "Underclock");
		}
	}
}

namespace EntityStates.SolusHeart.Death
{
	public partial class SolusHeartDeathSequence : EntityState
	{
		public SolusWebMissionController manager;

		public partial class Fall : SolusHeartDeathSequence
		{
			public bool waitForOfferingMaster;

			// With the mission around, the fall holds until the mission's offering master has
			// spawned; without it the sequence goes on alone.
			public override void OnEnter()
			{
				base.OnEnter();
				if (manager)
					waitForOfferingMaster = true;
			}
		}
	}
}
