/*
 * Before Tracer.Arrive, when effect pooling is on and the tracer has an effect manager helper but
 * no owning pool, destroys the tracer's GameObject and skips Arrive; in every other case Arrive
 * runs unchanged.
 */
using HarmonyLib;
using RoR2;

namespace BaseGameFixes.Patches
{
    [HarmonyPatch(typeof(Tracer), nameof(Tracer.Arrive))]
    static class TracerNoPoolFix
    {
        /// <summary>
        /// Four underscores: three tell Harmony to inject a private field, and the fourth belongs
        /// to the field name _effectManagerHelper.
        /// </summary>
        static bool Prefix(Tracer __instance, EffectManagerHelper ____effectManagerHelper)
        {
            if (!EffectManager.UsePools || ____effectManagerHelper == null || ____effectManagerHelper.OwningPool != null)
                return true;

            UnityEngine.Object.Destroy(__instance.gameObject);
            return false;
        }
    }
}
