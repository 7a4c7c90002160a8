using HarmonyLib;
using RoR2;
using System.Collections.Generic;
using System.Reflection.Emit;

namespace BaseGameFixes.Patches
{
    [HarmonyPatch(typeof(SceneDirector), nameof(SceneDirector.SelectCard))]
    static class SceneDirectorZeroWeightCardFix
    {
        static IEnumerable<CodeInstruction> Transpiler(IEnumerable<CodeInstruction> instructions)
        {
            var addChoice = AccessTools.Method(typeof(WeightedSelection<DirectorCard>), nameof(WeightedSelection<DirectorCard>.AddChoice), new[] { typeof(WeightedSelection<DirectorCard>.ChoiceInfo) });
            var evaluate = AccessTools.Method(typeof(WeightedSelection<DirectorCard>), nameof(WeightedSelection<DirectorCard>.Evaluate));
            var patchedAdd = false;
            var patchedEvaluate = false;

            foreach (var instruction in instructions)
            {
                // AddChoice is replaced so zero or negative weight cards never enter the
                // selection.
                if (instruction.Calls(addChoice))
                {
                    instruction.opcode = OpCodes.Call;
                    instruction.operand = AccessTools.Method(typeof(SceneDirectorZeroWeightCardFix), nameof(AddWeightedChoice));
                    patchedAdd = true;
                }
                else if (instruction.Calls(evaluate))
                {
                    instruction.opcode = OpCodes.Call;
                    instruction.operand = AccessTools.Method(typeof(SceneDirectorZeroWeightCardFix), nameof(Evaluate));
                    patchedEvaluate = true;
                }

                yield return instruction;
            }

            if (!patchedAdd || !patchedEvaluate)
                Log.Warning("Could not find AddChoice/Evaluate calls in SceneDirector.SelectCard");
        }

        static void AddWeightedChoice(WeightedSelection<DirectorCard> selection, WeightedSelection<DirectorCard>.ChoiceInfo choice)
        {
            // Keeping only positive weights means a card that can never be picked does not take up
            // an index.
            if (choice.weight > 0f)
                selection.AddChoice(choice);
        }

        static DirectorCard Evaluate(WeightedSelection<DirectorCard> selection, float normalizedIndex)
        {
            // If every card was dropped, Count is 0 and there is no card to give.
            if (selection.Count == 0) return null;
            // A negative index is taken as no match and falls back to the last choice.
            var index = selection.EvaluateToChoiceIndex(normalizedIndex);
            if (index < 0) index = selection.Count - 1;
            return selection.GetChoice(index).value;
        }
    }
}
