// Stand-in for the void barnacle's spawn (EntityStates.VoidBarnacle.NoCastSpawn): the barnacle
// appears with a flash at its muzzle.
using RoR2;
using UnityEngine;

namespace EntityStates.VoidBarnacle
{
	public partial class NoCastSpawn : EntityState
	{
		public static GameObject spawnFXPrefab;
		public static string spawnMuzzle = "Muzzle";

		public override void OnEnter()
		{
			base.OnEnter();
			EffectManager.SimpleMuzzleFlash(spawnFXPrefab, gameObject, spawnMuzzle, false);
		}
	}
}
