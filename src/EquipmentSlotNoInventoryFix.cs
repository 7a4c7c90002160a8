using HarmonyLib;
using RoR2;
using System.Collections.Generic;
using System.Reflection.Emit;

namespace BaseGameFixes.Patches
{
    [HarmonyPatch(typeof(EquipmentSlot), nameof(EquipmentSlot.MyFixedUpdate))]
    static class EquipmentSlotNoInventoryFix
    {
        static IEnumerable<CodeInstruction> Transpiler(IEnumerable<CodeInstruction> instructions)
        {
            var getter = AccessTools.PropertyGetter(typeof(Inventory), nameof(Inventory.accessibleEquipmentSetCount));
            var replacement = AccessTools.Method(typeof(EquipmentSlotNoInventoryFix), nameof(GetSetCount));

            var codes = new List<CodeInstruction>(instructions);
            foreach (var code in codes)
            {
                // Only the first accessibleEquipmentSetCount call is replaced.
                if (!code.Calls(getter)) continue;

                // The static helper takes the inventory as its argument, so it consumes the same
                // stack value the instance getter did.
                code.opcode = OpCodes.Call;
                code.operand = replacement;

                return codes;
            }

            Log.Warning("Could not find accessibleEquipmentSetCount in EquipmentSlot.MyFixedUpdate");
            return codes;
        }

        static byte GetSetCount(Inventory inventory)
        {
            // With no inventory this reports one equipment set so the update loop still runs once.
            if (!inventory) return 1;
            return inventory.accessibleEquipmentSetCount;
        }
    }
}
