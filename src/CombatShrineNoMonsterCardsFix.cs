using HarmonyLib;
using RoR2;

namespace BaseGameFixes.Patches
{
	// CreateReasonableDirectorCardSpawnList needs the stage's monster selection.
	// If there is no stage info or no monster selection, return an empty spawn list instead.
	[HarmonyPatch(typeof(CombatShrineUtils), nameof(CombatShrineUtils.CreateReasonableDirectorCardSpawnList))]
	static class CombatShrineNoMonsterCardsFix
	{
		static bool Prefix(ref WeightedSelection<DirectorCard> __result)
		{
			// The Unity check also treats a destroyed stage info as missing.
			if (ClassicStageInfo.instance && ClassicStageInfo.instance.monsterSelection != null)
			{
				return true;
			}
			// An empty selection with an initial capacity of 8 is returned, so callers get zero
			// choices instead of null.
			__result = new WeightedSelection<DirectorCard>(8);
			return false;
		}
	}
}
