/*
 * Exercises Starstorm2 and MSU components at their edge cases: destroyed objects, bodies without
 * inventory, motor or hurt boxes, null trades, and a client run with no generators. Small helpers
 * build bare Unity objects through Host.Make. InRun swaps in a temporary Run and pickup catalog,
 * runs the action, collects the pickup droplets it spawned, then restores the globals. Tests that
 * touch static state restore it in finally blocks so later tests start clean. Examples include
 * Birthright, MongerTarTrailManager.instance, the interactable providers and ItemOnEliteKill.
 */
using System;
using System.Collections.Generic;
using MSU;
using RoR2;
using SS2;
using SS2.Components;
using SS2.Items;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using Xunit;
using static Tests.Host;

namespace Tests
{
	// The fixes for Starstorm2 and MSU, run against their stand-ins.
	public class Starstorm2Tests
	{
		/// <summary>
		/// Through the catalog InRun installs, pickup index 1 resolves to item index 1.
		/// </summary>
		static readonly PickupIndex pickup = new PickupIndex(1);

		public Starstorm2Tests()
		{
			// Reading Host.Plugin makes sure the host has created the plugin before any test body
			// runs; the discard keeps only that side effect.
			_ = Host.Plugin;
		}

		// Runs the action in a run of that many players, pickup i giving item i; gives the droplets.
		static List<PickupDropletController> InRun(int players, Action action)
		{
			// The previous run and catalog are kept so the finally block can put them back even
			// when the action throws.
			var (run, entries) = (Run.instance, PickupCatalog.entries);
			Run.instance = Make<Run>();
			Run.instance.participatingPlayerCount = players;
			// A fixed seed makes every roll on treasureRng repeat from run to run.
			Run.instance.treasureRng = new Xoroshiro128Plus(1);
			// Two entries: pickup 0 gives item 0 and pickup 1 gives item 1, so any other index is
			// outside the catalog.
			PickupCatalog.entries = new[] { new PickupDef { itemIndex = 0 }, new PickupDef { itemIndex = (ItemIndex)1 } };
			try
			{
				action();
				// The list is copied because the finally block clears the shared instances list
				// before the caller reads the result.
				return new List<PickupDropletController>(PickupDropletController.instances);
			}
			finally
			{
				(Run.instance, PickupCatalog.entries) = (run, entries);
				// Without this, droplets from one test would be counted by the next.
				PickupDropletController.instances.Clear();
			}
		}

		static CharacterBody Body(Vector3 position = default)
		{
			var body = Make<CharacterBody>("Body");
			body.transform.position = position;
			return body;
		}

		static ItemDef Item(int index)
		{
			var item = ScriptableObject.CreateInstance<ItemDef>();
			item.itemIndex = (ItemIndex)index;
			return item;
		}

		static TradeDef Trade(ItemDef desiredItem)
		{
			var trade = ScriptableObject.CreateInstance<TradeDef>();
			trade.desiredItem = desiredItem;
			return trade;
		}

		static DirectorCardCategorySelection Dccs()
		{
			var dccs = ScriptableObject.CreateInstance<DirectorCardCategorySelection>();
			// One empty category slot lets tests read categories[0].cards, which stays null until
			// a card is added.
			dccs.categories = new DirectorCardCategorySelection.Category[1];
			return dccs;
		}

		// Adds the pool's interactables with one provider; gives its card.
		static DirectorCard AddInteractables(DccsPool.Category category)
		{
			var pool = ScriptableObject.CreateInstance<DccsPool>();
			pool.poolCategories = new[] { category };
			var provider = new InteractableCardProvider { stageName = "stage", card = new DirectorCard() };
			// The provider is registered in the module's static list only for this call and is
			// removed in finally, so no other test sees it.
			InteractableModule._interactableCardProviders.Add(provider);
			try
			{
				InteractableModule.AddCustomInteractables(pool, "stage");
			}
			finally
			{
				InteractableModule._interactableCardProviders.Remove(provider);
			}
			// The card is returned so tests can compare by identity.
			return provider.card;
		}

