// Stand-in for the ZetAspects mod: its plugin and its effect hooks, which keep when each body was
// destroyed by its network id.
using System.Collections.Generic;
using BepInEx;
using UnityEngine;
using UnityEngine.Networking;

namespace TPDespair.ZetAspects
{
	[BepInPlugin("com.TPDespair.ZetAspects", "ZetAspects", "1.0.0")]
	public partial class ZetAspectsPlugin : BaseUnityPlugin
	{
	}

	public static partial class EffectHooks
	{
		public static readonly Dictionary<NetworkInstanceId, float> DestroyedBodies = new Dictionary<NetworkInstanceId, float>();

		// Add throws for an id that is already kept, as when the same body's OnDestroy runs twice.
		public static void OnDestroyHook()
		{
			On.RoR2.CharacterBody.OnDestroy += (orig, self) =>
			{
				DestroyedBodies.Add(self.netId, Time.time);
				orig(self);
			};
		}
	}
}
