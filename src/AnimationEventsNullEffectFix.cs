using HarmonyLib;
using RoR2;
using UnityEngine;

namespace BaseGameFixes.Patches
{
	// AnimationEvents.CreateEffect instantiates the event's object reference without checking it exists.
	// Skip the call when the effect prefab is missing or destroyed.
	[HarmonyPatch(typeof(AnimationEvents), nameof(AnimationEvents.CreateEffect))]
	static class AnimationEventsNullEffectFix
	{
		static bool Prefix(AnimationEvent animationEvent)
		{
			// Unity's bool conversion is false for destroyed objects as well as null. A reference
			// that is not a GameObject also skips the call.
			return animationEvent?.objectReferenceParameter is GameObject effect && effect;
		}
	}
}
