// Stand-in for the game's newt altars (RoR2.PortalStatueBehavior) and the hook delegate
// (On.RoR2.PortalStatueBehavior) that mods hook their start on a client with.
using UnityEngine.Networking;

namespace RoR2
{
	public partial class PortalStatueBehavior : NetworkBehaviour
	{
	}
}

namespace On.RoR2
{
	public static partial class PortalStatueBehavior
	{
		public delegate void orig_PreStartClient(global::RoR2.PortalStatueBehavior self);
	}
}
