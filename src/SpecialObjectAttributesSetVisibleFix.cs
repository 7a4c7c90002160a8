/*
 * Before SpecialObjectAttributes.InternalSetVisible runs, strips null and destroyed entries from
 * its renderer, light and pickup display lists so that only live objects remain; a null list is
 * left alone.
 */
using HarmonyLib;
using RoR2;
using UnityEngine;

namespace BaseGameFixes.Patches
{
    [HarmonyPatch(typeof(SpecialObjectAttributes), nameof(SpecialObjectAttributes.InternalSetVisible))]
    static class SpecialObjectAttributesSetVisibleFix
    {
        static void Prefix(SpecialObjectAttributes __instance)
        {
            __instance.renderersToDisable?.RemoveAll(o => !o);
            __instance.lightsToDisable?.RemoveAll(o => !o);
            __instance.pickupDisplaysToDisable?.RemoveAll(o => !o);
        }
    }
}
