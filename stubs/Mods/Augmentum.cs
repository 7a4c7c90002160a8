// Stand-in for the Augmentum mod: its plugin and the Mini Matroyshka item's purchase hook.
using BepInEx;
using RoR2;

namespace Augmentum
{
	[BepInPlugin("com.BrandonRosa.Augmentum", "Augmentum", "1.0.0")]
	public partial class AugmentumPlugin : BaseUnityPlugin
	{
	}
}

namespace Augmentum.Modules.Pickups.Items.CoreItems
{
	public partial class MiniMatroyshka
	{
		const string CloneSuffix = "(Clone)";

		// A bought chest becomes its mini version, named after the chest's name without the suffix
		// that instantiating it added.
		public void PurchaseInteraction_OnInteractionBegin(On.RoR2.PurchaseInteraction.orig_OnInteractionBegin orig, PurchaseInteraction self, Interactor activator)
		{
			orig(self, activator);
			string chestName = self.gameObject.name;
			self.gameObject.name = "Mini " + chestName.Substring(0, chestName.Length - CloneSuffix.Length);
		}
	}
}
