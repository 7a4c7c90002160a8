using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using HarmonyLib;
using RoR2;
using UnityEngine;

namespace BaseGameFixes.Patches.ModCompat {
    // Replace the body.hurtBoxGroup.hurtBoxes[index] lookups in SS2's
    // StickyOverloaderController.Update with an accessor that returns null when the body,
    // its hurtbox group or the index is missing.
    [HarmonyPatch]
    internal static class SS2StickyOverloaderHurtBoxFix {
        private static MethodBase TargetMethod() {
            return ModCompat.FindMethod(ModCompat.Starstorm2, "SS2.Components.StickyOverloaderController", "Update");
        }

        private static bool Prepare() {
            return TargetMethod() != null;
        }

        /// <summary>
        /// Every match of hurtBoxGroup getter, hurtBoxes load, two more instructions, then
        /// ldelem.ref is rewritten, not just the first.
        /// </summary>
        private static IEnumerable<CodeInstruction> Transpiler(IEnumerable<CodeInstruction> instructions) {
            var hurtBoxGroup = AccessTools.PropertyGetter(typeof(CharacterBody), nameof(CharacterBody.hurtBoxGroup));
            var hurtBoxes = AccessTools.Field(typeof(HurtBoxGroup), nameof(HurtBoxGroup.hurtBoxes));
            var getHurtBox = AccessTools.Method(typeof(SS2StickyOverloaderHurtBoxFix), nameof(GetHurtBox));
            var list = new List<CodeInstruction>(instructions);
            int patched = 0;

            // Stops four short of the end so list[i + 4] stays in range.
            for (int i = 0; i < list.Count - 4; i++) {
                if (!list[i].Calls(hurtBoxGroup) || !list[i + 1].LoadsField(hurtBoxes) || list[i + 4].opcode != OpCodes.Ldelem_Ref) {
                    continue;
                }

                // Turn the group and field loads into nops so jump targets stay in place,
                // and replace the array load with the safe accessor.
                list[i].opcode = OpCodes.Nop;
                list[i].operand = null;
                list[i + 1].opcode = OpCodes.Nop;
                list[i + 1].operand = null;
                // With both loads gone, the body and the value pushed by the two instructions in
                // between become GetHurtBox's arguments.
                list[i + 4].opcode = OpCodes.Call;
                list[i + 4].operand = getHurtBox;
                patched++;
            }

            // An unmatched Update stays unpatched but still runs, and only this warning reports
            // it.
            if (patched == 0) {
                Log.Warning("Could not find hurtBoxGroup lookup in SS2 StickyOverloaderController.Update");
            }

            return list;
        }

        /// <summary>
        /// A negative or out-of-range index gives null instead of throwing. For example, index 3 on
        /// a 3-element array returns null.
        /// </summary>
        private static HurtBox GetHurtBox(CharacterBody body, int index) {
            var group = body && body.hurtBoxGroup ? body.hurtBoxGroup : null;
            var hurtBoxes = group == null ? null : group.hurtBoxes;
            return hurtBoxes == null || index < 0 || index >= hurtBoxes.Length ? null : hurtBoxes[index];
        }
    }
}
