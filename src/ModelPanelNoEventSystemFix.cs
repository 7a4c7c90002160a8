using HarmonyLib;
using RoR2.UI;
using System.Collections.Generic;
using System.Reflection.Emit;

namespace BaseGameFixes.Patches
{
    //fixes log spam when there is no player controller (singleplayer quick mode, additional client characters)
    [HarmonyPatch(typeof(ModelPanel), nameof(ModelPanel.Update))]
    static class ModelPanelNoEventSystemFix
    {
        static IEnumerable<CodeInstruction> Transpiler(IEnumerable<CodeInstruction> instructions)
        {
            var getInputSource = AccessTools.PropertyGetter(typeof(MPEventSystem), nameof(MPEventSystem.currentInputSource));
            var replacement = AccessTools.Method(typeof(ModelPanelNoEventSystemFix), nameof(GetInputSource));

            var codes = new List<CodeInstruction>(instructions);
            var fixedCount = 0;
            // Every currentInputSource read in Update is redirected.
            foreach (var code in codes)
            {
                if (!code.Calls(getInputSource)) continue;

                code.opcode = OpCodes.Call;
                code.operand = replacement;
                fixedCount++;
            }

            if (fixedCount == 0)
                Log.Warning("Could not find eventSystem.currentInputSource in ModelPanel.Update");
            return codes;
        }

        static MPEventSystem.InputSource GetInputSource(MPEventSystem eventSystem)
        {
            // With no event system the panel behaves as if keyboard input is active.
            return eventSystem ? eventSystem.currentInputSource : MPEventSystem.InputSource.Keyboard;
        }
    }
}
