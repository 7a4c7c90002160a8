/*
 * Rewrites AncientScepterItem.RerollUnused, found through ModCompat.AncientScepter, so that its
 * calls to RunArtifactManager.IsArtifactEnabled(ArtifactDef) go through a static wrapper that
 * answers false when there is no manager. Prepare returns false when TargetMethod resolves
 * nothing, and Harmony then skips the class.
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
    static class AncientScepterNoRunFix
    {
        static MethodBase TargetMethod()
        {
            return ModCompat.FindMethod(
                ModCompat.AncientScepter,
                "AncientScepter.AncientScepterItem",
                "RerollUnused");
        }

        static bool Prepare()
        {
            return TargetMethod() != null;
        }

        static IEnumerable<CodeInstruction> Transpiler(IEnumerable<CodeInstruction> instructions)
        {
            var original = AccessTools.Method(typeof(RunArtifactManager), nameof(RunArtifactManager.IsArtifactEnabled),
                new[] { typeof(ArtifactDef) });
            var replacement = AccessTools.Method(typeof(AncientScepterNoRunFix), nameof(IsArtifactEnabled));

            bool patched = false;
            foreach (var instruction in instructions)
            {
                if (instruction.Calls(original))
                {
                    // The instance call becomes a static call: the manager already on the stack as
                    // the receiver turns into the wrapper's first argument, so no other
                    // instruction changes.
                    instruction.opcode = OpCodes.Call;
                    instruction.operand = replacement;
                    patched = true;
                }

                yield return instruction;
            }

            if (!patched)
            {
                Log.Warning("Could not find IsArtifactEnabled call in AncientScepter RerollUnused");
            }
        }

        /// <summary>
        /// Unity's object truth test treats both null and destroyed managers as absent, so
        /// IsArtifactEnabled is reached only on a live one.
        /// </summary>
        static bool IsArtifactEnabled(RunArtifactManager manager, ArtifactDef artifactDef)
        {
            return manager && manager.IsArtifactEnabled(artifactDef);
        }
    }
}
