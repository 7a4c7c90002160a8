/*
 * Redirects every store to DirectorSpawnRequest.spawnCard in MoreMountains'
 * ReplaceVanillaMountains through SetSpawnCard. A store of a null or destroyed card then leaves
 * the request's existing card in place, and any other card is stored as before.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using HarmonyLib;
using RoR2;
using UnityEngine;

namespace BaseGameFixes.Patches.ModCompat
{
    [HarmonyPatch]
    static class MoreMountainsMissingCardFix
    {
        static MethodBase TargetMethod()
        {
            return ModCompat.FindMethod(ModCompat.MoreMountains, "MoreMountains.MoreMountainsPlugin", "ReplaceVanillaMountains");
        }

        static bool Prepare() => TargetMethod() != null;

        // Swaps a spawn request's spawn card to MoreMountains' ones. The replacement can be null, so
        // every store to spawnCard goes through a setter that keeps the old card in that case.
        static IEnumerable<CodeInstruction> Transpiler(IEnumerable<CodeInstruction> instructions)
        {
            FieldInfo spawnCardField = AccessTools.Field(typeof(DirectorSpawnRequest), nameof(DirectorSpawnRequest.spawnCard));
            MethodInfo setter = AccessTools.Method(typeof(MoreMountainsMissingCardFix), nameof(SetSpawnCard));
            List<CodeInstruction> codes = new List<CodeInstruction>(instructions);
            int replaced = 0;
            foreach(CodeInstruction code in codes)
            {
                if(code.StoresField(spawnCardField))
                {
                    // The stfld pops the request and then the card. A static call taking (request,
                    // card) pops the same two values in the same order and returns void, so the
                    // stack is unchanged. Editing in place keeps the instruction's labels.
                    code.opcode = OpCodes.Call;
                    code.operand = setter;
                    replaced++;
                }
            }
            // Even with no match, the instructions are returned unchanged and only a warning is
            // logged.
            if(replaced == 0)
            {
                Log.Warning("Could not find the spawn card swap in MoreMountains ReplaceVanillaMountains");
            }
            return codes;
        }

        static void SetSpawnCard(DirectorSpawnRequest request, SpawnCard spawnCard)
        {
            // Unity's bool conversion treats a destroyed card like a missing one.
            if(spawnCard)
            {
                request.spawnCard = spawnCard;
            }
        }
    }
}
