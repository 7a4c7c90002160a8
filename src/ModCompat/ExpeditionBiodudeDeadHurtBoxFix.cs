/*
 * Rewrites Biodude.OnCharacterDeath, found through ModCompat.Expedition, so that every
 * SphereSearch.GetHurtBoxes(List<HurtBox>) call goes through GetLiveHurtBoxes. The wrapper fills
 * the list as before and then drops any entry whose hurt box, health component or body is null or
 * destroyed. Code after the search therefore sees only hurt boxes that have a body.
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
    static class ExpeditionBiodudeDeadHurtBoxFix
    {
        static MethodBase TargetMethod()
        {
            return ModCompat.FindMethod(
                ModCompat.Expedition,
                "ExpeditionDemo.Biodude",
                "OnCharacterDeath");
        }

        static bool Prepare()
        {
            return TargetMethod() != null;
        }

        static IEnumerable<CodeInstruction> Transpiler(IEnumerable<CodeInstruction> instructions)
        {
            var original = AccessTools.Method(typeof(SphereSearch), nameof(SphereSearch.GetHurtBoxes),
                new[] { typeof(List<HurtBox>) });
            var replacement = AccessTools.Method(typeof(ExpeditionBiodudeDeadHurtBoxFix), nameof(GetLiveHurtBoxes));

            var list = new List<CodeInstruction>(instructions);
            int patched = 0;
            // Every match is rewritten, not just the first; the counter only decides whether to
            // warn.
            foreach (var instruction in list)
            {
                if (instruction.Calls(original))
                {
                    instruction.opcode = OpCodes.Call;
                    instruction.operand = replacement;
                    patched++;
                }
            }

            if (patched == 0)
            {
                Log.Warning("Could not find the sphere search in Expedition Biodude.OnCharacterDeath");
            }

            return list;
        }

        /// <summary>
        /// Takes the search as its first argument because the original was an instance call on it;
        /// dest is filtered in place, so the caller's list reference stays the same.
        /// </summary>
        static void GetLiveHurtBoxes(SphereSearch search, List<HurtBox> dest)
        {
            search.GetHurtBoxes(dest);
            dest.RemoveAll(hurtBox => !hurtBox || !hurtBox.healthComponent || !hurtBox.healthComponent.body);
        }
    }
}
