/*
 * Runs game methods, with the plugin started, on inputs where an object, component, prefab,
 * activator or run is missing or has been passed through Gone, and checks that each call skips,
 * falls back or warns. Most tests first take the missing-object path and then supply the missing
 * piece, so one test shows both the skip and that normal behaviour still works. Tests that flip
 * NetworkServer.active go through As, and those that touch static lists undo the change in finally
 * blocks, so no test leaves shared state changed for the next.
 */
using System;
using EntityStates;
using EntityStates.HallowedCauldron;
using EntityStates.Missions.Arena.NullWard;
using EntityStates.Missions.MiniGeodeTracker;
using EntityStates.SolusAmalgamator;
using EntityStates.SolusWing;
using RoR2;
using RoR2.Audio;
using RoR2.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Xunit;
using static Tests.Host;
using Object = UnityEngine.Object;

namespace Tests
{
	// Guards on missing or destroyed objects, F to V: each game method called, through the started
	// plugin, with what its fix guards against.
	public class GuardsFToVTests
	{
		/// <summary>
		/// Reading Host.Plugin in the constructor starts the plugin before any test body runs,
		/// since xUnit builds a new instance of the class for every test.
		/// </summary>
		public GuardsFToVTests() => _ = Host.Plugin;

		/// <summary>
		/// Sets NetworkServer.active to server for the action and restores the earlier value in
		/// finally, so a failing assertion inside cannot leave the flag switched for later tests.
		/// </summary>
		static void As(bool server, Action action)
		{
			bool was = NetworkServer.active;
			NetworkServer.active = server;
			try { action(); }
			finally { NetworkServer.active = was; }
		}

		/// <summary>
		/// Builds an inactive panel with every part Show reads: icon image, title controller, one
		/// TMP_Text serving as both title and description, and a fallback InspectDef with its own
		/// InspectInfo. Starting inactive lets a test read activeSelf afterwards to see whether
		/// Show opened the panel, and tests null single parts to reach each refusal.
		/// </summary>
		static InspectPanelController Panel()
		{
			var go = new GameObject();
			go.SetActive(false);
			var panel = go.AddComponent<InspectPanelController>();
			panel.asyncIconImage = go.AddComponent<Image>();
			panel.InspectTitle = go.AddComponent<LanguageTextMeshController>();
			panel.InspectTitleText = panel.InspectDescription = go.AddComponent<TMP_Text>();
			panel.MissingInspectDefFallback = ScriptableObject.CreateInstance<InspectDef>();
			panel.MissingInspectDefFallback.Info = new InspectInfo();
			return panel;
		}

		/// <summary>
		/// An event system tied to the given user, so a test can tell which of two candidate event
		/// systems Show picked.
		/// </summary>
		static MPEventSystem Events(LocalUser user)
		{
			var events = Make<MPEventSystem>();
			events.localUser = user;
			return events;
		}

		[Fact]
		public void FootstepDustWithoutPrefabTurnsOff()
		{
			// With dust on but no prefab, Start must switch dust off; with a prefab, the same
			// Start must create an instance, so the check looks at the prefab rather than always
			// disabling dust.
			var feet = Make<FootstepHandler>();
			feet.enableFootstepDust = true;
			feet.Start();
			Assert.False(feet.enableFootstepDust);
			feet.enableFootstepDust = true;
			feet.footstepDustPrefab = new GameObject();
			feet.Start();
			Assert.True(feet.footstepDustInstance);
		}

		[Fact]
		public void CauldronWithoutActivatorIsDoneOnServerOnly()
		{
			var state = new DrainingItems();
			// With no activator the state reports done on the server but not on a client.
			As(true, () => Assert.True(state.CheckIfDoneDraining()));
			As(false, () => Assert.False(state.CheckIfDoneDraining()));
			// Once an activator holds the drained item, its inventory decides and the server sees
			// the drain as not done.
			state.activator = Make<CharacterBody>();
			state.activator.inventory = state.activator.gameObject.AddComponent<Inventory>();
			state.activator.inventory.GiveItemPermanent(state.drainedItem);
			As(true, () => Assert.False(state.CheckIfDoneDraining()));
		}

