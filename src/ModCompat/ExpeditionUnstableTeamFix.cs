using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using HarmonyLib;
using RoR2;
using UnityEngine;

namespace BaseGameFixes.Patches.ModCompat
{
    [HarmonyPatch]
    static class ExpeditionUnstableTeamFix
    {
        static MethodBase TargetMethod()
        {
            return ModCompat.FindMethod(ModCompat.Expedition, "ExpeditionDemo.UnstableController", "TeleportAllyTo");
        }

        static bool Prepare() => TargetMethod() != null;

        // TeleportAllyTo skips the owner's own body with a UnityEngine.Object reference comparison
        // (component.body != owner.body). Team components without a body are now skipped as well.
        static IEnumerable<CodeInstruction> Transpiler(IEnumerable<CodeInstruction> instructions)
        {
            MethodInfo getBody = AccessTools.PropertyGetter(typeof(TeamComponent), nameof(TeamComponent.body));
            MethodInfo inequality = AccessTools.Method(typeof(Object), "op_Inequality");
            List<CodeInstruction> codes = new List<CodeInstruction>(instructions);
            // The inequality search begins at the first body getter, so an earlier op_Inequality in
            // the method is left alone.
            int start = codes.FindIndex(c => c.Calls(getBody));
            int inequalityIndex = start < 0 ? -1 : codes.FindIndex(start, c => c.Calls(inequality));
            if(inequalityIndex < 0)
            {
                Log.Warning("Could not find the self check in Expedition UnstableController.TeleportAllyTo");
                return codes;
            }
            // Only the operand changes. The helper takes the same two arguments and returns bool
            // like op_Inequality, so the following branch still reads it as "teleport this ally".
            codes[inequalityIndex].operand = AccessTools.Method(typeof(ExpeditionUnstableTeamFix), nameof(IsOtherBody));
            return codes;
        }

        static bool IsOtherBody(Object body, Object self)
        {
            // A missing or destroyed body is no other body, so it is skipped like the owner's own
            // body.
            return body && body != self;
        }
    }
}
