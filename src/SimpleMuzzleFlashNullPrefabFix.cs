using HarmonyLib;
using RoR2;
using UnityEngine;

namespace BaseGameFixes.Patches
{
    //can result in render errors if a muzzle flash with a null prefab is called
    [HarmonyPatch(typeof(EffectManager), nameof(EffectManager.SimpleMuzzleFlash))]
    static class SimpleMuzzleFlashNullPrefabFix
    {
        static bool Prefix(GameObject effectPrefab)
        {
            // A null or destroyed prefab skips the muzzle flash entirely.
            return effectPrefab;
        }
    }
}
