/*
 * Before SpecialObjectAttributes.Start, removes null and destroyed GameObjects from its private
 * collisionToDisable and objectsToDetach lists, which Harmony injects through the
 * triple-underscore parameters; null lists are skipped.
 */
using HarmonyLib;
using RoR2;
using System.Collections.Generic;
using UnityEngine;

namespace BaseGameFixes.Patches
{
    [HarmonyPatch(typeof(SpecialObjectAttributes), nameof(SpecialObjectAttributes.Start))]
    static class SpecialObjectAttributesStartFix
    {
        static void Prefix(List<GameObject> ___collisionToDisable, List<GameObject> ___objectsToDetach)
        {
            ___collisionToDisable?.RemoveAll(o => !o);
            ___objectsToDetach?.RemoveAll(o => !o);
        }
    }
}
