// Stand-in for the game's damage over time (RoR2.InflictDotInfo, RoR2.DotController) and the hook
// delegates (On.RoR2.DotController) that mods hook it with.
using UnityEngine;
using UnityEngine.Networking;

namespace RoR2
{
	// What a damage over time effect is put on: who inflicts it, on whom, and for how long.
	public partial struct InflictDotInfo
	{
		public GameObject attackerObject;
		public GameObject victimObject;
		public float duration;
	}

	// Runs the damage over time effects on one victim.
	public partial class DotController : NetworkBehaviour
	{
		public CharacterBody victimBody;
	}
}

namespace On.RoR2
{
	public static partial class DotController
	{
		public delegate void orig_InflictDot_refInflictDotInfo(ref global::RoR2.InflictDotInfo inflictDotInfo);
		public delegate void hook_InflictDot_refInflictDotInfo(orig_InflictDot_refInflictDotInfo orig, ref global::RoR2.InflictDotInfo inflictDotInfo);
		public delegate void orig_UpdateDotVisuals(global::RoR2.DotController self);

		// HookGen's event puts the hooks on the game method; here they are kept for the caller to run.
		public static hook_InflictDot_refInflictDotInfo InflictDot_refInflictDotInfo;
	}
}
