// Stand-in for the game's Solus enemies' states (EntityStates.SolusWing.SolusWingOverheatBeamBaseState,
// EntityStates.SolusAmalgamator.FlamethrowerTurret): beams and flames aimed from muzzle to target.
using RoR2;
using UnityEngine;

namespace EntityStates.SolusWing
{
	public partial class SolusWingOverheatBeamBaseState : EntityState
	{
		public GameObject beamVfxInstance { get; set; }
		public Transform muzzleTransform { get; set; }

		// The beam effect is kept at the muzzle.
		public void UpdateBeamTransforms()
		{
			beamVfxInstance.transform.position = muzzleTransform.position;
		}
	}
}

namespace EntityStates.SolusAmalgamator
{
	public partial class FlamethrowerTurret : EntityState
	{
		public HurtBox target;
		public Vector3 aimPoint;

		// With a target the flames aim at its body.
		public void UpdateFlamethrowerRotation()
		{
			if (!target)
				return;
			aimPoint = target.healthComponent.body.transform.position;
		}
	}
}
