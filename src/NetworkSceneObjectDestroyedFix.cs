using HarmonyLib;
using UnityEngine.Networking;

namespace BaseGameFixes.Patches
{
    [HarmonyPatch(typeof(NetworkServer), nameof(NetworkServer.ValidateSceneObject))]
    static class NetworkSceneObjectDestroyedFix
    {
        static bool Prefix(NetworkIdentity netId, ref bool __result)
        {
            //RoR2.NetworkSceneId.GetForScene threw an ArgumentException
            //'UnityEngine.Transform' has been destroyed but you are still trying to access it
            if (netId) return true;

            // A destroyed identity is reported invalid instead of being passed on.
            __result = false;
            return false;
        }
    }
}
