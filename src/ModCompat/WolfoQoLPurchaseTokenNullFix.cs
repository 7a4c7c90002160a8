/*
 * Prefix on WolfoQoL's PurchaseTokenOverwrite.OnEnable. It reads the private displayNameToken
 * field through Harmony's triple-underscore field injection and skips OnEnable while that field is
 * null.
 */
using System.Reflection;
using HarmonyLib;

namespace BaseGameFixes.Patches.ModCompat {
    // Skip WolfoQoL's PurchaseTokenOverwrite.OnEnable while its displayNameToken is null.
    [HarmonyPatch]
    internal static class WolfoQoLPurchaseTokenNullFix {
        private static MethodBase TargetMethod() {
            return ModCompat.FindMethod(ModCompat.WolfoQoL, "WolfoQoL_Client.Text.PurchaseTokenOverwrite", "OnEnable");
        }

        private static bool Prepare() {
            return TargetMethod() != null;
        }

        private static bool Prefix(string ___displayNameToken) {
            return ___displayNameToken != null;
        }
    }
}
