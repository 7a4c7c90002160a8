using HarmonyLib;
using RoR2;
using UnityEngine;

namespace BaseGameFixes.Patches
{
    [HarmonyPatch(typeof(EntityStates.SolusAmalgamator.FlamethrowerTurret), nameof(EntityStates.SolusAmalgamator.FlamethrowerTurret.UpdateFlamethrowerRotation))]
    static class SolusFlamethrowerDeadTargetFix
    {
        static bool Prefix(HurtBox ___target)
        {
            // With no target the original runs; with a target it runs only if that target still
            // has a health component and a body.
            return !___target || (___target.healthComponent && ___target.healthComponent.body);
        }
    }
}
