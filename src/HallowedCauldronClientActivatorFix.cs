using HarmonyLib;
using EntityStates.HallowedCauldron;
using RoR2;
using UnityEngine.Networking;

namespace BaseGameFixes.Patches
{
    //cauldron's activator can be null client-side on weird shit like singleplayer on a second controller
    //causes a flood of exceptions (1 per frame) in the log when using it
    [HarmonyPatch(typeof(DrainingItems), nameof(DrainingItems.CheckIfDoneDraining))]
    static class HallowedCauldronClientActivatorFix
    {
        static bool Prefix(DrainingItems __instance, ref bool __result)
        {
            // Without an activator, the server treats draining as done and clients treat it as not
            // done.
            if (__instance.activator) return true;
            __result = NetworkServer.active;
            return false;
        }
    }
}
