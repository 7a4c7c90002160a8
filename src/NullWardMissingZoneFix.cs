using System.Collections.Generic;
using EntityStates.Missions.Arena.NullWard;
using HarmonyLib;
using RoR2;
using UnityEngine;

namespace BaseGameFixes.Patches
{
    //prevents spamming the log
    [HarmonyPatch(typeof(Off), nameof(Off.OnEnter))]
    static class NullWardMissingZoneFix
    {
        static readonly HashSet<int> reportedObjects = new HashSet<int>();

        static bool Prefix(Off __instance)
        {
            var outer = __instance.outer;
            // States with no outer machine are left to the original.
            if (!outer || outer.GetComponent<SphereZone>()) return true;

            // Warns once per ward game object; later entries are skipped silently.
            if (reportedObjects.Add(__instance.outer.gameObject.GetInstanceID()))
                Log.Warning($"Skipped NullWard Off state on '{__instance.outer.name}', it has no SphereZone.");
            return false;
        }
    }
}
