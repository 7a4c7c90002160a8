using HarmonyLib;
using RoR2;
using System.Collections.Generic;

namespace BaseGameFixes.Patches
{
	// CharacterBody.AddTimedBuffInternal relies on buffDurationControllers, which stays null
	// when the CharacterBody never ran Awake.
	//
	// Skip the buff in that case and log a warning once per body.
	[HarmonyPatch(typeof(CharacterBody), nameof(CharacterBody.AddTimedBuffInternal))]
	static class AddTimedBuffUnawakenedBodyFix
	{
		/// <summary>
		/// Instance IDs of bodies already reported. The set is never cleared, so each body warns at
		/// most once per session.
		/// </summary>
		static readonly HashSet<int> reportedBodies = new HashSet<int>();

		static bool Prefix(CharacterBody __instance, AlterBuffDuration[] ___buffDurationControllers)
		{
			if (___buffDurationControllers != null)
			{
				return true;
			}
			if (reportedBodies.Add(__instance.GetInstanceID()))
			{
				// A prefab's GameObject has no valid scene, which tells a prefab apart from a
				// scene instance.
				bool prefab = !__instance.gameObject.scene.IsValid();
				Log.Warning($"Skipped timed buff on '{__instance.name}', its CharacterBody never ran Awake (prefab: {prefab}). " +
					"Some mod likely set teamIndex on it.");
			}
			// Returning false skips the original, so the buff is dropped rather than applied
			// later.
			return false;
		}
	}
}
