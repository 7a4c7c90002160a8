/*
 * Runs ServerRng.Transpile on up to three SS2 methods. TargetMethods drops any that FindMethod
 * cannot resolve, and Prepare skips the class when none remain. Harmony passes each patched method
 * as __originalMethod, so the shared transpiler knows which one it is rewriting.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using HarmonyLib;
using RoR2;

namespace BaseGameFixes.Patches.ModCompat
{
    // These SS2 methods roll random values on clients too. Their rolls are rewritten by ServerRng.Transpile.
    [HarmonyPatch]
    static class SS2ClientRunRngFix
    {
        static IEnumerable<MethodBase> TargetMethods()
        {
            return new[]
            {
                ModCompat.FindMethod(ModCompat.Starstorm2, "SS2.Components.StormController", "Start"),
                ModCompat.FindMethod(ModCompat.Starstorm2, "SS2.Components.StarstormBehavior", "Start"),
                ModCompat.FindMethod(ModCompat.Starstorm2, "SS2.Items.ItemOnEliteKill+<>c", "<Initialize>b__5_0")
            }.Where(method => method != null);
        }

        /// <summary>
        /// TargetMethods runs again here, but FindMethod's cache returns the same results and logs
        /// each missing-method warning only once.
        /// </summary>
        static bool Prepare() => TargetMethods().Any();

        static IEnumerable<CodeInstruction> Transpiler(IEnumerable<CodeInstruction> instructions, MethodBase __originalMethod)
        {
            return ServerRng.Transpile(instructions, __originalMethod);
        }
    }
}
