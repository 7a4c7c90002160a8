// Stand-in for the WolfoQoL mod: its plugin, its scene helper, the death screen's minion healing
// tracker, the newt altar reminder and the purchase token overwrite.
using System;
using BepInEx;
using RoR2;
using UnityEngine;

namespace WolfoQoL_Client
{
	[BepInPlugin("Wolfo.WolfoQoL_Client", "WolfoQoL_Client", "1.0.0")]
	public partial class WQoLMain : BaseUnityPlugin
	{
	}

	public static partial class Help
	{
		// A Simulacrum stage is named "it" and its normal stage's name; null when there is no such
		// stage.
		public static SceneDef ITtoNormal(SceneDef scene)
		{
			return scene.cachedName.StartsWith("it") ? SceneCatalog.FindSceneDef(scene.cachedName.Substring(2)) : scene;
		}
	}
}

namespace WolfoQoL_Client.DeathScreen
{
	public static partial class ExtraStatsTracking
	{
		// The fix's lambda name <Track_MinionHealing>b__6_0 makes Track_MinionHealing the tracker's
		// 7th member; these fields stand in for the members ahead of it.
		public static float member0, member1, member2, member3;
		public static float minionHealing;
		// The mod's IL hook passes each heal message through this; here it is kept for the caller.
		public static Func<HealthComponent.HealMessage, HealthComponent.HealMessage> healTracker;

		// Heals on a body whose master has an owner count as the owner's minion healing.
		public static void Track_MinionHealing()
		{
			healTracker = message =>
			{
				CharacterBody body = message.target.GetComponent<CharacterBody>();
				MinionOwnership minion = body && body.master ? body.master.GetComponent<MinionOwnership>() : null;
				if (minion && minion.ownerMaster)
				{
					minionHealing += message.amount;
				}
				return message;
			};
		}
	}
}

namespace WolfoQoL_Client.Reminders
{
	// The stage's reminder of what is left to do; it exists only once the stage set it up.
	public partial class TreasureReminder : MonoBehaviour
	{
		public static TreasureReminder instance;
		public int newtAltars;
	}

	public static partial class Reminders_Newt
	{
		// Each newt altar that starts on a client is counted for the reminder.
		public static void CheckIfAnyNewtsSpawnedForReminder(On.RoR2.PortalStatueBehavior.orig_PreStartClient orig, PortalStatueBehavior self)
		{
			orig(self);
			TreasureReminder.instance.newtAltars++;
		}
	}
}

namespace WolfoQoL_Client.Text
{
	public partial class PurchaseTokenOverwrite : MonoBehaviour
	{
		public string displayNameToken;

		// Puts the token on the object's purchase interaction, with its matching prompt token.
		public void OnEnable()
		{
			PurchaseInteraction purchase = GetComponent<PurchaseInteraction>();
			purchase.displayNameToken = displayNameToken;
			purchase.contextToken = displayNameToken.Replace("_NAME", "_CONTEXT");
		}
	}
}