		[Fact]
		public void InspectPanelFallsBackInOrderAndRefusesMissingParts()
		{
			var user = new LocalUser();
			user.eventSystem = Events(user);
			LocalUserManager.localUsersList.Add(user);
			try
			{
				// This panel has its own MPEventSystemLocator, so Show must prefer the located
				// event system over the local user's and open the panel.
				var panel = Panel();
				var located = panel.gameObject.AddComponent<MPEventSystemLocator>().eventSystem = Events(user);
				var info = new InspectInfo();
				panel.Show(info, false, null);
				Assert.Same(located, panel.eventSystem);
				Assert.True(panel.gameObject.activeSelf);
				Assert.Equal("", info.TitleToken);
				// Without a locator, Show falls back to the first local user's event system and
				// records that user in shownFor.
				panel = Panel();
				panel.Show(info, false, null);
				Assert.Same(user.eventSystem, panel.eventSystem);
				Assert.Same(user, panel.shownFor);
				// One panel lacks its icon image and is shown twice, another lacks its fallback
				// def and is shown once; three calls must give two matching warnings, and neither
				// panel may open.
				panel = Panel();
				panel.asyncIconImage = null;
				var fallbackless = Panel();
				fallbackless.MissingInspectDefFallback = null;
				var lines = Host.Capture(() => { panel.Show(info, false, null); panel.Show(info, false, null); fallbackless.Show(info, false, null); });
				Assert.Equal(2, lines.FindAll(line => line.Contains("missing its icon/title/fallback")).Count);
				Assert.False(panel.gameObject.activeSelf || fallbackless.gameObject.activeSelf);
			}
			finally
			{
				// Removing the user here keeps the static localUsersList from carrying it into
				// other tests.
				LocalUserManager.localUsersList.Remove(user);
			}
			// With no local user and no locator there is no event system at all, so Show must
			// leave the panel closed.
			var alone = Panel();
			alone.Show(new InspectInfo(), false, null);
			Assert.False(alone.gameObject.activeSelf);
		}

		[Fact]
		public void GeodeTrackerWithoutRunSkipsOnServerOnly()
		{
			var state = new Listening();
			// On the server with no Run, FixedUpdate returns before fixedAge advances; on a client
			// the update runs and the age grows.
			As(true, state.FixedUpdate);
			Assert.Equal(0f, state.fixedAge);
			As(false, state.FixedUpdate);
			Assert.True(state.fixedAge > 0f);
		}

		[Fact]
		public void MinionRemovedSkipsMissingMinion()
		{
			// Null and a Gone minion must pass without throwing; a live minion with an owner shows
			// the normal path still clears ownerMaster.
			MinionOwnership.HandleMinionRemoved(null);
			MinionOwnership.HandleMinionRemoved(Gone(Make<MinionOwnership>()));
			var minion = Make<MinionOwnership>();
			minion.ownerMaster = Make<CharacterMaster>();
			MinionOwnership.HandleMinionRemoved(minion);
			Assert.Null(minion.ownerMaster);
		}

		[Fact]
		public void DestroyedSceneObjectIsInvalid()
		{
			// An identity passed through Gone must be rejected, while a live identity still
			// validates.
			Assert.False(NetworkServer.ValidateSceneObject(Gone(Make<NetworkIdentity>())));
			Assert.True(NetworkServer.ValidateSceneObject(Make<NetworkIdentity>()));
		}

		[Fact]
		public void NullWardOffWithoutZoneWarnsOnce()
		{
			var ward = Make<EntityStateMachine>();
			// Entering Off twice on a machine without a SphereZone must log exactly one warning;
			// once a zone is added, Off disables it.
			var lines = Host.Capture(() => { ward.SetState(new Off()); ward.SetState(new Off()); });
			Assert.Contains("has no SphereZone", Assert.Single(lines));
			var zone = ward.gameObject.AddComponent<SphereZone>();
			ward.SetState(new Off());
			Assert.False(zone.enabled);
		}

