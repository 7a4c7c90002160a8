// Stand-in for the vulture hunter (EntityStates.VultureHunter.Body.DoMurder,
// EntityStates.Wake.WaitingForCursedBook, RoR2.WakeController, RoR2.GenericObjectiveProvider): the
// hunter murders its chosen enemy for good, and the wake's objective changes once the cursed book
// is taken.
using RoR2;
using UnityEngine;

namespace RoR2
{
	// Shows its objective in the objective panel while enabled.
	public partial class GenericObjectiveProvider : MonoBehaviour
	{
	}

	public partial class WakeController : MonoBehaviour
	{
		public GenericObjectiveProvider getCursedBookObjective;
	}

	public partial class CharacterMaster
	{
		public bool killedForGood;

		// Kills the master's body with no revive left.
		public void TrueKill()
		{
			killedForGood = true;
			if (body) body.healthComponent.Suicide();
		}
	}

	public partial class HealthComponent
	{
		public void Suicide()
		{
			health = 0f;
		}
	}
}

namespace EntityStates.VultureHunter.Body
{
	public partial class DoMurder : EntityState
	{
		public CharacterBody enemyToKill;

		// The chosen enemy dies for good, through its master.
		public override void FixedUpdate()
		{
			base.FixedUpdate();
			if (enemyToKill)
			{
				enemyToKill.master.TrueKill();
				enemyToKill = null;
			}
		}
	}
}

namespace EntityStates.Wake
{
	public partial class WaitingForCursedBook : EntityState
	{
		public WakeController wakeController;

		// Once the book is taken its objective gives way to the next.
		public override void OnExit()
		{
			wakeController.getCursedBookObjective.enabled = false;
			base.OnExit();
		}
	}
}
