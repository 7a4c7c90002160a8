/*
 * Hands the IL of VultureFightOverride.Start, together with the method being rewritten, to
 * ServerRng.Transpile and returns whatever instruction sequence that produces.
 */
using HarmonyLib;
using RoR2;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

namespace BaseGameFixes.Patches
{
    [HarmonyPatch(typeof(VultureFightOverride), nameof(VultureFightOverride.Start))]
    static class VultureFightOverrideClientRngFix
    {
        static IEnumerable<CodeInstruction> Transpiler(IEnumerable<CodeInstruction> instructions, MethodBase __originalMethod)
        {
            return ServerRng.Transpile(instructions, __originalMethod);
        }
    }
}
