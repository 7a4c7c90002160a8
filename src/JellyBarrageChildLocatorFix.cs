using System.Collections.Generic;
using System.Reflection.Emit;
using EntityStates.VagrantMonster.Weapon;
using HarmonyLib;
using RoR2;
using UnityEngine;

namespace BaseGameFixes.Patches
{
    [HarmonyPatch(typeof(JellyBarrage), nameof(JellyBarrage.FixedUpdate))]
    static class JellyBarrageChildLocatorFix
    {
        static IEnumerable<CodeInstruction> Transpiler(IEnumerable<CodeInstruction> instructions)
        {
            var original = AccessTools.Method(typeof(ChildLocator), nameof(ChildLocator.FindChild), new[] { typeof(string) });
            var replacement = AccessTools.Method(typeof(JellyBarrageChildLocatorFix), nameof(SafeFindChild));
            var patched = false;

            // Every FindChild call in the method is swapped, not just the first.
            foreach (var instruction in instructions)
            {
                if (instruction.Calls(original))
                {
                    // The static helper takes the locator as its first argument, matching the
                    // stack of the instance call.
                    instruction.opcode = OpCodes.Call;
                    instruction.operand = replacement;
                    patched = true;
                }

                // Yielded after rewriting so each instruction is emitted exactly once.
                yield return instruction;
            }

            // Runs only once the caller has enumerated all instructions.
            if (!patched)
                Log.Warning("Could not find ChildLocator.FindChild call in JellyBarrage.FixedUpdate");
        }

        static Transform SafeFindChild(ChildLocator childLocator, string childName)
        {
            // A destroyed locator gives no child rather than an exception.
            return childLocator ? childLocator.FindChild(childName) : null;
        }
    }
}
