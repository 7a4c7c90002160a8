// Stand-in for the Scales of the Asclepius mod: its plugin, the Gauze Pad's debuff hook and the
// IV Bag's tether, which both read their body's parts without checking them.
using System.Collections.Generic;
using BepInEx;
using RoR2;
using UnityEngine;

namespace ScalesAsclepius
{
	[BepInPlugin("noodleGemo.ScalesoftheAsclepius", "ScalesoftheAsclepius", "1.0.0")]
	public partial class ScalesAsclepiusPlugin : BaseUnityPlugin
	{
	}

	public static partial class GauzePadHooks
	{
		public static ItemIndex gauzePad;
		public static float healPerStack = 5f;

		// Each debuff that lands on a holder heals it a little per stack.
		public static void AddHealFromDebuff(CharacterBody self, BuffIndex buffType)
		{
			int stacks = self.inventory.GetItemCountEffective(gauzePad);
			self.healthComponent.health += healPerStack * stacks;
		}
	}

	// Links its owner to the bodies in range that its healing reaches.
	public partial class IVBagTether : MonoBehaviour
	{
		public static ItemIndex ivBag;
		public static ArtifactDef friendlyFire;
		public CharacterBody Owner;
		public List<Transform> TargetLinks = new List<Transform>();
		public List<CharacterBody> InRange = new List<CharacterBody>();

		// One link per bag, to allies of the owner's team, or to any body under friendly fire.
		public void Update()
		{
			int bags = Owner.inventory.GetItemCountEffective(ivBag);
			bool anyTeam = RunArtifactManager.instance.IsArtifactEnabled(friendlyFire);
			TargetLinks.Clear();
			foreach (CharacterBody body in InRange)
			{
				if (TargetLinks.Count < bags && (anyTeam || body.teamComponent.teamIndex == Owner.teamComponent.teamIndex))
				{
					TargetLinks.Add(body.transform);
				}
			}
		}
	}
}
