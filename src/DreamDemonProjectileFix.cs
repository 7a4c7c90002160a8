using HarmonyLib;
using RoR2.Projectile;
using System;
using UnityEngine;

namespace BaseGameFixes.Patches
{
    [HarmonyPatch(typeof(DreamDemonProjectileController), "SetGrowthLevel")]
    static class DreamDemonProjectileFix
    {
        //fixes:
        // System.ArgumentException: Object of type 'UnityEngine.MeshRenderer' has been destroyed but you are still trying to access it.

        static void Prefix(ref Renderer[] ___growthColorRenderers)
        {
            // A null array becomes empty so the original loop runs zero times instead of throwing.
            if (___growthColorRenderers == null)
            {
                ___growthColorRenderers = Array.Empty<Renderer>();
                return;
            }

            foreach (var r in ___growthColorRenderers)
            {
                if (!r)
                {
                    // Rebuilding only on the first destroyed entry leaves the array untouched in
                    // the common case where every renderer is alive.
                    ___growthColorRenderers = Array.FindAll(___growthColorRenderers, r => r);
                    return;
                }
            }          
        }
    }
}
