using HarmonyLib;
using RoR2;
using UnityEngine;

namespace BaseGameFixes.Patches
{
	// Mods can leave a monster pool whose categories all have no available monsters,
	// so card generation fails while rebuilding the stage's cards.
	// Fall back to an empty monster category so the stage generates without monster credits instead of failing.
	[HarmonyPatch(typeof(ClassicStageInfo), nameof(ClassicStageInfo.RebuildCards))]
	static class ClassicStageInfoNoMonsterCategoryFix
	{
		/// <summary>
		/// Created lazily once and reused for every stage that needs it.
		/// </summary>
		static DirectorCardCategorySelection emptyMonsterCategory;

		static void Prefix(ClassicStageInfo __instance, ref DirectorCardCategorySelection forcedMonsterCategory)
		{
			var pool = __instance.monsterDccsPool;
			// A caller-forced category, a missing pool, or a pool with any usable category leaves
			// the call untouched.
			if (forcedMonsterCategory != null || !pool || HasAvailableCategory(pool))
			{
				return;
			}

			Log.Warning($"'{__instance.name}' has no available monster pool category, building the stage without monster cards.");
			// The Unity check also recreates the asset if it was destroyed.
			if (!emptyMonsterCategory)
			{
				emptyMonsterCategory = ScriptableObject.CreateInstance<DirectorCardCategorySelection>();
				emptyMonsterCategory.name = "BaseGameFixesEmptyMonsterCategory";
				// Keeps UnloadUnusedAssets from destroying this unreferenced instance between
				// stages.
				emptyMonsterCategory.hideFlags = HideFlags.DontUnloadUnusedAsset;
			}
			forcedMonsterCategory = emptyMonsterCategory;
		}

		static bool HasAvailableCategory(DccsPool pool)
		{
			// This call passes through DccsPoolEmptyCategoryFix, so categories without choices are
			// already dropped, unless no category has any.
			var weighted = pool.GenerateWeightedCategorySelection();
			for (int i = 0; i < weighted.Count; i++)
			{
				var category = weighted.GetChoice(i).value;
				// A category, family or not, counts only if it has choices. HasChoices counts it
				// as available on any error, so the original runs as usual.
				if (DccsPoolEmptyCategoryFix.HasChoices(pool, category))
				{
					return true;
				}
			}
			return false;
		}
	}
}
