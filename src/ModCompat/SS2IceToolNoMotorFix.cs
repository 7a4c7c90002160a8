using System.Reflection;
using HarmonyLib;

namespace BaseGameFixes.Patches.ModCompat
{
    [HarmonyPatch]
    static class SS2IceToolNoMotorFix
    {
        static MethodBase TargetMethod()
        {
            return ModCompat.FindMethod(ModCompat.Starstorm2, "SS2.Items.IceTool+IceToolBodyBehavior", "Start");
        }

        static bool Prepare() => TargetMethod() != null;

        // Start is skipped for a missing body or a body without a character motor.
        static bool Prefix(RoR2.Items.BaseItemBodyBehavior __instance)
        {
            // The Unity bool test on the result also rejects a destroyed motor, so false skips
            // Start.
            return __instance.body && __instance.body.characterMotor;
        }
    }
}
