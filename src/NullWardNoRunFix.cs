using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using EntityStates.Missions.Arena.NullWard;
using HarmonyLib;
using RoR2;

namespace BaseGameFixes.Patches
{
    //prevents null exception on game mode/client side states
    [HarmonyPatch]
    static class NullWardNoRunFix
    {
        static IEnumerable<MethodBase> TargetMethods()
        {
            // Both methods call SetForcePauseRunStopwatch on the run and share this transpiler.
            yield return AccessTools.Method(typeof(Active), nameof(Active.HandlePenalties));
            yield return AccessTools.Method(typeof(Active), nameof(Active.OnExit));
        }

        static IEnumerable<CodeInstruction> Transpiler(IEnumerable<CodeInstruction> instructions, MethodBase __originalMethod)
        {
            var original = AccessTools.Method(typeof(Run), nameof(Run.SetForcePauseRunStopwatch));
            var replacement = AccessTools.Method(typeof(NullWardNoRunFix), nameof(SetForcePauseRunStopwatch));
            var patched = false;

            foreach (var instruction in instructions)
            {
                // The run reference and bool already on the stack become the helper's two
                // arguments.
                if (instruction.Calls(original))
                {
                    instruction.opcode = OpCodes.Call;
                    instruction.operand = replacement;
                    patched = true;
                }

                yield return instruction;
            }

            // The warning names the method because the same transpiler serves two targets.
            if (!patched)
                Log.Warning($"Could not find SetForcePauseRunStopwatch call in NullWard Active.{__originalMethod.Name}");
        }

        static void SetForcePauseRunStopwatch(Run run, bool forcePauseState)
        {
            // With no run the stopwatch pause request is dropped.
            if (run) run.SetForcePauseRunStopwatch(forcePauseState);
        }
    }
}
