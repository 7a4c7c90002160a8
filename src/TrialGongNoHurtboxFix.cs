/*
 * Lends TrialGongInteraction.OnIncomingDamageServer the gong's mainHurtBox when damage arrives
 * without an inflicted hurt box, and takes it back afterwards. The prefix records in __state
 * whether it made the swap. The finalizer runs even when the original throws; it clears the hurt
 * box again and passes any exception on unchanged.
 */
using HarmonyLib;
using RoR2;

namespace BaseGameFixes.Patches
{
    // OnIncomingDamageServer can be called with a null DamageInfo.inflictedHurtbox.
    [HarmonyPatch(typeof(TrialGongInteraction), nameof(TrialGongInteraction.OnIncomingDamageServer))]
    static class TrialGongNoHurtboxFix
    {
        static void Prefix(TrialGongInteraction __instance, DamageInfo damageInfo, out bool __state)
        {
            __state = !damageInfo.inflictedHurtbox && __instance.mainHurtBox;
            if (__state)
            {
                damageInfo.inflictedHurtbox = __instance.mainHurtBox;
            }
        }

        static System.Exception Finalizer(DamageInfo damageInfo, bool __state, System.Exception __exception)
        {
            if (__state)
            {
                damageInfo.inflictedHurtbox = null;
            }
            return __exception;
        }
    }
}
