// Stand-in for the hook delegate of the game's hit event (On.RoR2.GlobalEventManager), which mods
// hook to act on every hit.
using RoR2;
using UnityEngine;

namespace On.RoR2
{
	public static partial class GlobalEventManager
	{
		public delegate void orig_OnHitEnemy(global::RoR2.GlobalEventManager self, DamageInfo damageInfo, GameObject victim);
	}
}
