// Stand-in for the game's buyable interactables (RoR2.PurchaseInteraction, RoR2.Interactor) and
// the hook delegate (On.RoR2.PurchaseInteraction) that mods hook a purchase with.
using UnityEngine;
using UnityEngine.Networking;

namespace RoR2
{
	public partial class Interactor : MonoBehaviour
	{
	}

	public partial class PurchaseInteraction : NetworkBehaviour
	{
	}
}

namespace On.RoR2
{
	public static partial class PurchaseInteraction
	{
		public delegate void orig_OnInteractionBegin(global::RoR2.PurchaseInteraction self, global::RoR2.Interactor activator);
	}
}
