using EntityStates;
using HarmonyLib;
using System;
using UnityEngine;

namespace BaseGameFixes.Patches
{
	// BaseCharacterMain.UpdateAnimationParameters uses modelAnimator whenever hasModelAnimator is set,
	// even if the animator has since been destroyed. Skip the update in that case.
	[HarmonyPatch(typeof(BaseCharacterMain), "UpdateAnimationParameters")]
	static class CharacterMainMissingAnimatorFix
	{
		/// <summary>
		/// Internal so that the FixedUpdate patch uses the same getter.
		/// </summary>
		internal static readonly Func<BaseCharacterMain, Animator> GetModelAnimator =
			AccessTools.MethodDelegate<Func<BaseCharacterMain, Animator>>(
				AccessTools.PropertyGetter(typeof(BaseCharacterMain), "modelAnimator")
			);

		static bool Prefix(BaseCharacterMain __instance, bool ___hasModelAnimator)
		{
			// Runs the original when no animator is expected or when the animator still exists. A
			// destroyed animator converts to false.
			return !___hasModelAnimator || GetModelAnimator(__instance);
		}
	}

	// Clear hasModelAnimator once the animator is gone, so the state stops treating it as present.
	[HarmonyPatch(typeof(BaseCharacterMain), nameof(BaseCharacterMain.FixedUpdate))]
	static class CharacterMainMissingAnimatorFixedUpdateFix
	{
		/// <summary>
		/// ref writes the private field back. The flag is cleared before FixedUpdate runs, so the
		/// rest of the state sees no animator.
		/// </summary>
		static void Prefix(BaseCharacterMain __instance, ref bool ___hasModelAnimator)
		{
			if (___hasModelAnimator && !CharacterMainMissingAnimatorFix.GetModelAnimator(__instance))
			{
				___hasModelAnimator = false;
			}
		}
	}
}