		[Fact]
		public void DestroyCustomModelSkipsDestroyedModel()
		{
			var helper = Make<ItemTierPickupDisplayHelper>();
			helper.customModel = new GameObject("Gone");
			GameObject.Destroy(helper.customModel);
			// A model that is already destroyed must be passed over without throwing; the second
			// call, with a live model, must destroy it, which Unity's bool conversion then reports
			// as false.
			ItemTierModule.DestroyCustomModel(helper);
			var model = helper.customModel = new GameObject("Model");
			ItemTierModule.DestroyCustomModel(helper);
			Assert.False(model);
		}

		[Fact]
		public void InteractablePoolAddsProvidersOnceToConditionalDccs()
		{
			var dccs = Dccs();
			// The same selection appears in both the conditional and the fallback lists, yet it
			// must receive the card exactly once.
			var card = AddInteractables(new DccsPool.Category
			{
				includedIfConditionsMet = new[] { new DccsPool.ConditionalPoolEntry { dccs = dccs } },
				includedIfNoConditionsMet = new[] { new DccsPool.PoolEntry { dccs = dccs } }
			});
			Assert.Equal(new[] { card }, dccs.categories[0].cards);
		}

		[Fact]
		public void InteractablePoolWithAlwaysIncludedDccsRunsOriginal()
		{
			DirectorCardCategorySelection always = Dccs(), conditional = Dccs();
			// When an always-included entry exists, only that selection gets the card and the
			// conditional one keeps null cards.
			var card = AddInteractables(new DccsPool.Category
			{
				alwaysIncluded = new[] { new DccsPool.PoolEntry { dccs = always } },
				includedIfConditionsMet = new[] { new DccsPool.ConditionalPoolEntry { dccs = conditional } }
			});
			Assert.Equal(new[] { card }, always.categories[0].cards);
			Assert.Null(conditional.categories[0].cards);
		}

		[Fact]
		public void BirthrightHealthBarCountsNoInventoryAsNone()
		{
			var old = SS2Content.Items.Birthright;
			// Birthright is replaced by an item with index 1, so giving item 1 below counts as
			// holding it.
			SS2Content.Items.Birthright = Item(1);
			try
			{
				var body = Body();
				// A body with no inventory must count as having no Birthright rather than
				// throwing.
				Assert.False(BirthrightChimeraHelper.HealthBarOnUpdateBarInfos(body));
				body.inventory = Make<Inventory>();
				body.inventory.GiveItemPermanent((ItemIndex)1);
				Assert.True(BirthrightChimeraHelper.HealthBarOnUpdateBarInfos(body));
			}
			finally
			{
				SS2Content.Items.Birthright = old;
			}
		}

		[Fact]
		public void ClientRunRngRollsWithSeedZero()
		{
			// A client's run has no generators.
			InRun(1, () =>
			{
				// With treasureRng null, the storm must fall back to a seed-0 generator, so its
				// start time equals the first RangeFloat(60, 120) of Xoroshiro128Plus(0).
				Run.instance.treasureRng = null;
				var storm = Make<StormController>();
				storm.Start();
				Assert.Equal(new Xoroshiro128Plus(0).RangeFloat(60f, 120f), storm.stormStartTime);
				Make<StarstormBehavior>().Start();
				// Initialize sets onEliteKilled; the finally block clears it and resets
				// dropsThisStage so the handler and count do not leak.
				ItemOnEliteKill.Initialize();
				try
				{
					ItemOnEliteKill.onEliteKilled(new DamageReport { victimBody = Body() });
				}
				finally
				{
					(ItemOnEliteKill.onEliteKilled, ItemOnEliteKill.dropsThisStage) = (null, 0);
				}
			});
		}

