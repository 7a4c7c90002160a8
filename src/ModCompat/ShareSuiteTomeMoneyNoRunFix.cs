using System.Reflection;
using HarmonyLib;
using RoR2;

namespace BaseGameFixes.Patches.ModCompat
{
    [HarmonyPatch]
    static class ShareSuiteTomeMoneyNoRunFix
    {
        static MethodBase TargetMethod()
        {
            return ModCompat.FindMethod(ModCompat.ShareSuite, "ShareSuite.MoneySharingHooks",
                "ShareTomeMoney");
        }

        static bool Prepare() => TargetMethod() != null;

        // This hook reads Run.instance, so it's skipped when there is no run.
        static bool Prefix()
        {
            // The Unity bool test on Run.instance is the Prefix result, so false skips the hook.
            return Run.instance;
        }
    }
}
