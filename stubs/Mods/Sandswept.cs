// Stand-in for the Sandswept mod: its plugin and the Decay damage over time, whose visuals hook
// reads the victim's model without checking that there is one.
using BepInEx;
using RoR2;
using UnityEngine;

namespace Sandswept
{
	[BepInPlugin("com.TeamSandswept.Sandswept", "Sandswept", "1.0.0")]
	public partial class SandsweptPlugin : BaseUnityPlugin
	{
	}
}

namespace Sandswept.DoTs
{
	public partial class Decay
	{
		// After the game's own visuals, the victim's model gets the decay overlay.
		public static void DotController_UpdateDotVisuals(On.RoR2.DotController.orig_UpdateDotVisuals orig, DotController self)
		{
			orig(self);
			Transform model = self.victimBody.modelLocator.modelTransform;
			if (!model.GetComponent<DecayOverlay>())
			{
				model.gameObject.AddComponent<DecayOverlay>();
			}
		}
	}

	public partial class DecayOverlay : MonoBehaviour
	{
	}
}
