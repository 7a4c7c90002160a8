/*
 * Rewrites MiniMatroyshka.PurchaseInteraction_OnInteractionBegin, found through
 * ModCompat.Augmentum, so that each string.Substring(int, int) call goes through a bounds-checked
 * wrapper. When the requested range does not fit, the wrapper returns the whole input string
 * instead of throwing.
 */
using HarmonyLib;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;

namespace BaseGameFixes.Patches.ModCompat
{
    [HarmonyPatch]
    static class AugmentumMatroyshkaNameFix
    {
        static MethodBase TargetMethod()
        {
            return ModCompat.FindMethod(
                ModCompat.Augmentum,
                "Augmentum.Modules.Pickups.Items.CoreItems.MiniMatroyshka",
                "PurchaseInteraction_OnInteractionBegin");
        }

        static bool Prepare()
        {
            return TargetMethod() != null;
        }

        static IEnumerable<CodeInstruction> Transpiler(IEnumerable<CodeInstruction> instructions)
        {
            var original = AccessTools.Method(typeof(string), nameof(string.Substring),
                new[] { typeof(int), typeof(int) });
            var replacement = AccessTools.Method(typeof(AugmentumMatroyshkaNameFix), nameof(Substring));

            bool patched = false;
            foreach (var instruction in instructions)
            {
                if (instruction.Calls(original))
                {
                    // Substring is an instance method, so the string receiver already on the stack
                    // becomes the wrapper's first argument.
                    instruction.opcode = OpCodes.Call;
                    instruction.operand = replacement;
                    patched = true;
                }

                yield return instruction;
            }

            if (!patched)
            {
                Log.Warning("Could not find Substring call in Augmentum MiniMatroyshka." +
                    "PurchaseInteraction_OnInteractionBegin");
            }
        }

        static string Substring(string value, int startIndex, int length)
        {
            // Example: for "Chest" (length 5), startIndex 0 and length 7 give 7 > 5, so "Chest"
            // comes back unchanged. startIndex 1 and length 3 pass every check and return "hes".
            if (startIndex < 0 || length < 0 || startIndex + length > value.Length)
            {
                return value;
            }

            return value.Substring(startIndex, length);
        }
    }
}
