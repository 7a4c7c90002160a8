// Stand-in for the AncientScepter mod: its plugin, the scepter item's reroll of unused scepters
// and the scepter version of the Chef's Glaze with its hit hook.
using BepInEx;
using RoR2;
using UnityEngine;

namespace AncientScepter
{
	[BepInPlugin("com.DestroyedClone.AncientScepter", "AncientScepter", "1.0.0")]
	public partial class AncientScepterMain : BaseUnityPlugin
	{
	}

	public partial class AncientScepterItem
	{
		public ItemIndex scepterIndex;
		public ItemIndex rerollIndex;
		public ArtifactDef commandArtifact;

		// Scepters that no skill of the holder can use become another red item, except under
		// Command, where the player chose them. The run's artifact manager tells which is on.
		public void RerollUnused(Inventory inventory)
		{
			if (RunArtifactManager.instance.IsArtifactEnabled(commandArtifact))
			{
				return;
			}
			int count = inventory.GetItemCountPermanent(scepterIndex);
			inventory.permanentItems.Remove(scepterIndex);
			inventory.GiveItemPermanent(rerollIndex, count);
		}
	}

	public partial class ChefGlaze2
	{
		public BuffIndex glazeBuff;

		// Hits from a glazed attacker glaze their victim too.
		public void GlobalEventManager_OnHitEnemy(On.RoR2.GlobalEventManager.orig_OnHitEnemy orig, GlobalEventManager self, DamageInfo damageInfo, GameObject victim)
		{
			orig(self, damageInfo, victim);
			if (damageInfo.attacker.TryGetComponent(out CharacterBody attackerBody) && attackerBody.HasBuff(glazeBuff)
				&& victim.TryGetComponent(out CharacterBody victimBody))
			{
				victimBody.buffs.Add(glazeBuff);
			}
		}
	}
}
