/*
 * Calls hooks and methods of other mods' types, with the plugin started, on inputs where a body,
 * model, run, inventory, target or token is missing, null or passed through Gone, and checks that
 * each call completes and, where an original handler is passed in, that it still runs. Body builds
 * a full character that serves as the live case. Tests that install hook delegates or set statics
 * such as Run.instance, TreasureReminder.instance or Time.time clear them in finally, so other
 * tests see neither the handler nor the value.
 */
using RoR2;
using Sandswept.DoTs;
using ScalesAsclepius;
using ShareSuite;
using TPDespair.ZetAspects;
using UnityEngine;
using VAPI;
using WolfoQoL_Client;
using WolfoQoL_Client.DeathScreen;
using WolfoQoL_Client.Reminders;
using WolfoQoL_Client.Text;
using Xunit;
using static Tests.Host;

namespace Tests
{
	// The fixes for Nautilus, Sandswept, Scales of the Asclepius, ShareSuite, VAPI, WolfoQoL and
	// ZetAspects, each through its mod's method.
	public class ModsNToZTests
	{
		// A body holding one of item 0, which each mod item here is.
		static CharacterBody Body()
		{
			// The inventory gets one of the default item index, which is 0.
			var body = Make<CharacterBody>();
			body.inventory = body.gameObject.AddComponent<Inventory>();
			body.inventory.GiveItemPermanent(default);
			body.healthComponent = body.gameObject.AddComponent<HealthComponent>();
			body.teamComponent = body.gameObject.AddComponent<TeamComponent>();
			return body;
		}

		[Fact]
		public void NautilusXenobacteriaDeadAttacker()
		{
			_ = Host.Plugin;
			// The test then invokes the hook delegate directly and sets it back to null in
			// finally, so the handler does not stay attached to other tests.
			new Nautilus.Items.Xenobacteria().RegisterHooks();
			// Either one left destroyed would throw in the hook.
			var info = new InflictDotInfo { attackerObject = Gone(new GameObject()), victimObject = Gone(new GameObject()), duration = 2f };
			int ran = 0;
			try
			{
				// Both the Gone pair and the live pair must reach the original handler, so ran
				// ends at 2, and the duration starts at 2 and ends at 3.
				On.RoR2.DotController.InflictDot_refInflictDotInfo((ref InflictDotInfo i) => ran++, ref info);
				(info.attackerObject, info.victimObject) = (Body().gameObject, Body().gameObject);
				On.RoR2.DotController.InflictDot_refInflictDotInfo((ref InflictDotInfo i) => ran++, ref info);
			}
			finally
			{
				On.RoR2.DotController.InflictDot_refInflictDotInfo = null;
			}
			Assert.Equal((2, 3f), (ran, info.duration));
		}

		[Fact]
		public void SandsweptDecayNoModel()
		{
			_ = Host.Plugin;
			var dot = Make<DotController>();
			dot.victimBody = Body();
			int ran = 0;
			// With no model locator, the visuals hook must still call the original; after a
			// locator with a model transform is set, it also adds a DecayOverlay.
			Decay.DotController_UpdateDotVisuals(_ => ran++, dot);
			dot.victimBody.modelLocator = dot.gameObject.AddComponent<ModelLocator>();
			dot.victimBody.modelLocator.modelTransform = dot.transform;
			Decay.DotController_UpdateDotVisuals(_ => ran++, dot);
			Assert.Equal(2, ran);
			Assert.True(dot.GetComponent<DecayOverlay>());
		}

		[Fact]
		public void ScalesGauzePadDeadBody()
		{
			_ = Host.Plugin;
			// A null body must be ignored; a live body is healed, and the assertion expects 105
			// health afterwards.
			GauzePadHooks.AddHealFromDebuff(null, default);
			var body = Body();
			GauzePadHooks.AddHealFromDebuff(body, default);
			Assert.Equal(105f, body.healthComponent.health);
		}

		[Fact]
		public void ScalesIVBagNoInventory()
		{
			_ = Host.Plugin;
			var tether = Make<IVBagTether>();
			tether.Owner = Make<CharacterBody>();
			tether.TargetLinks.Add(tether.transform);
			// An owner without an inventory must have its target links cleared; with full bodies
			// and a RunArtifactManager present, one link is made to the in-range body.
			tether.Update();
			Assert.Empty(tether.TargetLinks);
			tether.Owner = Body();
			tether.InRange.Add(Body());
			RunArtifactManager.instance = tether.gameObject.AddComponent<RunArtifactManager>();
			try
			{
				tether.Update();
			}
			finally
			{
				RunArtifactManager.instance = null;
			}
			Assert.Single(tether.TargetLinks);
		}

		[Fact]
		public void ShareSuiteBloodShrine()
		{
			_ = Host.Plugin;
			var master = Make<CharacterMaster>();
			int before = MoneySharingHooks.SharedMoneyValue;
			// The first purchase has a master with no body and must share nothing, so only the
			// second call, with a body, adds its 50 to the shared total.
			MoneySharingHooks.OnShopPurchase(master, 0.5f);
			master.body = Body();
			MoneySharingHooks.OnShopPurchase(master, 0.5f);
			Assert.Equal(before + 50, MoneySharingHooks.SharedMoneyValue);
		}

