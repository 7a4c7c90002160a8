/*
 * Rewrites Expedition's heatcore achievement equipment check with a Harmony transpiler that runs
 * only when ModCompat.FindMethod resolves the target. The transpiler finds the first equipmentSlot
 * getter followed directly by an equipmentIndex getter and folds the pair into one call to
 * GetEquipmentIndex. That helper reads the slot itself and returns EquipmentIndex.None when it is
 * missing.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using HarmonyLib;
using RoR2;

namespace BaseGameFixes.Patches.ModCompat
{
    [HarmonyPatch]
    static class ExpeditionHeatcoreNoEquipmentSlotFix
    {
        static MethodBase TargetMethod()
        {
            return ModCompat.FindMethod(ModCompat.Expedition, "ExpeditionDemo.HeatcoreAchievement+HeatcoreAchievementTracker",
                "CheckCharacterEquip");
        }

        /// <summary>
        /// When Prepare returns false, Harmony skips this class, so nothing is patched if
        /// Expedition is absent or the method was not found.
        /// </summary>
        static bool Prepare() => TargetMethod() != null;

        // Expedition checks the equipped index with body.equipmentSlot.equipmentIndex, which throws when the
        // body has no equipment slot. Such bodies now read as having no equipment.
        static IEnumerable<CodeInstruction> Transpiler(IEnumerable<CodeInstruction> instructions)
        {
            MethodInfo getEquipmentSlot = AccessTools.PropertyGetter(typeof(CharacterBody), nameof(CharacterBody.equipmentSlot));
            MethodInfo getEquipmentIndex = AccessTools.PropertyGetter(typeof(EquipmentSlot), nameof(EquipmentSlot.equipmentIndex));
            MethodInfo helper = AccessTools.Method(typeof(ExpeditionHeatcoreNoEquipmentSlotFix), nameof(GetEquipmentIndex));
            List<CodeInstruction> codes = new List<CodeInstruction>(instructions);
            for(int i = 0; i < codes.Count - 1; i++)
            {
                if(codes[i].Calls(getEquipmentSlot) && codes[i + 1].Calls(getEquipmentIndex))
                {
                    // The helper pops the CharacterBody that the slot getter would have popped and
                    // pushes an EquipmentIndex, as the pair did, so the stack stays balanced.
                    // Moving the labels keeps branches that targeted the getter landing on the
                    // helper.
                    codes[i] = new CodeInstruction(OpCodes.Call, helper).MoveLabelsFrom(codes[i]);
                    // Turning the second getter into a Nop keeps the instruction count and any
                    // labels on it intact.
                    codes[i + 1].opcode = OpCodes.Nop;
                    codes[i + 1].operand = null;
                    // Only the first matching pair is rewritten.
                    return codes;
                }
            }
            Log.Warning("Could not find equipmentSlot.equipmentIndex in Expedition HeatcoreAchievementTracker.CheckCharacterEquip");
            return codes;
        }

        static EquipmentIndex GetEquipmentIndex(CharacterBody body)
        {
            EquipmentSlot equipmentSlot = body.equipmentSlot;
            // Unity's bool conversion is false for a missing or destroyed slot, which both give
            // EquipmentIndex.None.
            return equipmentSlot ? equipmentSlot.equipmentIndex : EquipmentIndex.None;
        }
    }
}
