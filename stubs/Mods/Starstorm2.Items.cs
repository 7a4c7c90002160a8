// Stand-in for Starstorm2's items (SS2.Items): the elite kill drop, the ice tool's body
// behaviour, Birthright's health bar part and the Relic of Termination's death hook.
using System;
using RoR2;
using RoR2.Items;
using UnityEngine;

namespace SS2.Items
{
	public partial class ItemOnEliteKill
	{
		// Chance in percent, rolled for each elite killed, to drop the item at the victim.
		public static float dropChance = 20f;
		public static PickupIndex drop = PickupIndex.none;
		public static int dropsThisStage;
		public static int maxDropsPerStage = 3;
		// Raised for each elite killed.
		public static Action<DamageReport> onEliteKilled;

		public static void Initialize()
		{
			onEliteKilled += report =>
			{
				if (dropsThisStage < maxDropsPerStage && Run.instance.treasureRng.RangeFloat(0f, 100f) < dropChance)
				{
					dropsThisStage++;
					PickupDropletController.CreatePickupDroplet(new UniquePickup(drop), report.victimBody.corePosition, Vector3.up * 20f);
				}
			};
		}
	}

	public partial class IceTool
	{
		public partial class IceToolBodyBehavior : BaseItemBodyBehavior
		{
			// Lets the body steer fully in the air.
			public void Start()
			{
				body.characterMotor.airControl = 1f;
			}
		}
	}

	public static partial class BirthrightChimeraHelper
	{
		// Whether the body's health bar shows the chimera's part: it does while the body holds Birthright.
		public static bool HealthBarOnUpdateBarInfos(CharacterBody body)
		{
			return body.inventory.GetItemCountEffective(SS2Content.Items.Birthright) > 0;
		}
	}

	public static partial class RelicOfTermination
	{
		// A marked monster that dies drops an item from its boss drop table.
		public static void TerminationDeathHook(DamageReport damageReport)
		{
			DeathRewards deathRewards = damageReport.victimBody.GetComponent<DeathRewards>();
			if (deathRewards)
			{
				PickupIndex pickup = deathRewards.bossDropTable.GenerateDrop(Run.instance.treasureRng);
				PickupDropletController.CreatePickupDroplet(new UniquePickup(pickup), damageReport.victimBody.corePosition, Vector3.up * 20f);
			}
		}
	}
}
