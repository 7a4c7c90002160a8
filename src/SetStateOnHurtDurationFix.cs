using HarmonyLib;
using RoR2;

namespace BaseGameFixes.Patches
{
    [HarmonyPatch(typeof(SetStateOnHurt), nameof(SetStateOnHurt.GetModifiedDuration))]
    static class SetStateOnHurtDurationFix
    {
        static void Prefix(SetStateOnHurt __instance, ref AlterBuffDuration[] ___buffDurationControllers)
        {
            // Fills the controller array from the object's components when it was never set up.
            if (___buffDurationControllers == null)
                ___buffDurationControllers = __instance.GetComponents<AlterBuffDuration>();
        }
    }
}
