using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using HarmonyLib;
using RoR2.ContentManagement;

namespace BaseGameFixes.Patches.ModCompat
{
    [HarmonyPatch]
    static class MSUDestroyCustomModelFix
    {
        static MethodBase TargetMethod()
        {
            return ModCompat.FindMethod(ModCompat.MSU, "MSU.ItemTierModule", "DestroyCustomModel");
        }

        static bool Prepare() => TargetMethod() != null;

        // ItemTierModule.DestroyCustomModel hands ItemTierPickupDisplayHelper.DestroyCustomModel a model
        // that can be null or destroyed. The call is skipped in that case.
        static IEnumerable<CodeInstruction> Transpiler(IEnumerable<CodeInstruction> instructions, ILGenerator generator)
        {
            System.Type helperType = ModCompat.FindType(ModCompat.MSU, "MSU.ItemTierPickupDisplayHelper");
            MethodInfo destroyCustomModel = helperType == null ? null : AccessTools.Method(helperType, "DestroyCustomModel");
            MethodInfo implicitBool = AccessTools.Method(typeof(UnityEngine.Object), "op_Implicit");
            List<CodeInstruction> codes = new List<CodeInstruction>(instructions);
            int call = destroyCustomModel == null ? -1 : codes.FindIndex(c => c.Calls(destroyCustomModel));
            if(call < 0 || call + 1 >= codes.Count)
            {
                Log.Warning("Could not find ItemTierPickupDisplayHelper.DestroyCustomModel call in MSU.ItemTierModule.DestroyCustomModel");
                return codes;
            }
            // The stack before the call holds the model argument. Dup copies it for the check, so
            // the call still gets the original when the check passes.
            Label callLabel = generator.DefineLabel();
            Label exitLabel = generator.DefineLabel();
            // callLabel goes on the call itself, so a true check jumps straight to the original
            // call.
            codes[call].labels.Add(callLabel);
            // exitLabel goes on the instruction after the call. The skip path pops the model
            // there, which matches a void call that consumed it.
            codes[call + 1].labels.Add(exitLabel);
            // Inserted before the call, which now carries callLabel, so jumps that used to land on
            // the call now land on the call itself.
            codes.InsertRange(call,
            [
                // if(!model) skip the call
                new CodeInstruction(OpCodes.Dup),
                new CodeInstruction(OpCodes.Call, implicitBool),
                new CodeInstruction(OpCodes.Brtrue, callLabel),
                new CodeInstruction(OpCodes.Pop),
                new CodeInstruction(OpCodes.Br, exitLabel)
            ]);
            return codes;
        }
    }
}
