/*
 * Runs ahead of DumbProjectileStickHelper.CallRpcEnableShard from ModCompat.EnemiesReturns and
 * lets it proceed only while NetworkServer.active is true, so on a client without a server the
 * call is skipped entirely.
 */
using HarmonyLib;
using System.Reflection;
using UnityEngine.Networking;

namespace BaseGameFixes.Patches.ModCompat
{
    [HarmonyPatch]
    static class EnemiesReturnsShardRpcFix
    {
        static MethodBase TargetMethod()
        {
            return ModCompat.FindMethod(
                ModCompat.EnemiesReturns,
                "EnemiesReturns.Behaviors.DumbProjectileStickHelper",
                "CallRpcEnableShard");
        }

        static bool Prepare()
        {
            return TargetMethod() != null;
        }

        static bool Prefix()
        {
            return NetworkServer.active;
        }
    }
}
