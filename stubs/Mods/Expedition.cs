// Stand-in for the Expedition mod: its plugin, the Heatcore achievement's equipment check, the
// Unstable item's ally teleport and Biodude's death spores.
using System.Collections.Generic;
using BepInEx;
using RoR2;
using UnityEngine;

namespace ExpeditionDemo
{
	[BepInPlugin("ExpeditionCrew.EXPEDITION", "Expedition", "1.0.0")]
	public partial class ExpeditionPlugin : BaseUnityPlugin
	{
	}

	public partial class HeatcoreAchievement
	{
		public partial class HeatcoreAchievementTracker
		{
			public EquipmentIndex heatcoreIndex;
			public bool holdsHeatcore;

			// The achievement counts while the body's equipment is the Heatcore.
			public void CheckCharacterEquip(CharacterBody body)
			{
				holdsHeatcore = body.equipmentSlot.equipmentIndex == heatcoreIndex;
			}
		}
	}

	public partial class UnstableController : MonoBehaviour
	{
		public CharacterBody ownerBody;

		// Brings the owner's allies to the position; the owner itself stays.
		public void TeleportAllyTo(Vector3 position)
		{
			foreach (TeamComponent component in TeamComponent.GetTeamMembers(ownerBody.teamComponent.teamIndex))
			{
				if (component.body != ownerBody)
				{
					component.body.transform.position = position;
				}
			}
		}
	}

	public partial class Biodude
	{
		public float sporeRadius = 12f;
		public BuffIndex sporeBuff;

		// Where a character dies, its spores settle on every body around.
		public void OnCharacterDeath(DamageReport damageReport)
		{
			var hurtBoxes = new List<HurtBox>();
			new SphereSearch { origin = damageReport.damageInfo.position, radius = sporeRadius }.RefreshCandidates().GetHurtBoxes(hurtBoxes);
			foreach (HurtBox hurtBox in hurtBoxes)
			{
				hurtBox.healthComponent.body.buffs.Add(sporeBuff);
			}
		}
	}
}
