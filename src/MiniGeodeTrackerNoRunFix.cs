using EntityStates.Missions.MiniGeodeTracker;
using HarmonyLib;
using RoR2;
using UnityEngine.Networking;

namespace BaseGameFixes.Patches
{
    [HarmonyPatch(typeof(Listening), nameof(Listening.FixedUpdate))]
    static class MiniGeodeTrackerNoRunFix
    {
        static bool Prefix()
        {
            // Clients always run the state; the server skips it while no run exists.
            return !NetworkServer.active || Run.instance;
        }
    }
}
