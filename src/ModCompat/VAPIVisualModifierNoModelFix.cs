/*
 * Prefix on VarianceAPI's ApplyVisualModifiers. When the characterModel argument is null or
 * destroyed, it reports no mesh replacements, returns a null disposable and skips the original.
 * Otherwise the original runs unchanged.
 */
using System;
using System.Reflection;
using HarmonyLib;
using RoR2;
using UnityEngine.Networking;

namespace BaseGameFixes.Patches.ModCompat {
    // Skip VAPI's ApplyVisualModifiers when there is no CharacterModel, reporting no mesh
    // replacements and returning no disposable.
    [HarmonyPatch]
    internal static class VAPIVisualModifierNoModelFix {
        private static MethodBase TargetMethod() {
            return ModCompat.FindMethod(ModCompat.VarianceAPI, "VAPI.CharacterVariantVisualModifier", "ApplyVisualModifiers");
        }

        private static bool Prepare() {
            return TargetMethod() != null;
        }

        private static bool Prefix(CharacterModel characterModel, ref bool appliedMeshReplacements, ref IDisposable __result) {
            if (characterModel) {
                return true;
            }

            // The ref argument has to be set here, because the original method no longer runs to
            // write it.
            appliedMeshReplacements = false;
            __result = null;
            return false;
        }
    }
}
