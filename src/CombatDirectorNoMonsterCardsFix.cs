using HarmonyLib;
using RoR2;
using System;

namespace BaseGameFixes.Patches
{
	// SetNextSpawnAsBoss picks from finalMonsterCardsSelection without checking it exists.
	// Skip a non-forced boss spawn when there are no monster cards.
	[HarmonyPatch(typeof(CombatDirector), nameof(CombatDirector.SetNextSpawnAsBoss))]
	static class CombatDirectorNoMonsterCardsFix
	{
		static readonly Func<CombatDirector, WeightedSelection<DirectorCard>> getFinalMonsterCardsSelection =
			AccessTools.MethodDelegate<Func<CombatDirector, WeightedSelection<DirectorCard>>>(
				AccessTools.PropertyGetter(typeof(CombatDirector), "finalMonsterCardsSelection")
			);

		static bool Prefix(CombatDirector __instance, DirectorCard ____bossOverride)
		{
			// A forced boss card does not need the selection, so the original runs.
			if (____bossOverride != null || getFinalMonsterCardsSelection(__instance) != null)
			{
				return true;
			}

			Log.Warning($"'{__instance.name}' has no monster cards to pick a boss from, skipping boss spawn.");
			__instance.monsterSpawnTimer = -600f;
			return false;
		}
	}
}
