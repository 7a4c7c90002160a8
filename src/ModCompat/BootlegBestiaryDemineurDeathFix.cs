/*
 * Before each FixedUpdate of the BootlegBestiary Demineur death state, forces its private
 * helmetImpact flag to true whenever its private headTransform is null or destroyed; Prepare skips
 * the class when the state method cannot be found.
 */
using HarmonyLib;
using System.Reflection;
using UnityEngine;

namespace BaseGameFixes.Patches.ModCompat
{
    [HarmonyPatch]
    static class BootlegBestiaryDemineurDeathFix
    {
        static MethodBase TargetMethod()
        {
            return ModCompat.FindMethod(
                ModCompat.BootlegBestiary,
                "BootlegBestiary.Demineur.EntityStates.Death",
                "FixedUpdate");
        }

        static bool Prepare()
        {
            return TargetMethod() != null;
        }

        static void Prefix(Transform ___headTransform, ref bool ___helmetImpact)
        {
            if (!___headTransform)
            {
                ___helmetImpact = true;
            }
        }
    }
}
