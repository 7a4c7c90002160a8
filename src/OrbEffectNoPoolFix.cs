using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using HarmonyLib;
using RoR2.Orbs;
using UnityEngine;

namespace BaseGameFixes.Patches
{
    [HarmonyPatch]
    static class OrbEffectNoPoolFix
    {
        static IEnumerable<MethodBase> TargetMethods()
        {
            yield return AccessTools.Method(typeof(OrbEffect), nameof(OrbEffect.OnAllEffectsOnArrivalCompleted));
            yield return AccessTools.Method(typeof(OrbEffect), nameof(OrbEffect.UpdateOrb));
        }

        static IEnumerable<CodeInstruction> Transpiler(IEnumerable<CodeInstruction> instructions, MethodBase original)
        {
            var logError = AccessTools.Method(typeof(Debug), nameof(Debug.LogErrorFormat), new[] { typeof(string), typeof(object[]) });
            var codes = new List<CodeInstruction>(instructions);
            var patched = false;

            for (var i = 0; i < codes.Count; i++)
            {
                // Each LogErrorFormat call takes a format string and an argument array.
                if (!codes[i].Calls(logError)) continue;

                // Two pops discard both arguments so the error is not logged while the stack stays
                // balanced; labels move to the first pop so branches still land.
                codes[i] = new CodeInstruction(OpCodes.Pop).MoveLabelsFrom(codes[i]);
                // Inserting after i means the loop next visits the added pop, which is not a call
                // and is passed over.
                codes.Insert(i + 1, new CodeInstruction(OpCodes.Pop));
                patched = true;
            }

            if (!patched)
                Log.Warning($"Could not find the owning pool error in OrbEffect.{original.Name}");
            return codes;
        }
    }
}
