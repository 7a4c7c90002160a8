/*
 * Rewrites the ChefGlaze2 hit handler resolved from ModCompat.AncientScepter so that its
 * GameObject.TryGetComponent<CharacterBody> calls go through TryGetBody, which returns false
 * instead of touching a null or destroyed object. Prepare gates the class on TargetMethod
 * resolving a method. The transpiler swaps each matching call in place and keeps the stack layout:
 * the receiver GameObject becomes the first argument and the out slot becomes the second.
 */
using HarmonyLib;
using RoR2;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;

namespace BaseGameFixes.Patches.ModCompat
{
    [HarmonyPatch]
    static class AncientScepterChefGlazeNoAttackerFix
    {
        static MethodBase TargetMethod()
        {
            return ModCompat.FindMethod(
                ModCompat.AncientScepter,
                "AncientScepter.ChefGlaze2",
                "GlobalEventManager_OnHitEnemy");
        }

        static bool Prepare()
        {
            return TargetMethod() != null;
        }

        static IEnumerable<CodeInstruction> Transpiler(IEnumerable<CodeInstruction> instructions)
        {
            var replacement = AccessTools.Method(
                typeof(AncientScepterChefGlazeNoAttackerFix),
                nameof(TryGetBody));

            bool patched = false;
            foreach (var instruction in instructions)
            {
                // IsGenericMethod rules out the TryGetComponent(Type, out Component) overload, so
                // only the CharacterBody instantiation matches, and every such call is replaced.
                if (instruction.operand is MethodInfo method
                    && method.DeclaringType == typeof(GameObject)
                    && method.Name == nameof(GameObject.TryGetComponent)
                    && method.IsGenericMethod
                    && method.GetGenericArguments()[0] == typeof(CharacterBody))
                {
                    instruction.opcode = OpCodes.Call;
                    instruction.operand = replacement;
                    patched = true;
                }

                yield return instruction;
            }

            if (!patched)
            {
                Log.Warning("Could not find TryGetComponent<CharacterBody> call in AncientScepter " +
                    "ChefGlaze2.GlobalEventManager_OnHitEnemy");
            }
        }

        static bool TryGetBody(GameObject gameObject, out CharacterBody body)
        {
            // body is cleared first because the short-circuit below skips TryGetComponent for a
            // null or destroyed object, and the out parameter still needs a value.
            body = null;
            return gameObject && gameObject.TryGetComponent(out body);
        }
    }
}
