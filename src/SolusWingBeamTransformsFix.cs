/*
 * Skips SolusWingOverheatBeamBaseState.UpdateBeamTransforms whenever the state's beam VFX instance
 * or muzzle transform is null or destroyed. The two properties are read through delegates built
 * once from their getters, and the prefix calls them with the state instance as the first
 * argument.
 */
using EntityStates.SolusWing;
using RoR2;
using HarmonyLib;
using UnityEngine;

namespace BaseGameFixes.Patches
{
    [HarmonyPatch(typeof(SolusWingOverheatBeamBaseState), nameof(SolusWingOverheatBeamBaseState.UpdateBeamTransforms))]
    static class SolusWingBeamTransformsFix
    {
        static readonly System.Func<SolusWingOverheatBeamBaseState, GameObject> getBeamVfxInstance =
            AccessTools.MethodDelegate<System.Func<SolusWingOverheatBeamBaseState, GameObject>>(
                AccessTools.PropertyGetter(typeof(SolusWingOverheatBeamBaseState), nameof(SolusWingOverheatBeamBaseState.beamVfxInstance)));
        static readonly System.Func<SolusWingOverheatBeamBaseState, Transform> getMuzzleTransform =
            AccessTools.MethodDelegate<System.Func<SolusWingOverheatBeamBaseState, Transform>>(
                AccessTools.PropertyGetter(typeof(SolusWingOverheatBeamBaseState), nameof(SolusWingOverheatBeamBaseState.muzzleTransform)));

        static bool Prefix(SolusWingOverheatBeamBaseState __instance)
        {
            // Returning false makes Harmony skip the original; both values go through Unity's
            // object truth test, so destroyed objects count as absent.
            return getBeamVfxInstance(__instance) && getMuzzleTransform(__instance);
        }
    }
}
