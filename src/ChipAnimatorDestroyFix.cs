using HarmonyLib;
using RoR2;
using RoR2.SolusWeb;
using UnityEngine;

namespace BaseGameFixes.Patches
{
	// ChipAnimator.OnDestroy destroys its chip transforms without checking whether they were already destroyed.
	// Replace it with a version that skips missing chips.
	[HarmonyPatch(typeof(ChipAnimator), "OnDestroy")]
	static class ChipAnimatorDestroyFix
	{
		/// <summary>
		/// Always returns false, so the original OnDestroy never runs and this loop replaces it.
		/// </summary>
		static bool Prefix(Transform[] ___chips)
		{
			if (___chips == null)
			{
				return false;
			}
			foreach (var chip in ___chips)
			{
				// Chips that are null or already destroyed are skipped.
				if (chip)
				{
					Object.Destroy(chip.gameObject);
				}
			}
			return false;
		}
	}
}
