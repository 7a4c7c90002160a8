using HarmonyLib;
using RoR2;
using System.Collections.Generic;

namespace BaseGameFixes.Patches
{
	// Removing a target from the collective after its body was destroyed makes RemoveTarget throw.
	// Skip the remove callbacks for destroyed targets while still dropping them from the members list.
	[HarmonyPatch(typeof(AffixCollectiveAttachmentBehaviour), nameof(AffixCollectiveAttachmentBehaviour.RemoveTarget))]
	static class CollectiveRemoveDestroyedTargetFix
	{
		/// <summary>
		/// Four underscores: Harmony's three for field injection, plus the field name's own leading
		/// underscore.
		/// </summary>
		static bool Prefix(CharacterBody body, List<CharacterBody> ____collectiveMembersIncludingSelf)
		{
			if (body)
			{
				return true;
			}
			// Silently drop the destroyed body.
			____collectiveMembersIncludingSelf?.Remove(body);
			// Returning false skips the original's remove callbacks.
			return false;
		}
	}
}