		[Fact]
		public void PointSoundDropsDestroyedEmitters()
		{
			var live = Make<AkGameObj>();
			PointSoundManager.emitterPool.Push(live);
			// The Gone emitter is pushed last, so it is on top of the stack; RequestEmitter must
			// discard it and return the live emitter below it.
			PointSoundManager.emitterPool.Push(Gone(Make<AkGameObj>()));
			Assert.Same(live, PointSoundManager.RequestEmitter());
		}

		[Fact]
		public void RigidbodySoundReadsLostRigidbodyAgain()
		{
			var sound = Make<Rigidbody>().gameObject.AddComponent<RigidbodySoundOnImpact>();
			// Destroying the cached rb and adding a new Rigidbody checks that a collision reads
			// the component again; the second collision, with no body left, must not play, so
			// impactsPlayed stays at 1.
			Object.Destroy(sound.rb);
			var body = sound.gameObject.AddComponent<Rigidbody>();
			sound.OnCollisionEnter(new Collision());
			Assert.Same(body, sound.rb);
			Object.Destroy(body);
			sound.OnCollisionEnter(new Collision());
			Assert.Equal(1, sound.impactsPlayed);
		}

		[Fact]
		public void SetStateOnHurtTakesControllersFromComponents()
		{
			var go = new GameObject();
			// The object stays inactive, so Awake never runs, and GetModifiedDuration must read
			// AlterBuffDuration from the components itself: 2 seconds times 0.5 gives the expected
			// 1.
			go.SetActive(false);
			go.AddComponent<AlterBuffDuration>().durationMultiplier = 0.5f;
			Assert.Equal(1f, go.AddComponent<SetStateOnHurt>().GetModifiedDuration(2f));
		}

		[Fact]
		public void MuzzleFlashWithoutPrefabIsSkipped()
		{
			var gun = new GameObject();
			// A null prefab must add nothing, while a real prefab adds one child under gun, so a
			// single child proves the null call was skipped.
			EffectManager.SimpleMuzzleFlash(null, gun, "Muzzle", false);
			EffectManager.SimpleMuzzleFlash(new GameObject(), gun, "Muzzle", false);
			Assert.Single(gun.transform.children);
		}

		[Fact]
		public void FlamethrowerSkipsTargetWithoutHealthOrBody()
		{
			var turret = new FlamethrowerTurret { target = Make<HurtBox>() };
			// The target gains a health component and then a body one step at a time; the first
			// two updates must do nothing, and only with a body does aimPoint take the body
			// position of (1,1,1).
			turret.UpdateFlamethrowerRotation();
			turret.target.healthComponent = Make<HealthComponent>();
			turret.UpdateFlamethrowerRotation();
			turret.target.healthComponent.body = Make<CharacterBody>();
			turret.target.healthComponent.body.transform.position = Vector3.one;
			turret.UpdateFlamethrowerRotation();
			Assert.Equal(Vector3.one, turret.aimPoint);
		}

		[Fact]
		public void BeamWithoutEffectOrMuzzleIsSkipped()
		{
			var muzzle = new GameObject().transform;
			muzzle.position = Vector3.one;
			var beam = new SolusWingOverheatBeamBaseState { muzzleTransform = muzzle };
			// The beam is updated first without a VFX instance and then without a muzzle, and both
			// calls must be skipped; only with both present does the instance move to the muzzle
			// at (1,1,1).
			beam.UpdateBeamTransforms();
			beam.beamVfxInstance = new GameObject();
			beam.muzzleTransform = null;
			beam.UpdateBeamTransforms();
			beam.muzzleTransform = muzzle;
			beam.UpdateBeamTransforms();
			Assert.Equal(Vector3.one, beam.beamVfxInstance.transform.position);
		}

