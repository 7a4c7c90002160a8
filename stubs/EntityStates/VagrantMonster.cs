// Stand-in for the vagrant's jelly barrage (EntityStates.VagrantMonster.Weapon.JellyBarrage) and
// the model's named children (RoR2.ChildLocator): the barrage fires its missiles from the muzzle
// child of the model.
using RoR2;
using UnityEngine;

namespace RoR2
{
	public partial class ChildLocator : MonoBehaviour
	{
		public Transform FindChild(string childName) => transform.Find(childName);
	}
}

namespace EntityStates.VagrantMonster.Weapon
{
	public partial class JellyBarrage : EntityState
	{
		public ChildLocator childLocator;
		public int missilesFired;

		// One missile a tick, from the muzzle when the model has one.
		public override void FixedUpdate()
		{
			base.FixedUpdate();
			Transform muzzle = childLocator.FindChild("Muzzle");
			if (muzzle) missilesFired++;
		}
	}
}
