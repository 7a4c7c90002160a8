using System.Collections.Generic;
using System.Reflection.Emit;
using EntityStates.SolusHeart.Death;
using HarmonyLib;
using RoR2;
using UnityEngine;

namespace BaseGameFixes.Patches
{
    //fall continues and waits for an offeringMaster the map event never spawns
    [HarmonyPatch(typeof(SolusHeartDeathSequence.Fall), nameof(SolusHeartDeathSequence.Fall.OnEnter))]
    static class SolusHeartFallOfferingMasterFix
    {
        static IEnumerable<CodeInstruction> Transpiler(IEnumerable<CodeInstruction> instructions)
        {
            var managerField = AccessTools.Field(typeof(SolusHeartDeathSequence), nameof(SolusHeartDeathSequence.manager));
            var implicitBool = AccessTools.Method(typeof(Object), "op_Implicit");

            var codes = new List<CodeInstruction>(instructions);
            // The first bool conversion after the manager field load is the mission controller
            // check.
            var managerIndex = codes.FindIndex(c => c.LoadsField(managerField));
            var checkIndex = managerIndex < 0 ? -1 : codes.FindIndex(managerIndex, c => c.Calls(implicitBool));
            if (checkIndex < 0)
            {
                Log.Warning("Could not find the mission controller check in SolusHeartDeathSequence.Fall.OnEnter");
                return codes;
            }

            // Keeps the call opcode and only changes the target; the helper also requires an
            // offering master, so the check fails while none has spawned.
            codes[checkIndex].operand = AccessTools.Method(typeof(SolusHeartFallOfferingMasterFix), nameof(HasOfferingMaster));
            return codes;
        }

        static bool HasOfferingMaster(SolusWebMissionController manager)
        {
            return manager && manager.offeringMaster;
        }
    }
}
