using HarmonyLib;
using RoR2;
using System;

namespace BaseGameFixes.Patches
{
	// Mods can add categories with no choices to a pool.
	// Categories with no choices could never yield a monster, so drop them from the weighted selection.
	[HarmonyPatch(typeof(DccsPool), nameof(DccsPool.GenerateWeightedCategorySelection))]
	static class DccsPoolEmptyCategoryFix
	{
		static void Postfix(DccsPool __instance, ref WeightedSelection<DccsPool.Category> __result)
		{
			if (__result == null || __result.Count == 0)
			{
				return;
			}

			// This stays null unless some category has choices. If none has choices, the original
			// result is kept.
			WeightedSelection<DccsPool.Category> filtered = null;
			for (int i = 0; i < __result.Count; i++)
			{
				var choice = __result.GetChoice(i);
				if (HasChoices(__instance, choice.value))
				{
					filtered ??= new WeightedSelection<DccsPool.Category>(8);
					// AddChoice(choice) keeps each category's original weight.
					filtered.AddChoice(choice);
				}
			}
			// The result is replaced only if something was dropped. For example, 3 categories with
			// 1 empty give a 2-choice selection.
			if (filtered != null && filtered.Count < __result.Count)
			{
				__result = filtered;
			}
		}

		// If this throws, we do not know, default to not filtering.
		internal static bool HasChoices(DccsPool pool, DccsPool.Category category)
		{
			try
			{
				return pool.GenerateWeightSelectionFromSingleCategory(category).Count > 0;
			}
			catch (Exception)
			{
				return true;
			}
		}
	}
}
