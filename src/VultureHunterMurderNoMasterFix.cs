/*
 * Rewrites DoMurder.FixedUpdate so that enemyToKill.master.TrueKill() becomes a call to
 * Kill(body). The transpiler finds the master getter immediately followed by TrueKill. It replaces
 * the getter with the call and blanks TrueKill to a no-op, so the body already on the stack is
 * passed straight to Kill.
 */
using EntityStates.VultureHunter.Body;
using HarmonyLib;
using RoR2;
using System.Collections.Generic;
using System.Reflection.Emit;
using UnityEngine;

namespace BaseGameFixes.Patches
{
    [HarmonyPatch(typeof(DoMurder), nameof(DoMurder.FixedUpdate))]
    static class VultureHunterMurderNoMasterFix
    {
        static IEnumerable<CodeInstruction> Transpiler(IEnumerable<CodeInstruction> instructions)
        {
            var getEnemyToKillMaster = AccessTools.PropertyGetter(typeof(CharacterBody), nameof(CharacterBody.master));
            var trueKill = AccessTools.Method(typeof(CharacterMaster), nameof(CharacterMaster.TrueKill), System.Type.EmptyTypes);
            var killOrSuicide = AccessTools.Method(typeof(VultureHunterMurderNoMasterFix), nameof(Kill));

            var list = new List<CodeInstruction>(instructions);
            // Only the first matching pair is rewritten; Count - 1 keeps list[i + 1] in range.
            for (int i = 0; i < list.Count - 1; i++)
            {
                if (list[i].Calls(getEnemyToKillMaster) && list[i + 1].Calls(trueKill))
                {
                    // MoveLabelsFrom moves any branch targets from the getter to the new call.
                    list[i] = new CodeInstruction(OpCodes.Call, killOrSuicide)
                        .MoveLabelsFrom(list[i]);
                    list[i + 1].opcode = OpCodes.Nop;
                    list[i + 1].operand = null;
                    return list;
                }
            }

            Log.Warning("Could not find enemyToKill.master.TrueKill() in DoMurder.FixedUpdate");
            return list;
        }

        /// <summary>
        /// With a master, the body dies through TrueKill as before; without one, it falls back to
        /// the health component's Suicide, and a null or destroyed body does nothing.
        /// </summary>
        static void Kill(CharacterBody body)
        {
            if (!body)
            {
                return;
            }

            var master = body.master;
            if (master)
            {
                master.TrueKill();
                return;
            }

            if (body.healthComponent)
            {
                body.healthComponent.Suicide();
            }
        }
    }
}
