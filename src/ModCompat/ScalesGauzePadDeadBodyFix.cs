using System.Reflection;
using HarmonyLib;

namespace BaseGameFixes.Patches.ModCompat
{
    [HarmonyPatch]
    static class ScalesGauzePadDeadBodyFix
    {
        static MethodBase TargetMethod()
        {
            return ModCompat.FindMethod(ModCompat.ScalesAsclepius, "ScalesAsclepius.GauzePadHooks", "AddHealFromDebuff");
        }

        static bool Prepare() => TargetMethod() != null;

        // The hook has no missing body check, so it's skipped for a missing or destroyed body.
        static bool Prefix(RoR2.CharacterBody self)
        {
            // The Unity bool test makes a destroyed body count as missing too.
            return self;
        }
    }
}
