/*
 * Replaces SS2's elite event boss-kill drop in multiplayer runs where no valid Shard Storm pickup
 * exists. Prepare caches the instance's drop field and the static ShardStorm item field, and
 * Prefix reads both through them. In that case Prefix spawns the drop once per participating
 * player and skips the original; in every other case the original runs.
 */
using System.Reflection;
using HarmonyLib;
using RoR2;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BaseGameFixes.Patches.ModCompat
{
    [HarmonyPatch]
    static class SS2EliteEventShardDropFix
    {
        static FieldInfo dropField;
        static FieldInfo shardStormField;

        static MethodBase TargetMethod()
        {
            return ModCompat.FindMethod(ModCompat.Starstorm2, "SS2.EliteEventMissionController+OnBossKilledServer",
                "OnKilledServer");
        }

        static bool Prepare()
        {
            MethodBase target = TargetMethod();
            if(target == null)
            {
                return false;
            }
            dropField = AccessTools.Field(target.DeclaringType, "drop");
            System.Type itemsType = ModCompat.FindType(ModCompat.Starstorm2, "SS2.SS2Content+Items");
            shardStormField = itemsType == null ? null : AccessTools.Field(itemsType, "ShardStorm");
            return dropField != null && shardStormField != null;
        }

        // With more than one player and no valid Shard Storm pickup, the mission's drop is spawned once
        // per participating player at the boss, launched in a ring. Otherwise the original runs.
        static bool Prefix(object __instance, DamageReport damageReport)
        {
            // With no run the player count is 0, so the original runs.
            int participatingPlayers = Run.instance ? Run.instance.participatingPlayerCount : 0;
            if(participatingPlayers <= 1 || IsValidPickup(GetShardStormPickup()))
            {
                return true;
            }
            // The boxed field value is unboxed as a PickupIndex, so the field must hold exactly
            // that type.
            PickupIndex pickupIndex = (PickupIndex)dropField.GetValue(__instance);
            // An invalid drop or a missing victim body spawns nothing and still skips the
            // original.
            if(!IsValidPickup(pickupIndex) || damageReport?.victimBody == null)
            {
                return false;
            }
            // The base launch velocity is 40 up and 5 forward, yawed by a random whole number of
            // degrees from 0 to 359.
            Vector3 spawnVector = Quaternion.AngleAxis(Random.Range(0, 360), Vector3.up) * (Vector3.up * 40f + Vector3.forward * 5f);
            // For example, 4 players give a 90 degree step, so droplets fly out at yaw r, r+90,
            // r+180 and r+270.
            Quaternion rotation = Quaternion.AngleAxis(360f / participatingPlayers, Vector3.up);
            for(int i = 0; i < participatingPlayers; i++)
            {
                PickupDropletController.CreatePickupDroplet(new UniquePickup(pickupIndex), damageReport.victimBody.corePosition, spawnVector);
                spawnVector = rotation * spawnVector;
            }
            return false;
        }

        static PickupIndex GetShardStormPickup()
        {
            object itemDef = shardStormField.GetValue(null);
            // A missing or destroyed ItemDef gives PickupIndex.none, which IsValidPickup rejects.
            return itemDef is ItemDef def && def ? PickupCatalog.FindPickupIndex(def.itemIndex) : PickupIndex.none;
        }

        static bool IsValidPickup(PickupIndex pickupIndex)
        {
            // A pickup is valid only if it is not none and PickupCatalog has a definition for it.
            return pickupIndex != PickupIndex.none && PickupCatalog.GetPickupDef(pickupIndex) != null;
        }
    }
}
