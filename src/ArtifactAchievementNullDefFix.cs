/*
 * Routes OnInstall's read of artifactDef.unlockableDef through a helper that returns null when no
 * ArtifactDef is available, warning at most once per achievement type. The transpiler finds the
 * getter call followed by the field load, swaps the call for the helper, and drops the load. The
 * stack then ends holding an UnlockableDef or null either way. If that pair is not found, the
 * method is left unchanged and a warning is logged.
 */
using HarmonyLib;
using RoR2;
using RoR2.Achievements.Artifacts;
using System;
using System.Collections.Generic;
using System.Reflection.Emit;

namespace BaseGameFixes.Patches
{
	// A disabled artifact leaves its achievement's artifactDef null while the achievement object still exists.
	// BaseObtainArtifactAchievement.OnInstall dereferences artifactDef.unlockableDef without a check.
	[HarmonyPatch(typeof(BaseObtainArtifactAchievement), nameof(BaseObtainArtifactAchievement.OnInstall))]
	static class ArtifactAchievementNullDefFix
	{
		/// <summary>
		/// Delegate to the non-public artifactDef getter, built once so each helper call reads the
		/// property without reflection.
		/// </summary>
		static readonly Func<BaseObtainArtifactAchievement, ArtifactDef> getArtifactDef =
			AccessTools.MethodDelegate<Func<BaseObtainArtifactAchievement, ArtifactDef>>(
				AccessTools.PropertyGetter(typeof(BaseObtainArtifactAchievement), "artifactDef")
			);

		/// <summary>
		/// Keyed by the achievement's runtime type, so each subclass warns at most once.
		/// </summary>
		static readonly HashSet<Type> reportedAchievements = new HashSet<Type>();

		static IEnumerable<CodeInstruction> Transpiler(IEnumerable<CodeInstruction> instructions)
		{
			var artifactDefGetter = AccessTools.PropertyGetter(typeof(BaseObtainArtifactAchievement), "artifactDef");
			var unlockableDefField = AccessTools.Field(typeof(ArtifactDef), nameof(ArtifactDef.unlockableDef));

			var code = new List<CodeInstruction>(instructions);
			// Stops one short of the end because each match also inspects the instruction after
			// it.
			for (int i = 0; i < code.Count - 1; i++)
			{
				if (code[i].Calls(artifactDefGetter) && code[i + 1].LoadsField(unlockableDefField))
				{
					// The helper takes the same achievement reference the getter would have
					// popped. MoveLabelsFrom keeps branches that targeted the getter call landing
					// on its replacement.
					code[i] = new CodeInstruction(OpCodes.Call, AccessTools.Method(typeof(ArtifactAchievementNullDefFix), nameof(GetUnlockableDef))).MoveLabelsFrom(code[i]);
					code.RemoveAt(i + 1);
					// Only the first matching pair is rewritten.
					return code;
				}
			}
			Log.Warning("Could not find artifactDef.unlockableDef in BaseObtainArtifactAchievement.OnInstall");
			return code;
		}

		static UnlockableDef GetUnlockableDef(BaseObtainArtifactAchievement achievement)
		{
			ArtifactDef artifactDef = null;
			try
			{
				// A NullReferenceException from the getter is treated the same as a missing
				// definition.
				artifactDef = getArtifactDef(achievement);
			}
			catch (NullReferenceException)
			{
			}
			// Unity's bool conversion also treats a destroyed ArtifactDef as missing.
			if (artifactDef)
			{
				return artifactDef.unlockableDef;
			}
			if (reportedAchievements.Add(achievement.GetType()))
			{
				Log.Warning($"Achievement '{achievement.GetType().FullName}' has no ArtifactDef (artifact probably disabled), it can't be earned this session.");
			}
			// OnInstall continues with this null as its unlockableDef.
			return null;
		}
	}
}
