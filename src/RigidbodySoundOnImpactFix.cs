using HarmonyLib;
using RoR2;
using UnityEngine;

namespace BaseGameFixes.Patches
{
    [HarmonyPatch(typeof(RigidbodySoundOnImpact), nameof(RigidbodySoundOnImpact.OnCollisionEnter))]
    static class RigidbodySoundOnImpactFix
    {
        static bool Prefix(RigidbodySoundOnImpact __instance, ref Rigidbody ___rb)
        {
            // Re-reads the rigidbody when the cached one is missing; the impact is skipped if
            // there still is none.
            if (!___rb)
                ___rb = __instance.GetComponent<Rigidbody>();

            return ___rb;
        }
    }
}
