using HarmonyLib;
using RoR2;
using UnityEngine;

namespace BaseGameFixes.Patches
{
    [HarmonyPatch(typeof(EventLockableInteractable), "GetGameObject")]
    static class EventLockableDestroyedFix
    {
        static bool Prefix(EventLockableInteractable __instance, ref GameObject __result)
        {
            // A destroyed or null instance yields a null game object instead of reaching into it.
            if (__instance) return true;

            __result = null;
            return false;
        }
    }
}