		[Fact]
		public void SetVisibleDropsDestroyedEntries()
		{
			var attributes = Make<SpecialObjectAttributes>();
			var renderer = attributes.gameObject.AddComponent<Renderer>();
			// Each disable list holds Gone entries, which InternalSetVisible must remove, while
			// the live renderer stays in its list and is switched off.
			attributes.renderersToDisable.AddRange(new[] { Gone(Make<Renderer>()), renderer });
			attributes.lightsToDisable.Add(Gone(Make<Light>()));
			attributes.pickupDisplaysToDisable.Add(Gone(Make<PickupDisplay>()));
			attributes.InternalSetVisible(false);
			Assert.Same(renderer, Assert.Single(attributes.renderersToDisable));
			Assert.Empty(attributes.lightsToDisable);
			Assert.Empty(attributes.pickupDisplaysToDisable);
			Assert.False(renderer.enabled);
		}

		[Fact]
		public void StartDropsDestroyedEntries()
		{
			var attributes = Make<SpecialObjectAttributes>();
			var collider = Make<Collider>();
			// Start must prune Gone objects from collisionToDisable and objectsToDetach, keeping
			// the live collider's object and disabling that collider.
			attributes.collisionToDisable.AddRange(new[] { Gone(new GameObject()), collider.gameObject });
			attributes.objectsToDetach.Add(Gone(new GameObject()));
			attributes.Start();
			Assert.Single(attributes.collisionToDisable);
			Assert.Empty(attributes.objectsToDetach);
			Assert.False(collider.enabled);
		}

		[Fact]
		public void DecayOnDestroyedInventoryIsSkipped()
		{
			var inventory = Gone(Make<Inventory>());
			// On a Gone inventory the call records nothing; on a live inventory whose master has a
			// body it stores the 5-second duration and marks the body's stats dirty.
			inventory.SetItemDecayDurationServer(ItemIndex.None, 5f);
			Assert.Empty(inventory.tempItemDecayDurations);
			var master = Make<CharacterMaster>();
			master.body = Make<CharacterBody>();
			inventory = master.gameObject.AddComponent<Inventory>();
			inventory.SetItemDecayDurationServer(ItemIndex.None, 5f);
			Assert.Equal((5f, true), (inventory.tempItemDecayDurations[ItemIndex.None], master.body.statsDirty));
		}

		[Fact]
		public void TracerWithoutOwningPoolIsDestroyed()
		{
			var lost = Make<EffectManagerHelper>().gameObject;
			// Without an OwningPool, Arrive destroys the object, so it compares false; with a
			// pool, the helper returns to the pool's pooled list instead.
			lost.AddComponent<Tracer>().Arrive();
			Assert.False(lost);
			var pooled = Make<EffectManagerHelper>();
			pooled.OwningPool = new EffectPool();
			pooled.gameObject.AddComponent<Tracer>().Arrive();
			Assert.Same(pooled, Assert.Single(pooled.OwningPool.pooled));
		}

		[Fact]
		public void GongUsesMainHurtBoxDuringCallAndRestores()
		{
			var gong = Make<TrialGongInteraction>();
			gong.mainHurtBox = Make<HurtBox>();
			gong.mainHurtBox.transform.position = Vector3.up;
			var damage = new DamageInfo { attacker = Make<CharacterBody>().gameObject };
			// During the call the struck hurt box and position come from mainHurtBox and the
			// ringer from the attacker, yet inflictedHurtbox is null afterwards, so the swap lasts
			// only for the call.
			gong.OnIncomingDamageServer(damage);
			Assert.Equal((gong.mainHurtBox, Vector3.up, damage.attacker), (gong.struckHurtBox, gong.struckPosition, gong.ringer.gameObject));
			Assert.Null(damage.inflictedHurtbox);
			damage.attacker = null;
			// With no attacker the call throws, and inflictedHurtbox is still null afterwards, so
			// the value is restored on the throwing path too.
			Assert.Throws<NullReferenceException>(() => gong.OnIncomingDamageServer(damage));
			Assert.Null(damage.inflictedHurtbox);
		}
	}
}