		[Fact]
		public void EliteEventDropsRingPerPlayerWithoutShardStorm()
		{
			var boss = Make<EliteEventMissionController.OnBossKilledServer>();
			boss.drop = pickup;
			var report = new DamageReport { victimBody = Body(new Vector3(1f, 2f, 3f)) };
			// Four players give four droplets, all at the victim's core position and all carrying
			// the boss's pickup.
			var ring = InRun(4, () => boss.OnKilledServer(report));
			Assert.Equal(4, ring.Count);
			Assert.All(ring, d => Assert.Equal((pickup, report.victimBody.corePosition), (d.pickup.pickupIndex, d.transform.position)));
			// Each droplet flies a quarter turn from the one before.
			for (int i = 1; i < ring.Count; i++)
				Assert.True(Vector3.Distance(Quaternion.AngleAxis(90f, Vector3.up) * ring[i - 1].velocity, ring[i].velocity) < 0.01f);
			// With one player, the single droplet goes straight up at speed 20.
			var single = Assert.Single(InRun(1, () => boss.OnKilledServer(report)));
			Assert.Equal((pickup, Vector3.up * 20f), (single.pickup.pickupIndex, single.velocity));
		}

		[Fact]
		public void IceToolSkipsBodyWithoutMotor()
		{
			var behavior = Make<IceTool.IceToolBodyBehavior>();
			behavior.body = Body();
			// Start on a body with no motor must not throw; once a motor exists, Start must set
			// its airControl to 1.
			behavior.Start();
			behavior.body.characterMotor = Make<CharacterMotor>();
			behavior.Start();
			Assert.Equal(1f, behavior.body.characterMotor.airControl);
		}

		[Fact]
		public void LerpRainWithoutVolumeIsDisabled()
		{
			LerpRainIntensity lerp = null;
			// Two components share the name, but exactly one matching warning line is required.
			var lines = Host.Capture(() => { lerp = Make<LerpRainIntensity>("Rainless"); Make<LerpRainIntensity>("Rainless"); });
			Assert.False(lerp.enabled);
			Assert.Single(lines, line => line.StartsWith("Warning: Disabled SS2 LerpRainIntensity on 'Rainless'"));
			// Giving the volume a profile with a SobelRain setting and running Awake again must
			// pick that setting as rain.
			lerp.postProcessVolume = Make<PostProcessVolume>();
			lerp.postProcessVolume.profile = ScriptableObject.CreateInstance<PostProcessProfile>();
			lerp.postProcessVolume.profile.settings.Add(ScriptableObject.CreateInstance<SobelRain>());
			lerp.Awake();
			Assert.Same(lerp.postProcessVolume.profile.settings[0], lerp.rain);
		}

		// A mimic without pivot drops its one pickup from its own place.
		static void AssertDropsFromItself(Component mimic, Action dropItems)
		{
			// Placing the mimic away from the origin shows that the droplet took its position from
			// the mimic's own transform.
			mimic.transform.position = new Vector3(4f, 0f, 0f);
			Assert.Equal(mimic.transform.position, Assert.Single(InRun(1, dropItems)).transform.position);
		}

		[Fact]
		public void MimicDropItemsUsesOwnTransformWithoutPivot()
		{
			var mimic = Make<MimicInventoryManager>();
			mimic.items.Add(pickup);
			AssertDropsFromItself(mimic, mimic.DropItems);
			// After dropping, pickupPivot must have been set to the mimic's own transform.
			Assert.Same(mimic.transform, mimic.pickupPivot);
		}

		[Fact]
		public void MimicEquipDropItemsUsesOwnTransformWithoutPivot()
		{
			var mimic = Make<MimicEquipInventoryManager>();
			mimic.equipment = pickup;
			AssertDropsFromItself(mimic, mimic.DropItems);
			Assert.Same(mimic.transform, mimic.pickupPivot);
		}

		[Fact]
		public void MongerTarTrailDisableNeedsManager()
		{
			var trail = Make<MongerTarTrail>();
			// With no manager instance, OnDisable must return quietly.
			trail.OnDisable();
			var manager = MongerTarTrailManager.instance = Make<MongerTarTrailManager>();
			try
			{
				manager.trails.Add(trail);
				// With a manager present, disabling removes the trail from its list.
				trail.OnDisable();
				Assert.Empty(manager.trails);
			}
			finally
			{
				MongerTarTrailManager.instance = null;
			}
		}

