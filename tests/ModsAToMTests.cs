/*
 * Calls hook handlers and methods of other mods' types, with the plugin started, on inputs where
 * something they read is null, missing or absent, and checks that each call completes; then it
 * supplies the missing piece to show the normal result. Body and HurtBoxOf build the minimal team
 * and health links that handlers follow from a hurt box to a body. Find reaches ModCompat's
 * FindMethod by reflection with a method name that does not exist, so its logging for absent mods
 * and absent methods can be checked. Statics such as RunArtifactManager.instance, Run.instance,
 * NetworkServer.active and localUsersList are restored in finally blocks.
 */
using HarmonyLib;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;
using static Tests.Host;

namespace Tests
{
	// The fixes for AncientScepter, Augmentum, BootlegBestiary, Driver, EnemiesReturns, Expedition,
	// LoadingSpriteAdditions and MoreMountains, and ModCompat's lookups.
	public class ModsAToMTests
	{
		public ModsAToMTests() => _ = Host.Plugin;

		/// <summary>
		/// A body whose TeamComponent links both ways, so a lookup from either the team side or the
		/// body side resolves.
		/// </summary>
		static CharacterBody Body(TeamIndex team)
		{
			var body = Make<CharacterBody>();
			body.teamComponent = body.gameObject.AddComponent<TeamComponent>();
			body.teamComponent.teamIndex = team;
			body.teamComponent.body = body;
			return body;
		}

		/// <summary>
		/// A hurt box whose health component points at body, which may be null to stand for a
		/// bodiless hurt box.
		/// </summary>
		static HurtBox HurtBoxOf(CharacterBody body)
		{
			var hurtBox = Make<HurtBox>();
			hurtBox.healthComponent = Make<HealthComponent>();
			hurtBox.healthComponent.body = body;
			return hurtBox;
		}

		/// <summary>
		/// Looks up FindMethod by its full name through HarmonyLib and calls it statically with the
		/// given mod id and a method name that MoreMountainsPlugin lacks, so every call ends on the
		/// not-found path.
		/// </summary>
		static object Find(string guid) => AccessTools.Method("BaseGameFixes.Patches.ModCompat.ModCompat:FindMethod")
			.Invoke(null, new object[] { guid, "MoreMountains.MoreMountainsPlugin", "NoSuchMethod" });

		[Fact]
		public void AncientScepterRerollsWithoutRun()
		{
			var inventory = Make<Inventory>();
			inventory.GiveItemPermanent((ItemIndex)1);
			var item = new AncientScepter.AncientScepterItem { scepterIndex = (ItemIndex)1, rerollIndex = (ItemIndex)2, commandArtifact = ScriptableObject.CreateInstance<ArtifactDef>() };
			RunArtifactManager.instance = Make<RunArtifactManager>();
			RunArtifactManager.instance.enabledArtifacts.Add(item.commandArtifact);
			try
			{
				// With the command artifact enabled, RerollUnused must leave the scepter item
				// alone; after the manager is cleared, a call with no run still rerolls it into
				// rerollIndex.
				item.RerollUnused(inventory);
			}
			finally
			{
				RunArtifactManager.instance = null;
			}
			Assert.Equal(1, inventory.GetItemCountPermanent((ItemIndex)1));
			item.RerollUnused(inventory);
			Assert.Equal(1, inventory.GetItemCountPermanent((ItemIndex)2));
		}

		[Fact]
		public void ChefGlazeHitWithoutAttacker()
		{
			var victim = Body(TeamIndex.Monster);
			var glaze = new AncientScepter.ChefGlaze2();
			// With no attacker, the handler must neither throw nor buff the victim; with an
			// attacker holding the glaze buff, the victim gains one buff.
			glaze.GlobalEventManager_OnHitEnemy((_, _, _) => { }, null, new DamageInfo(), victim.gameObject);
			Assert.Empty(victim.buffs);
			var attacker = Body(TeamIndex.Player);
			attacker.buffs.Add(glaze.glazeBuff);
			glaze.GlobalEventManager_OnHitEnemy((_, _, _) => { }, null, new DamageInfo { attacker = attacker.gameObject }, victim.gameObject);
			Assert.Single(victim.buffs);
		}

		[Fact]
		public void MatroyshkaKeepsShortChestName()
		{
			var chest = Make<PurchaseInteraction>();
			// Both the plain name and the name with the (Clone) suffix must end up as Mini Chest,
			// so the rename cannot depend on the suffix.
			foreach (string name in new[] { "Chest", "Chest(Clone)" })
			{
				chest.gameObject.name = name;
				new Augmentum.Modules.Pickups.Items.CoreItems.MiniMatroyshka().PurchaseInteraction_OnInteractionBegin((_, _) => { }, chest, null);
				Assert.Equal("Mini Chest", chest.gameObject.name);
			}
		}

		[Fact]
		public void DemineurDeathWithoutHeadLands()
		{
			var death = new BootlegBestiary.Demineur.EntityStates.Death();
			// A death state with no head transform must still count as landed, and one with its
			// head at the origin and groundHeight 1 must land too.
			death.FixedUpdate();
			Assert.True(death.helmetImpact);
			death = new BootlegBestiary.Demineur.EntityStates.Death { headTransform = new GameObject().transform, groundHeight = 1f };
			death.FixedUpdate();
			Assert.True(death.helmetImpact);
		}

