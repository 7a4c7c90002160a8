// Stand-in for the game's character states (EntityStates.BaseCharacterMain,
// EntityStates.GenericCharacterDeath, EntityStates.DefectiveUnit.DeathState): the main state
// feeds the model animator while hasModelAnimator is set; the death state works on the cached
// model transform.
using UnityEngine;

namespace EntityStates
{
	public partial class BaseCharacterMain : EntityState
	{
		public bool hasModelAnimator;

		public Animator modelAnimator { get; set; }

		public override void OnEnter()
		{
			base.OnEnter();
			modelAnimator = GetComponent<Animator>();
			hasModelAnimator = modelAnimator;
		}

		public override void FixedUpdate()
		{
			base.FixedUpdate();
			if (hasModelAnimator)
				modelAnimator.SetFloat("fixedAge", fixedAge);
		}

		public void UpdateAnimationParameters()
		{
			// The flag is trusted; the animator is not checked again.
			if (hasModelAnimator)
				modelAnimator.SetFloat("aimPitch", 0.5f);
		}
	}

	public partial class GenericCharacterDeath : EntityState
	{
		public Transform cachedModelTransform { get; set; }
	}
}

namespace EntityStates.DefectiveUnit
{
	public partial class DeathState : GenericCharacterDeath
	{
		public void AttemptDeathBehavior()
		{
			// The unit's model is hidden as it breaks apart.
			cachedModelTransform.gameObject.SetActive(false);
		}
	}
}