		[Fact]
		public void StickyOverloaderSkipsBombForDestroyedVictim()
		{
			var overloader = Make<StickyOverloaderController>();
			overloader.bombPrefab = new GameObject("Bomb");
			var victim = Body();
			GameObject.Destroy(victim.gameObject);
			// A destroyed victim must yield no bomb; a live victim at (0, 5, 0) gets one at its
			// core position.
			overloader.TrySpawnBomb(victim);
			Assert.Null(overloader.bomb);
			overloader.TrySpawnBomb(victim = Body(new Vector3(0f, 5f, 0f)));
			Assert.Equal(victim.corePosition, overloader.bomb.transform.position);
		}

		[Fact]
		public void StickyOverloaderUpdateSkipsMissingHurtBox()
		{
			var overloader = Make<StickyOverloaderController>();
			overloader.stuckBody = Body();
			// A body with no hurt box group leaves the overloader at the origin; once a hurt box
			// at (0, 3, 0) exists, Update moves it there.
			overloader.Update();
			Assert.Equal(Vector3.zero, overloader.transform.position);
			var hurtBox = Make<HurtBox>();
			hurtBox.transform.position = new Vector3(0f, 3f, 0f);
			overloader.stuckBody.hurtBoxGroup = Make<HurtBoxGroup>();
			overloader.stuckBody.hurtBoxGroup.hurtBoxes = new[] { hurtBox };
			overloader.Update();
			Assert.Equal(hurtBox.transform.position, overloader.transform.position);
		}

		[Fact]
		public void TeleporterUpgradeSkipsMissingEffects()
		{
			var light = Make<Light>("TeleporterLight");
			light.transform.parent = new GameObject("Teleporter").transform;
			// Awake runs here and finds the light but no beacon particles.
			var upgrade = light.transform.parent.gameObject.AddComponent<TeleporterUpgradeController>();
			upgrade.EtherealUpgradeInternal();
			Assert.Same(light, upgrade.teleporterLight);
			Assert.Equal(upgrade.etherealColor, light.color);
			// A teleporter with no children has no light either.
			Make<TeleporterUpgradeController>().EtherealUpgradeInternal();
		}

		[Fact]
		public void TerminationNeedsBossDropTable()
		{
			var report = new DamageReport { victimBody = Body() };
			var rewards = report.victimBody.gameObject.AddComponent<DeathRewards>();
			// A victim whose DeathRewards has no boss drop table must drop nothing; with a table
			// holding the pickup, exactly one droplet of it appears.
			Assert.Empty(InRun(1, () => RelicOfTermination.TerminationDeathHook(report)));
			rewards.bossDropTable = ScriptableObject.CreateInstance<PickupDropTable>();
			rewards.bossDropTable.pickups = new[] { pickup };
			Assert.Equal(pickup, Assert.Single(InRun(1, () => RelicOfTermination.TerminationDeathHook(report))).pickup.pickupIndex);
		}

		[Fact]
		public void TradeControllerSkipsBadPickupAndDropsBadTrades()
		{
			var trader = Make<TradeController>();
			var wanted = Trade(Item(1));
			// The list holds a null trade, a trade with no desired item and one valid trade for
			// item 1.
			trader.trades = new[] { null, Trade(null), wanted };
			var lines = Host.Capture(() => InRun(1, () =>
			{
				// Pickup 7 lies outside the two-entry catalog and must be passed over; pickup 1
				// then selects the trade wanting item 1, and the two empty trades are removed with
				// one warning.
				trader.BeginTrading(7);
				trader.BeginTrading(1);
			}));
			Assert.Equal(new[] { wanted }, trader.trades);
			Assert.Same(wanted, trader.currentTrade);
			Assert.Contains(lines, line => line.StartsWith("Warning: Removed 2 SS2 trade(s) with no item"));
		}

		[Fact]
		public void TradeControllerCleansTradesOnce()
		{
			var trader = Make<TradeController>();
			var wanted = Trade(Item(1));
			trader.trades = new[] { wanted, null };
			InRun(1, () => trader.BeginTrading(1));
			Assert.Equal(new[] { wanted }, trader.trades);
			// A fresh array holding a null, assigned after the first cleanup, must be left as the
			// same untouched reference, so cleaning runs only once per controller.
			var again = trader.trades = new[] { wanted, null };
			InRun(1, () => trader.BeginTrading(1));
			Assert.Same(again, trader.trades);
		}
	}
}
