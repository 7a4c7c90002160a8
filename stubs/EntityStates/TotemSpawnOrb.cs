// Stand-in for the totem's lynx spawn (EntityStates.TotemSpawnOrb.SpawnLynx) and deployables
// (RoR2.Deployable, DeployableSlot, CharacterMaster.AddDeployable): the spawned lynx counts as a
// deployable of the totem's owner.
using System.Collections.Generic;
using RoR2;

namespace RoR2
{
	public enum DeployableSlot { SummonedLynx }

	public partial class Deployable : UnityEngine.MonoBehaviour
	{
		public CharacterMaster ownerMaster;
	}

	public partial class SpawnCard
	{
		public struct SpawnResult
		{
			public UnityEngine.GameObject spawnedInstance;
		}
	}

	public partial class CharacterMaster
	{
		public readonly List<Deployable> deployables = new List<Deployable>();

		public void AddDeployable(Deployable deployable, DeployableSlot slot)
		{
			deployable.ownerMaster = this;
			deployables.Add(deployable);
		}
	}
}

namespace EntityStates.TotemSpawnOrb
{
	public partial class SpawnLynx : EntityState
	{
		public CharacterMaster ownerMaster;

		public void OnMasterSpawned(SpawnCard.SpawnResult spawnResult)
		{
			var deployable = spawnResult.spawnedInstance.AddComponent<Deployable>();
			ownerMaster.AddDeployable(deployable, DeployableSlot.SummonedLynx);
		}
	}
}