		[Fact]
		public void ShareSuiteTomeMoneyNoRun()
		{
			_ = Host.Plugin;
			int before = MoneySharingHooks.SharedMoneyValue;
			// Without a run, tome money must not be shared; with Run.instance set, 10 is added
			// once.
			MoneySharingHooks.ShareTomeMoney(10);
			Run.instance = Make<Run>();
			try
			{
				MoneySharingHooks.ShareTomeMoney(10);
			}
			finally
			{
				Run.instance = null;
			}
			Assert.Equal(before + 10, MoneySharingHooks.SharedMoneyValue);
		}

		[Fact]
		public void VAPIVisualModifierNoModel()
		{
			_ = Host.Plugin;
			// replacesMeshes sends the call down the mesh path: with no model it returns null and
			// reports nothing applied, and with a model carrying a renderer it returns a value and
			// applied is true.
			var modifier = new CharacterVariantVisualModifier { replacesMeshes = true };
			Assert.Null(modifier.ApplyVisualModifiers(null, out bool applied));
			Assert.False(applied);
			var model = Make<CharacterModel>();
			model.gameObject.AddComponent<Renderer>();
			Assert.NotNull(modifier.ApplyVisualModifiers(model, out applied));
			Assert.True(applied);
		}

		[Fact]
		public void WolfoQoLMinionHealing()
		{
			_ = Host.Plugin;
			// Track_MinionHealing sets healTracker, which is cleared in finally. A message with no
			// target comes back as the same object, while a minion target adds the healed 5 to
			// minionHealing.
			ExtraStatsTracking.Track_MinionHealing();
			try
			{
				var message = new HealthComponent.HealMessage { amount = 5f };
				Assert.Same(message, ExtraStatsTracking.healTracker(message));
				var minion = Body();
				minion.master = minion.gameObject.AddComponent<CharacterMaster>();
				minion.gameObject.AddComponent<MinionOwnership>().ownerMaster = minion.master;
				message.target = minion.gameObject;
				float before = ExtraStatsTracking.minionHealing;
				ExtraStatsTracking.healTracker(message);
				Assert.Equal(before + 5f, ExtraStatsTracking.minionHealing);
			}
			finally
			{
				ExtraStatsTracking.healTracker = null;
			}
		}

		[Fact]
		public void WolfoQoLSimuStageNoBaseScene()
		{
			_ = Host.Plugin;
			var simulacrum = ScriptableObject.CreateInstance<SceneDef>();
			simulacrum.cachedName = "itplains";
			// While no plains scene is in the catalog, itplains maps to itself; once plains is
			// added to allSceneDefs, it maps to that scene, which is removed again in finally.
			Assert.Same(simulacrum, Help.ITtoNormal(simulacrum));
			var plains = ScriptableObject.CreateInstance<SceneDef>();
			plains.cachedName = "plains";
			SceneCatalog.allSceneDefs.Add(plains);
			try
			{
				Assert.Same(plains, Help.ITtoNormal(simulacrum));
			}
			finally
			{
				SceneCatalog.allSceneDefs.Remove(plains);
			}
		}

		[Fact]
		public void WolfoQoLNewtReminder()
		{
			_ = Host.Plugin;
			int ran = 0;
			// With no TreasureReminder instance, the original still runs and nothing is counted;
			// with one, both calls have reached the original, so ran is 2 and one newt altar is
			// counted.
			Reminders_Newt.CheckIfAnyNewtsSpawnedForReminder(_ => ran++, null);
			TreasureReminder.instance = Make<TreasureReminder>();
			try
			{
				Reminders_Newt.CheckIfAnyNewtsSpawnedForReminder(_ => ran++, null);
				Assert.Equal((2, 1), (ran, TreasureReminder.instance.newtAltars));
			}
			finally
			{
				TreasureReminder.instance = null;
			}
		}

		[Fact]
		public void WolfoQoLPurchaseTokenNull()
		{
			_ = Host.Plugin;
			var purchase = Make<PurchaseInteraction>();
			var overwrite = purchase.gameObject.AddComponent<PurchaseTokenOverwrite>();
			// OnEnable with no displayNameToken must leave the purchase alone; with SHRINE_NAME
			// set, it writes SHRINE_CONTEXT as the context token.
			overwrite.OnEnable();
			overwrite.displayNameToken = "SHRINE_NAME";
			overwrite.OnEnable();
			Assert.Equal("SHRINE_CONTEXT", purchase.contextToken);
		}

		[Fact]
		public void ZetAspectsDestroyedBodies()
		{
			_ = Host.Plugin;
			// OnDestroyHook installs the OnDestroy handler, which is cleared in finally along with
			// Time.time. Both calls reach the original, and the second, made at time 5, stores
			// that time in DestroyedBodies under the body's netId.
			EffectHooks.OnDestroyHook();
			var body = Make<CharacterBody>();
			int ran = 0;
			try
			{
				On.RoR2.CharacterBody.OnDestroy(_ => ran++, body);
				Time.time = 5f;
				On.RoR2.CharacterBody.OnDestroy(_ => ran++, body);
			}
			finally
			{
				On.RoR2.CharacterBody.OnDestroy = null;
				Time.time = 0f;
			}
			Assert.Equal(2, ran);
			Assert.Equal(5f, EffectHooks.DestroyedBodies[body.netId]);
		}
	}
}
