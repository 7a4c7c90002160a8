/*
 * Rewrites NoCastSpawn.OnEnter so that its EffectManager.SimpleMuzzleFlash call goes through
 * SafeSimpleMuzzleFlash, which does nothing when the effect prefab is null or destroyed.
 */
using EntityStates.VoidBarnacle;
using HarmonyLib;
using RoR2;
using System.Collections.Generic;
using System.Reflection.Emit;
using UnityEngine;

namespace BaseGameFixes.Patches
{
    [HarmonyPatch(typeof(NoCastSpawn), nameof(NoCastSpawn.OnEnter))]
    static class VoidBarnacleSpawnFXFix
    {
        static IEnumerable<CodeInstruction> Transpiler(IEnumerable<CodeInstruction> instructions)
        {
            var original = AccessTools.Method(typeof(EffectManager), nameof(EffectManager.SimpleMuzzleFlash));
            var replacement = AccessTools.Method(typeof(VoidBarnacleSpawnFXFix), nameof(SafeSimpleMuzzleFlash));

            bool patched = false;
            foreach (var instruction in instructions)
            {
                if (instruction.Calls(original))
                {
                    // Only the operand changes: SimpleMuzzleFlash is static and the wrapper has
                    // the same parameter list, so the existing call opcode and stack arguments fit
                    // as they are.
                    instruction.operand = replacement;
                    patched = true;
                }

                yield return instruction;
            }

            if (!patched)
            {
                Log.Warning($"Could not find EffectManager.SimpleMuzzleFlash call in NoCastSpawn.OnEnter");
            }
        }

        static void SafeSimpleMuzzleFlash(GameObject effectPrefab, GameObject obj, string muzzleName, bool transmit)
        {
            // Only effectPrefab is checked; obj, muzzleName and transmit are forwarded to
            // SimpleMuzzleFlash unchanged.
            if (effectPrefab)
            {
                EffectManager.SimpleMuzzleFlash(effectPrefab, obj, muzzleName, transmit);
            }
        }
    }
}
