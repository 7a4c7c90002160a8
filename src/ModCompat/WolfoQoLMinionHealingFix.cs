/*
 * Transpiles WolfoQoL's minion-healing handler inside ExtraStatsTracking. It prepends IL that
 * reads the HealMessage argument's target field. When that field is null, the handler returns at
 * once; otherwise it jumps to the original first instruction and runs unchanged.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using HarmonyLib;
using RoR2;

namespace BaseGameFixes.Patches.ModCompat {
    // Make WolfoQoL's minion healing tracker return early when the heal message has no target.
    [HarmonyPatch]
    internal static class WolfoQoLMinionHealingFix {
        private static MethodBase TargetMethod() {
            return ModCompat.FindMethod(
                ModCompat.WolfoQoL,
                "WolfoQoL_Client.DeathScreen.ExtraStatsTracking+<>c",
                "<Track_MinionHealing>b__6_0");
        }

        private static bool Prepare() {
            return TargetMethod() != null;
        }

        private static IEnumerable<CodeInstruction> Transpiler(
            IEnumerable<CodeInstruction> instructions,
            MethodBase original,
            ILGenerator generator) {
            // The field is resolved by reflection on the nested HealMessage type. If it isn't
            // found, the method is returned unpatched with a warning.
            var target = AccessTools.Field(AccessTools.Inner(typeof(HealthComponent), nameof(HealthComponent.HealMessage)), "target");
            var list = new List<CodeInstruction>(instructions);
            if (target == null || list.Count == 0) {
                Log.Warning("Could not patch WolfoQoL minion healing tracking, HealthComponent.HealMessage.target wasn't found");
                return list;
            }

            // In an instance method argument 0 is this, so the message is argument 1; a static
            // method receives it in argument 0.
            var loadMessage = original.IsStatic ? OpCodes.Ldarg_0 : OpCodes.Ldarg_1;
            var continueTracking = generator.DefineLabel();
            // The label is attached to the old first instruction before the insert, so after the
            // five new instructions are placed ahead of it, brtrue still lands on the original
            // start.
            list[0].labels.Add(continueTracking);
            // Return early when the message has no target; every other message keeps the
            // original tracking.
            list.InsertRange(0, new[] {
                new CodeInstruction(loadMessage),
                new CodeInstruction(OpCodes.Ldfld, target),
                new CodeInstruction(OpCodes.Brtrue, continueTracking),
                new CodeInstruction(loadMessage),
                new CodeInstruction(OpCodes.Ret)
            });
            // The early exit loads the message again before ret, so the handler returns the
            // message it was given as its result.
            return list;
        }
    }
}
