using HarmonyLib;
using RoR2.Audio;
using System.Collections.Generic;

namespace BaseGameFixes.Patches
{
    [HarmonyPatch(typeof(PointSoundManager), nameof(PointSoundManager.RequestEmitter))]
    static class PointSoundManagerDeadEmitterFix
    {
        static readonly Stack<AkGameObj> emitterPool = AccessTools.StaticFieldRefAccess<Stack<AkGameObj>>(typeof(PointSoundManager), "emitterPool");

        static void Prefix()
        {
            // Destroyed emitters on top of the pool are dropped so the request gets a live one or
            // an empty pool.
            while (emitterPool.Count > 0 && !emitterPool.Peek())
            {
                emitterPool.Pop();
            }
        }
    }
}
