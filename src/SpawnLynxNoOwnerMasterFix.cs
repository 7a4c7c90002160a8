/*
 * Rewrites SpawnLynx.OnMasterSpawned so that its CharacterMaster.AddDeployable call goes through
 * SafeAddDeployable, which registers the deployable only when the master exists. The call is
 * swapped in place because master, deployable and slot are already on the stack in the wrapper's
 * parameter order.
 */
using EntityStates.TotemSpawnOrb;
using HarmonyLib;
using RoR2;
using System.Collections.Generic;
using System.Reflection.Emit;

namespace BaseGameFixes.Patches
{
    [HarmonyPatch(typeof(SpawnLynx), nameof(SpawnLynx.OnMasterSpawned))]
    static class SpawnLynxNoOwnerMasterFix
    {
        static IEnumerable<CodeInstruction> Transpiler(IEnumerable<CodeInstruction> instructions)
        {
            var original = AccessTools.Method(typeof(CharacterMaster), nameof(CharacterMaster.AddDeployable));
            var replacement = AccessTools.Method(typeof(SpawnLynxNoOwnerMasterFix), nameof(SafeAddDeployable));

            bool patched = false;
            foreach (var instruction in instructions)
            {
                if (instruction.Calls(original))
                {
                    // OpCodes.Call replaces the instance call because the wrapper is static.
                    instruction.opcode = OpCodes.Call;
                    instruction.operand = replacement;
                    patched = true;
                }

                yield return instruction;
            }

            if (!patched)
            {
                Log.Warning($"Could not find CharacterMaster.AddDeployable call in SpawnLynx.OnMasterSpawned");
            }
        }

        static void SafeAddDeployable(CharacterMaster master, Deployable deployable, DeployableSlot slot)
        {
            // When master is null or destroyed the call is dropped, and the rest of
            // OnMasterSpawned continues as before.
            if (master)
            {
                master.AddDeployable(deployable, slot);
            }
        }
    }
}
