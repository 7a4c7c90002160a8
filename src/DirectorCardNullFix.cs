using HarmonyLib;
using RoR2;
using System.Collections.Generic;

namespace BaseGameFixes.Patches
{
	// Mods can leave null entries or null card arrays in director card categories.
	// Replace null arrays with empty ones and strip null cards before the weighted selection is built.
	[HarmonyPatch(typeof(DirectorCardCategorySelection), nameof(DirectorCardCategorySelection.GenerateDirectorCardWeightedSelection))]
	static class DirectorCardNullFix
	{
		/// <summary>
		/// One warning per selection, even when several of its categories held nulls.
		/// </summary>
		static readonly HashSet<int> reportedSelections = new HashSet<int>();

		static void Prefix(DirectorCardCategorySelection __instance)
		{
			var categories = __instance.categories;
			if (categories == null)
			{
				return;
			}

			for (int i = 0; i < categories.Length; i++)
			{
				var cards = categories[i].cards;
				if (cards == null)
				{
					// The write goes through categories[i], so the fix lands in the asset's own
					// array and lasts for later calls.
					categories[i].cards = System.Array.Empty<DirectorCard>();
					continue;
				}
				// Arrays without nulls are left as they are, with no new allocation.
				if (System.Array.IndexOf(cards, null) < 0)
				{
					continue;
				}

				// FindAll builds a new array. For example, [a, null, b] becomes [a, b].
				categories[i].cards = System.Array.FindAll(cards, c => c != null);
				if (reportedSelections.Add(__instance.GetInstanceID()))
				{
					Log.Warning($"Removed null director cards from '{__instance.name}' (category '{categories[i].name}').");
				}
			}
		}
	}
}
