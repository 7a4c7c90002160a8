// Stand-in for the Nautilus mod: its plugin and the Xenobacteria item, whose damage over time hook
// reads the attacker's and victim's bodies through plain C# null checks.
using BepInEx;
using RoR2;
using UnityEngine;

namespace Nautilus
{
	[BepInPlugin("com.Hex3.Nautilus", "Nautilus", "1.0.0")]
	public partial class NautilusPlugin : BaseUnityPlugin
	{
	}
}

namespace Nautilus.Items
{
	public partial class Xenobacteria
	{
		// The fix's lambda name <RegisterHooks>b__27_0 makes RegisterHooks the item's 28th member;
		// these fields stand in for the members ahead of it.
		public object member0, member1, member2, member3, member4, member5, member6, member7, member8, member9,
			member10, member11, member12, member13, member14, member15, member16, member17, member18, member19,
			member20, member21, member22, member23, member24;
		public ItemIndex itemIndex;
		public float durationPerStack = 0.5f;

		// Each stack on the attacker makes its damage over time last longer on a living victim. The ?.
		// checks pass a destroyed object, whose GetComponent then throws.
		public void RegisterHooks()
		{
			On.RoR2.DotController.InflictDot_refInflictDotInfo += (On.RoR2.DotController.orig_InflictDot_refInflictDotInfo orig, ref InflictDotInfo self) =>
			{
				CharacterBody attacker = self.attackerObject?.GetComponent<CharacterBody>();
				CharacterBody victim = self.victimObject?.GetComponent<CharacterBody>();
				if (attacker?.inventory != null && victim != null)
				{
					self.duration *= 1f + durationPerStack * attacker.inventory.GetItemCountEffective(itemIndex);
				}
				orig(ref self);
			};
		}
	}
}
