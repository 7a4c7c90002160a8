using HarmonyLib;
using RoR2;
using UnityEngine;

namespace BaseGameFixes.Patches
{
    [HarmonyPatch(typeof(FootstepHandler), nameof(FootstepHandler.Start))]
    static class FootstepDustPrefabFix
    {
        static void Prefix(ref bool ___enableFootstepDust, GameObject ___footstepDustPrefab)
        {
            // Dust is switched off before Start runs so the missing prefab is never used.
            if (___enableFootstepDust && !___footstepDustPrefab)
            {
                ___enableFootstepDust = false;
            }
        }
    }
}
