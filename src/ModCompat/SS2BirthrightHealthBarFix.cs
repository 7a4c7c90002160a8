/*
 * Swaps each call to Inventory.GetItemCountEffective(ItemDef) in SS2's Birthright health bar hook
 * for SafeGetItemCountEffective. The static helper takes the inventory as its first parameter, so
 * the stack (inventory, itemDef, then an int result) matches the instance call exactly.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using HarmonyLib;
using RoR2;

namespace BaseGameFixes.Patches.ModCompat
{
    [HarmonyPatch]
    static class SS2BirthrightHealthBarFix
    {
        static MethodBase TargetMethod()
        {
            return ModCompat.FindMethod(ModCompat.Starstorm2, "SS2.Items.BirthrightChimeraHelper",
                "HealthBarOnUpdateBarInfos");
        }

        static bool Prepare() => TargetMethod() != null;

        // Birthright's health bar hook counts items on an inventory without a null check. Every
        // Inventory.GetItemCountEffective call in it now returns 0 for a missing inventory.
        static IEnumerable<CodeInstruction> Transpiler(IEnumerable<CodeInstruction> instructions)
        {
            // Only the overload with a single ItemDef parameter is matched. Calls to other
            // overloads are left as they are.
            MethodInfo original = AccessTools.Method(typeof(Inventory), nameof(Inventory.GetItemCountEffective), new[]{ typeof(ItemDef) });
            MethodInfo replacement = AccessTools.Method(typeof(SS2BirthrightHealthBarFix), nameof(SafeGetItemCountEffective));
            bool patched = false;
            foreach(CodeInstruction code in instructions)
            {
                if(code.Calls(original))
                {
                    // The instance call becomes a static call, which takes the inventory as an
                    // ordinary argument and allows it to be null.
                    code.opcode = OpCodes.Call;
                    code.operand = replacement;
                    patched = true;
                }
                // Because the instructions are yielded lazily, the warning below runs only after
                // Harmony has enumerated every instruction.
                yield return code;
            }
            if(!patched)
            {
                Log.Warning("Could not find Inventory.GetItemCountEffective call in SS2 BirthrightChimeraHelper");
            }
        }

        static int SafeGetItemCountEffective(Inventory inventory, ItemDef itemDef)
        {
            // A missing or destroyed inventory counts as 0 items.
            return inventory ? inventory.GetItemCountEffective(itemDef) : 0;
        }
    }
}
