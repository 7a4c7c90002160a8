/*
 * Prefix on Starstorm2's TrySpawnBomb that receives the victimBody argument, matched by parameter
 * name, and skips the method unless that body is a live object.
 */
using System.Reflection;
using HarmonyLib;
using RoR2;
using UnityEngine;

namespace BaseGameFixes.Patches.ModCompat {
    // Skip SS2's StickyOverloaderController.TrySpawnBomb when the victim body no longer exists.
    [HarmonyPatch]
    internal static class SS2StickyOverloaderDeadVictimFix {
        private static MethodBase TargetMethod() {
            return ModCompat.FindMethod(ModCompat.Starstorm2, "SS2.Components.StickyOverloaderController", "TrySpawnBomb");
        }

        private static bool Prepare() {
            return TargetMethod() != null;
        }

        private static bool Prefix(CharacterBody victimBody) {
            // CharacterBody converts to bool through Unity's implicit operator, so a destroyed
            // body also returns false and no bomb is spawned.
            return victimBody;
        }
    }
}
