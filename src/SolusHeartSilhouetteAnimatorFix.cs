/*
 * Rewrites five SolusHeart boss entity states so that currentSilhouette.GetComponent<Animator>()
 * no longer dereferences a null or destroyed silhouette. TargetMethods lists the methods, and
 * Harmony runs the transpiler once for each. Each run finds every currentSilhouette getter call
 * immediately followed by GetComponent<Animator> and turns the second call into GetAnimator, which
 * yields null when there is no silhouette.
 */
using EntityStates.SolusHeart;
using HarmonyLib;
using RoR2.SolusWeb;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;

namespace BaseGameFixes.Patches
{
    [HarmonyPatch]
    static class SolusHeartSilhouetteAnimatorFix
    {
        static IEnumerable<MethodBase> TargetMethods()
        {
            yield return AccessTools.Method(typeof(TeleportBaseState), nameof(TeleportBaseState.FixedUpdate));
            yield return AccessTools.Method(typeof(DDOS), nameof(DDOS.OnEnter));
            yield return AccessTools.Method(typeof(FireOrbitalStrike), nameof(FireOrbitalStrike.OnEnter));
            yield return AccessTools.Method(typeof(GroundSlamState), nameof(GroundSlamState.OnEnter));
            yield return AccessTools.Method(typeof(Underclock), nameof(Underclock.OnEnter));
        }

        static IEnumerable<CodeInstruction> Transpiler(
            IEnumerable<CodeInstruction> instructions, MethodBase original)
        {
            var currentSilhouette = AccessTools.PropertyGetter(typeof(SolusHeartBossBaseState), nameof(SolusHeartBossBaseState.currentSilhouette));
            // Passing Animator as the generic argument resolves the constructed
            // GetComponent<Animator>() rather than the Type overload.
            var getAnimator = AccessTools.Method(typeof(Component), nameof(Component.GetComponent), System.Type.EmptyTypes, new[] { typeof(Animator) });
            var getSilhouetteAnimator = AccessTools.Method(typeof(SolusHeartSilhouetteAnimatorFix), nameof(GetAnimator));

            var list = new List<CodeInstruction>(instructions);
            int patched = 0;
            // Stopping at Count - 1 keeps list[i + 1] in range; every matching pair is replaced.
            for (int i = 0; i < list.Count - 1; i++)
            {
                if (list[i].Calls(currentSilhouette) && list[i + 1].Calls(getAnimator))
                {
                    // Only the GetComponent call changes: GetAnimator consumes the silhouette
                    // pushed by the getter as its argument instead of as a receiver.
                    list[i + 1].opcode = OpCodes.Call;
                    list[i + 1].operand = getSilhouetteAnimator;
                    patched++;
                }
            }

            if (patched == 0)
            {
                // original names the method being rewritten, so each of the five targets reports
                // on its own.
                Log.Warning($"Could not find currentSilhouette.GetComponent<Animator>() in " +
                    $"{original.DeclaringType.Name}.{original.Name}");
            }

            return list;
        }

        static Animator GetAnimator(ChipSilhouette silhouette)
        {
            return silhouette ? silhouette.GetComponent<Animator>() : null;
        }
    }
}