		[Fact]
		public void DriverCrosshairOnBodilessHurtBox()
		{
			var crosshair = Make<RobDriver.Modules.Components.UI.DynamicCrosshair>();
			// A hurt box with no body must not count as an enemy; with a Monster body behind it,
			// onEnemy turns true.
			crosshair.hurtBox = HurtBoxOf(null);
			crosshair.Simulate();
			Assert.False(crosshair.onEnemy);
			crosshair.hurtBox = HurtBoxOf(Body(TeamIndex.Monster));
			crosshair.Simulate();
			Assert.True(crosshair.onEnemy);
		}

		[Fact]
		public void ShardRpcSkippedOnClient()
		{
			var helper = Make<EnemiesReturns.Behaviors.DumbProjectileStickHelper>();
			helper.shard = new GameObject();
			helper.shard.SetActive(false);
			// On a client, the RPC call must log nothing; with NetworkServer.active set, it
			// enables the shard.
			Assert.Empty(Host.Capture(helper.CallRpcEnableShard));
			NetworkServer.active = true;
			try
			{
				helper.CallRpcEnableShard();
			}
			finally
			{
				NetworkServer.active = false;
			}
			Assert.True(helper.shard.activeSelf);
		}

		[Fact]
		public void HeatcoreTrackerWithoutEquipmentSlot()
		{
			var tracker = new ExpeditionDemo.HeatcoreAchievement.HeatcoreAchievementTracker();
			var body = Make<CharacterBody>();
			// With no equipment slot on the body, the tracker must report no heatcore; with a slot
			// holding heatcoreIndex, it reports one.
			tracker.CheckCharacterEquip(body);
			Assert.False(tracker.holdsHeatcore);
			body.equipmentSlot = body.gameObject.AddComponent<EquipmentSlot>();
			body.equipmentSlot.equipmentIndex = tracker.heatcoreIndex;
			tracker.CheckCharacterEquip(body);
			Assert.True(tracker.holdsHeatcore);
		}

		[Fact]
		public void UnstableSkipsBodilessAlly()
		{
			var owner = Body(TeamIndex.Lunar);
			// An extra Lunar TeamComponent with no body sits between the owner and the ally;
			// TeleportAllyTo must skip it and the owner and move only the ally to (1,1,1).
			Make<TeamComponent>().teamIndex = TeamIndex.Lunar;
			var ally = Body(TeamIndex.Lunar);
			var controller = Make<ExpeditionDemo.UnstableController>();
			controller.ownerBody = owner;
			controller.TeleportAllyTo(Vector3.one);
			Assert.Equal(Vector3.one, ally.transform.position);
			Assert.Equal(Vector3.zero, owner.transform.position);
		}

		[Fact]
		public void BiodudeSporesSkipBodilessHurtBox()
		{
			// A bodiless hurt box is created first, so OnCharacterDeath meets it; the index given
			// as sporeBuff must still reach the body behind the second hurt box.
			HurtBoxOf(null);
			var body = HurtBoxOf(Make<CharacterBody>()).healthComponent.body;
			new ExpeditionDemo.Biodude { sporeBuff = (BuffIndex)7 }.OnCharacterDeath(new DamageReport { damageInfo = new DamageInfo() });
			Assert.Contains((BuffIndex)7, body.buffs);
		}

		[Fact]
		public void LoadingSpriteWithoutMasterRunsOriginal()
		{
			// ran counts calls to the original handler: one with no local user master and one with
			// a master, giving 2, and the second call activates the object named after the
			// master's body.
			int ran = 0;
			var picker = Make<PickRandomObjectOnAwake>();
			picker.ObjectsToSelect = new[] { new GameObject("Body") };
			picker.ObjectsToSelect[0].SetActive(false);
			var master = Make<CharacterMaster>();
			master.bodyPrefab = new GameObject("Body");
			var plugin = Make<LoadingSpriteAdditions.LoadingSpriteAdditions>();
			Run.instance = Make<Run>();
			try
			{
				plugin.PickRandomObjectOnAwakeOnOnEnable(_ => ran++, picker);
				LocalUserManager.localUsersList.Add(new LocalUser { cachedMaster = master });
				plugin.PickRandomObjectOnAwakeOnOnEnable(_ => ran++, picker);
			}
			finally
			{
				Run.instance = null;
				LocalUserManager.localUsersList.Clear();
			}
			Assert.Equal(2, ran);
			Assert.True(picker.ObjectsToSelect[0].activeSelf);
		}

		[Fact]
		public void MoreMountainsKeepsCardWhenItsOwnIsMissing()
		{
			var card = ScriptableObject.CreateInstance<SpawnCard>();
			card.name = "iscShrineBoss";
			var request = new DirectorSpawnRequest { spawnCard = card };
			var plugin = Make<MoreMountains.MoreMountainsPlugin>();
			// With no mountainShrineCard of its own, the plugin must leave the request's card
			// unchanged; once it has one, the request's card is replaced.
			plugin.ReplaceVanillaMountains(request);
			Assert.Same(card, request.spawnCard);
			plugin.mountainShrineCard = ScriptableObject.CreateInstance<SpawnCard>();
			plugin.ReplaceVanillaMountains(request);
			Assert.Same(plugin.mountainShrineCard, request.spawnCard);
		}

		[Fact]
		public void FindMethodOfAbsentModIsSilent()
		{
			// An absent mod id returns null and logs nothing.
			Assert.Empty(Host.Capture(() => Assert.Null(Find("absent.mod"))));
		}

		[Fact]
		public void FindMethodMissingInInstalledModWarnsOnce()
		{
			// Because the first Find returns null, the ?? runs it a second time, and only one
			// warning is expected over both calls.
			var lines = Host.Capture(() => Assert.Null(Find("shbones.MoreMountains") ?? Find("shbones.MoreMountains")));
			Assert.Contains("wasn't found", Assert.Single(lines));
		}
	}
}
