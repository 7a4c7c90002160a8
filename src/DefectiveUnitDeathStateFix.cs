using EntityStates;
using EntityStates.DefectiveUnit;
using HarmonyLib;
using System;
using UnityEngine;

namespace BaseGameFixes.Patches
{
	// DeathState.AttemptDeathBehavior needs the cached model transform.
	// Only run it when that transform exists.
	[HarmonyPatch(typeof(DeathState), nameof(DeathState.AttemptDeathBehavior))]
	static class DefectiveUnitDeathStateFix
	{
		/// <summary>
		/// The getter is declared on GenericCharacterDeath, and a DeathState is passed through that
		/// base type.
		/// </summary>
		static readonly Func<GenericCharacterDeath, Transform> getCachedModelTransform =
			AccessTools.MethodDelegate<Func<GenericCharacterDeath, Transform>>(
				AccessTools.PropertyGetter(typeof(GenericCharacterDeath), "cachedModelTransform"));

		static bool Prefix(DeathState __instance)
		{
			// A missing or destroyed transform converts to false, which skips the original.
			return getCachedModelTransform(__instance);
		}
	}
}
