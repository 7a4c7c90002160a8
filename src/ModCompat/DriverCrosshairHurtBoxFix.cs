/*
 * Rewrites DynamicCrosshair.Simulate, found through ModCompat.Driver, so that the first
 * healthComponent.body.teamComponent.teamIndex chain becomes one call to GetTeamIndex. The
 * transpiler looks for a three-instruction sequence: a field load of body followed by the two
 * property getters. It swaps the first instruction for the call and turns the other two into
 * no-ops, so the stack still ends with a single TeamIndex.
 */
using RoR2;
using HarmonyLib;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;

namespace BaseGameFixes.Patches.ModCompat
{
    [HarmonyPatch]
    static class DriverCrosshairHurtBoxFix
    {
        static MethodBase TargetMethod()
        {
            return ModCompat.FindMethod(
                ModCompat.Driver,
                "RobDriver.Modules.Components.UI.DynamicCrosshair",
                "Simulate");
        }

        static bool Prepare()
        {
            return TargetMethod() != null;
        }

        static IEnumerable<CodeInstruction> Transpiler(IEnumerable<CodeInstruction> instructions)
        {
            var body = AccessTools.Field(typeof(HealthComponent), nameof(HealthComponent.body));
            var teamComponent = AccessTools.PropertyGetter(typeof(CharacterBody), nameof(CharacterBody.teamComponent));
            var teamIndex = AccessTools.PropertyGetter(typeof(TeamComponent), nameof(TeamComponent.teamIndex));
            var replacement = AccessTools.Method(typeof(DriverCrosshairHurtBoxFix), nameof(GetTeamIndex));

            var list = new List<CodeInstruction>(instructions);
            // The bound Count - 2 keeps i + 2 inside the list, and only the first match is
            // rewritten because the method returns right after it.
            for (int i = 0; i < list.Count - 2; i++)
            {
                if (list[i].LoadsField(body) && list[i + 1].Calls(teamComponent) && list[i + 2].Calls(teamIndex))
                {
                    // MoveLabelsFrom keeps any branch that targeted the field load landing on the
                    // new call; the no-ops keep their own labels because they are edited in place.
                    list[i] = new CodeInstruction(OpCodes.Call, replacement).MoveLabelsFrom(list[i]);
                    for (int replaced = i + 1; replaced <= i + 2; replaced++)
                    {
                        list[replaced].opcode = OpCodes.Nop;
                        list[replaced].operand = null;
                    }
                    return list;
                }
            }

            Log.Warning("Could not find healthComponent.body.teamComponent.teamIndex in Driver DynamicCrosshair.Simulate");
            return list;
        }

        /// <summary>
        /// Returns TeamIndex.None when the health component, its body or the body's team component
        /// is null or destroyed.
        /// </summary>
        static TeamIndex GetTeamIndex(HealthComponent healthComponent)
        {
            var characterBody = healthComponent ? healthComponent.body : null;
            return characterBody && characterBody.teamComponent ? characterBody.teamComponent.teamIndex : TeamIndex.None;
        }
    }
}
