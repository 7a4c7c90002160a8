/*
 * Dumps the inventory state of devoted masters each time a scoreboard strip is given one, and
 * changes nothing. It writes a single warning with the side (host or client), name, network id,
 * disabled flag, acquisition order and per-item counts. Masters without a
 * DevotedLemurianController are ignored.
 */
using HarmonyLib;
using RoR2;
using RoR2.UI;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

namespace BaseGameFixes.Patches
{
	// Diagnostics for devoted masters: when a scoreboard strip is assigned such a master,
	// log its inventory state.
	[HarmonyPatch(typeof(ScoreboardStrip), nameof(ScoreboardStrip.SetMaster))]
	static class DevotionInventoryDiagnostics
	{
		static void Postfix(CharacterMaster newMaster)
		{
			// Unity's overloaded == also treats a destroyed master as null.
			if (newMaster == null || newMaster.GetComponent<DevotedLemurianController>() == null)
			{
				return;
			}

			var inventory = newMaster.inventory;
			var log = new StringBuilder();
			// NetworkServer.active is true only on the host, so the log shows which side produced
			// it.
			log.Append($"[DevotionDiag] {(NetworkServer.active ? "host" : "client")} {newMaster.name} netId={newMaster.netId}");
			if (!inventory)
			{
				Log.Warning(log.Append(" has no inventory").ToString());
				return;
			}

			log.Append($" inventoryDisabled={inventory.inventoryDisabled}");

			// Indices with no ItemDef in the catalog are printed as their raw number.
			log.Append(" order=[").Append(string.Join(", ", inventory.itemAcquisitionOrder.Select(i => ItemCatalog.GetItemDef(i)?.name ?? i.ToString()))).Append("]");

			// Walks every catalog index from 0 to itemCount - 1.
			for (ItemIndex i = 0; i < (ItemIndex)ItemCatalog.itemCount; i++)
			{
				int permanent = inventory.GetItemCountPermanent(i);
				int temp = inventory.GetItemCountTemp(i);
				int total = inventory.GetItemCountTotal(i);
				int effective = inventory.GetItemCountEffective(i);
				// Only items with all four counts zero are skipped, so temp=1 with permanent=0 is
				// still listed.
				if (permanent == 0 && temp == 0 && total == 0 && effective == 0)
				{
					continue;
				}
				var def = ItemCatalog.GetItemDef(i);
				log.Append($"\n  {def?.name ?? i.ToString()} (#{(int)i}, hidden={def?.hidden}, canRemove={def?.canRemove}, disabled={inventory.IsItemDisabled(i)})")
					.Append($" permanent={permanent} temp={temp} total={total} effective={effective}");
			}

			Log.Warning(log.ToString());
		}
	}
}
