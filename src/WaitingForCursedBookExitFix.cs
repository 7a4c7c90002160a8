/*
 * Rewrites WaitingForCursedBook.OnExit so that reading WakeController.getCursedBookObjective and
 * setting its enabled flag tolerate a null controller or objective. The transpiler finds the first
 * load of that field and the first Behaviour.enabled setter at or after it. It replaces the load
 * with GetObjective and the setter with SetEnabled; both wrappers take the same stack arguments as
 * the instructions they replace.
 */
using EntityStates.VultureHunter.Body;
using EntityStates.Wake;
using HarmonyLib;
using RoR2;
using System.Collections.Generic;
using System.Reflection.Emit;
using UnityEngine;

namespace BaseGameFixes.Patches
{
    [HarmonyPatch(typeof(WaitingForCursedBook), nameof(WaitingForCursedBook.OnExit))]
    static class WaitingForCursedBookExitFix
    {
        static IEnumerable<CodeInstruction> Transpiler(IEnumerable<CodeInstruction> instructions)
        {
            var objectiveField = AccessTools.Field(typeof(WakeController), nameof(WakeController.getCursedBookObjective));
            var setEnabled = AccessTools.PropertySetter(typeof(Behaviour), nameof(Behaviour.enabled));

            var list = new List<CodeInstruction>(instructions);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].LoadsField(objectiveField))
                {
                    // FindIndex starts at the field load itself; when no setter follows, the loop
                    // breaks and falls through to the warning without changing anything.
                    int setEnabledIndex = list.FindIndex(i, c => c.Calls(setEnabled));
                    if (setEnabledIndex < 0)
                    {
                        break;
                    }

                    list[i] = new CodeInstruction(OpCodes.Call, AccessTools.Method(
                            typeof(WaitingForCursedBookExitFix), nameof(GetObjective)))
                        .MoveLabelsFrom(list[i]);
                    // The setter is an instance method, so the Behaviour receiver and the bool
                    // already on the stack become SetEnabled's two arguments; a null objective
                    // from GetObjective then ends as a no-op.
                    list[setEnabledIndex] = new CodeInstruction(OpCodes.Call, AccessTools.Method(
                            typeof(WaitingForCursedBookExitFix), nameof(SetEnabled)))
                        .MoveLabelsFrom(list[setEnabledIndex]);
                    return list;
                }
            }

            Log.Warning("Could not find getCursedBookObjective access in WaitingForCursedBook.OnExit");
            return list;
        }

        /// <summary>
        /// Takes the WakeController the field load would have consumed and yields null when it is
        /// null or destroyed.
        /// </summary>
        static GenericObjectiveProvider GetObjective(WakeController wakeController)
        {
            return wakeController ? wakeController.getCursedBookObjective : null;
        }

        static void SetEnabled(Behaviour behaviour, bool enabled)
        {
            if (behaviour)
            {
                behaviour.enabled = enabled;
            }
        }
    }
}
