using HarmonyLib;
using RoR2;
using System;
using System.Collections.Generic;

namespace BaseGameFixes.Patches
{
	// GlobalEventManager.TriggerCharacterDeathProc can be re-entered by death handlers that kill again.
	// Past a fixed nesting depth, further calls are queued and run once the outermost call returns.
	[HarmonyPatch(typeof(GlobalEventManager), nameof(GlobalEventManager.TriggerCharacterDeathProc))]
	static class CharacterDeathRecursionFix
	{
		/// <summary>
		/// With 3, the fourth nested call is the first one deferred.
		/// </summary>
		const int MaxDepth = 3;
		static int depth;
		static bool draining;
		static readonly Queue<(GlobalEventManager, DamageReport)> deferred = new Queue<(GlobalEventManager, DamageReport)>();

		static bool Prefix(GlobalEventManager __instance, DamageReport damageReport, out bool __state)
		{
			// __state records whether this call counted toward depth. Deferred calls must not
			// decrement it.
			__state = depth < MaxDepth;
			if (!__state)
			{
				deferred.Enqueue((__instance, damageReport));
				return false;
			}
			depth++;
			return true;
		}

		/// <summary>
		/// The Finalizer runs even when the original throws, so depth is always restored. A void
		/// Finalizer lets the exception propagate.
		/// </summary>
		static void Finalizer(bool __state)
		{
			if (!__state)
			{
				return;
			}
			depth--;
			// Only the outermost return drains the queue. Replayed calls go through this patch
			// again, and draining stops them from starting a nested drain.
			if (depth > 0 || draining)
			{
				return;
			}
			draining = true;
			try
			{
				// Deferred calls can queue more, so keep draining until empty.
				while (deferred.Count > 0)
				{
					var (instance, damageReport) = deferred.Dequeue();
					// A manager destroyed while its call waited is skipped.
					if (instance)
					{
						try
						{
							instance.TriggerCharacterDeathProc(damageReport);
						}
						catch (Exception e)
						{
							// A failing deferred call is logged, so the rest of the queue still
							// runs.
							UnityEngine.Debug.LogException(e);
						}
					}
				}
			}
			finally
			{
				draining = false;
			}
		}
	}
}
