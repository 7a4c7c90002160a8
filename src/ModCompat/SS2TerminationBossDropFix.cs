/*
 * Transpiles Starstorm2's RelicOfTermination.TerminationDeathHook. It finds the first
 * GetComponent<DeathRewards>() call, then the first Unity bool conversion at or after it. It
 * points that conversion at HasBossDropTable, so the check there passes only when the component
 * exists and has a boss drop table.
 */
using System.Collections.Generic;
using System.Reflection;
using HarmonyLib;
using RoR2;
using UnityEngine;

namespace BaseGameFixes.Patches.ModCompat {
    // In SS2's RelicOfTermination.TerminationDeathHook, replace the truth check on the
    // DeathRewards component with one that also requires a boss drop table.
    [HarmonyPatch]
    internal static class SS2TerminationBossDropFix {
        private static MethodBase TargetMethod() {
            return ModCompat.FindMethod(ModCompat.Starstorm2, "SS2.Items.RelicOfTermination", "TerminationDeathHook");
        }

        private static bool Prepare() {
            return TargetMethod() != null;
        }

        private static IEnumerable<CodeInstruction> Transpiler(IEnumerable<CodeInstruction> instructions) {
            var getDeathRewards = AccessTools.Method(typeof(Component), nameof(Component.GetComponent), System.Type.EmptyTypes, new[] { typeof(DeathRewards) });
            var implicitBool = AccessTools.Method(typeof(Object), "op_Implicit");
            var list = new List<CodeInstruction>(instructions);

            int getIndex = list.FindIndex(c => c.Calls(getDeathRewards));
            // Searching from getIndex ties the match to the conversion after the lookup, not to
            // any earlier one in the method.
            int branchIndex = getIndex < 0 ? -1 : list.FindIndex(getIndex, c => c.Calls(implicitBool));
            if (branchIndex < 0) {
                Log.Warning("Could not find the DeathRewards check in SS2 RelicOfTermination.TerminationDeathHook");
                return list;
            }

            // Only the operand changes; op_Implicit and HasBossDropTable both take one reference
            // and return bool, so the stack stays balanced.
            list[branchIndex].operand = AccessTools.Method(typeof(SS2TerminationBossDropFix), nameof(HasBossDropTable));
            return list;
        }

        private static bool HasBossDropTable(DeathRewards deathRewards) {
            return deathRewards && deathRewards.bossDropTable;
        }
    }
}
