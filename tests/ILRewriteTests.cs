/*
 * Drives game methods, with the plugin started, through a case where a reference is missing, null,
 * destroyed or passed through Gone, and then usually through the ordinary case to show the result
 * the method still produces. Most tests read Host.Plugin first so the plugin is active before the
 * call. Tests that set shared statics such as Run.instance or a state's prefab field reset them in
 * finally, so a failed assertion cannot leak that state into later tests.
 */
using EntityStates;
using EntityStates.SolusHeart;
using EntityStates.SolusHeart.Death;
using RoR2;
using RoR2.Achievements.Artifacts;
using RoR2.Orbs;
using RoR2.SolusWeb;
using RoR2.UI;
using UnityEngine;
using Xunit;
using static Tests.Host;

namespace Tests
{
	public class ILRewriteTests
	{
		/// <summary>
		/// An achievement whose artifactDef is always null, used to reach the missing-def branch of
		/// OnInstall.
		/// </summary>
		class NoDefAchievement : BaseObtainArtifactAchievement
		{
			public override ArtifactDef artifactDef => null;
		}

		[Fact]
		public void ArtifactAchievementWithoutDefWarnsOncePerType()
		{
			// Two separate instances of one type install, yet only one warning is expected, so the
			// warning is given once per type, not per instance.
			var lines = Host.Capture(() =>
			{
				new NoDefAchievement().OnInstall();
				new NoDefAchievement().OnInstall();
			});
			Assert.Contains("has no ArtifactDef", Assert.Single(lines));
		}

		[Fact]
		public void AurelioniteBlessingPaysOnlyAnAttackerMaster()
		{
			_ = Host.Plugin;
			// The victim carries the blessing buff; an attacker with no CharacterBody must still
			// deal its damage, leaving 90 health after a hit of 10, without paying anyone.
			var victim = Make<HealthComponent>();
			victim.body = victim.gameObject.AddComponent<CharacterBody>();
			victim.body.buffs.Add(DLC2Content.Buffs.AurelioniteBlessing.buffIndex);
			victim.TakeDamageProcess(new DamageInfo { attacker = new GameObject(), damage = 10f });
			Assert.Equal(90f, victim.health);

			// With a body and master as the attacker, the same hit pays that master 10 money.
			var attacker = Make<CharacterBody>();
			attacker.master = attacker.gameObject.AddComponent<CharacterMaster>();
			victim.TakeDamageProcess(new DamageInfo { attacker = attacker.gameObject, damage = 10f });
			Assert.Equal(10u, attacker.master.money);
		}

		[Fact]
		public void DroneTargetFallsBackToChestThenOrigin()
		{
			_ = Host.Plugin;
			var receiver = Make<DroneCommandReceiver>();
			var collider = Make<Collider>();
			receiver.lastHit = new RaycastHit { hitCollider = collider };
			receiver.lastHitChest = Make<ChestBehavior>();
			receiver.lastHitChest.transform.position = Vector3.one;
			// The last hit collider is destroyed, so DoTargetInfoSearch must fall back to the
			// chest position of (1,1,1); once the chest is destroyed too, it falls back to the
			// origin.
			Object.Destroy(collider);
			receiver.DoTargetInfoSearch();
			Assert.Equal(Vector3.one, receiver.targetPosition);

			Object.Destroy(receiver.lastHitChest);
			receiver.DoTargetInfoSearch();
			Assert.Equal(Vector3.zero, receiver.targetPosition);
		}

		[Fact]
		public void EquipmentSlotWithoutInventoryUpdatesOneSet()
		{
			_ = Host.Plugin;
			var slot = Make<EquipmentSlot>();
			slot.cooldownTimers = new[] { 1f, 1f };
			// With no inventory on the slot, only the first timer runs: 1 minus the 0.5 step
			// leaves 0.5, while the second timer stays at 1.
			slot.MyFixedUpdate(0.5f);
			Assert.Equal(new[] { 0.5f, 1f }, slot.cooldownTimers);
		}

		[Fact]
		public void JellyBarrageWithDestroyedLocatorFindsNoChild()
		{
			_ = Host.Plugin;
			var barrage = new EntityStates.VagrantMonster.Weapon.JellyBarrage { childLocator = Make<ChildLocator>() };
			// A childLocator destroyed before the update must count as missing, so FixedUpdate
			// fires no missile.
			Object.Destroy(barrage.childLocator);
			barrage.FixedUpdate();
			Assert.Equal(0, barrage.missilesFired);
		}

		[Fact]
		public void ModelPanelWithoutEventSystemTakesKeyboard()
		{
			_ = Host.Plugin;
			var panel = Make<ModelPanel>();
			panel.eventSystemLocator = panel.gameObject.AddComponent<MPEventSystemLocator>();
			panel.inputSource = MPEventSystem.InputSource.Gamepad;
			// With a locator that yields no event system, Update must switch the input source from
			// Gamepad to Keyboard.
			panel.Update();
			Assert.Equal(MPEventSystem.InputSource.Keyboard, panel.inputSource);
		}

		[Fact]
		public void NullWardPausesStopwatchOnlyWithRun()
		{
			_ = Host.Plugin;
			var active = new EntityStates.Missions.Arena.NullWard.Active();
			// Without Run.instance, HandlePenalties and OnExit must both return quietly; with a
			// run, HandlePenalties pauses the stopwatch and OnExit unpauses it, so the two calls
			// work as a pair.
			active.HandlePenalties();
			active.OnExit();

			Run.instance = Make<Run>();
			try
			{
				active.HandlePenalties();
				Assert.True(Run.instance.isRunStopwatchForcePaused);
				active.OnExit();
				Assert.False(Run.instance.isRunStopwatchForcePaused);
			}
			finally
			{
				Run.instance = null;
			}
		}

		[Fact]
		public void OrbEffectWithoutPoolLogsNoError()
		{
			OrbEffect first = Make<OrbEffect>(), second = Make<OrbEffect>();
			// Each orb has an EffectManagerHelper but no pool; finishing through either path must
			// log nothing and still destroy the object, so both compare false afterwards.
			first._effectManagerHelper = first.gameObject.AddComponent<EffectManagerHelper>();
			second._effectManagerHelper = second.gameObject.AddComponent<EffectManagerHelper>();
			Assert.Empty(Host.Capture(() =>
			{
				first.OnAllEffectsOnArrivalCompleted();
				second.UpdateOrb(second.duration);
			}));
			Assert.False(first || second);
		}

		[Fact]
		public void FallTreatsManagerWithoutOfferingMasterAsMissing()
		{
			_ = Host.Plugin;
			// A mission controller without an offering master counts as absent, so OnEnter must
			// not set the state to wait for one.
			var fall = new SolusHeartDeathSequence.Fall { manager = Make<SolusWebMissionController>() };
			fall.OnEnter();
			Assert.False(fall.waitForOfferingMaster);
		}

		[Fact]
		public void SolusHeartStatesPlayOnlyOnALiveSilhouette()
		{
			_ = Host.Plugin;
			// Teleport acts in FixedUpdate and the other states in OnEnter, which is why Play
			// chooses the call by type; each move is then read back from the animator float of the
			// same name.
			var states = new SolusHeartBossBaseState[] { new TeleportBaseState(), new DDOS(), new FireOrbitalStrike(), new GroundSlamState(), new Underclock() };
			var moves = new[] { "Teleport", "DDOS", "FireOrbitalStrike", "GroundSlam", "Underclock" };
			void Play(ChipSilhouette silhouette)
			{
				foreach (var state in states)
				{
					state.currentSilhouette = silhouette;
					if (state is TeleportBaseState) state.FixedUpdate(); else state.OnEnter();
				}
			}

			// No silhouette, or a destroyed one whose animator stays: no move shows.
			var animator = Make<Animator>();
			Play(null);
			Play(Gone(animator.gameObject.AddComponent<ChipSilhouette>()));
			Assert.All(moves, move => Assert.Equal(0f, animator.GetFloat(move)));
			// A live silhouette on the same animator sets every move float to 1.
			Play(animator.gameObject.AddComponent<ChipSilhouette>());
			Assert.All(moves, move => Assert.Equal(1f, animator.GetFloat(move)));
		}

		[Fact]
		public void SpawnLynxAddsDeployableOnlyToOwner()
		{
			_ = Host.Plugin;
			var spawn = new EntityStates.TotemSpawnOrb.SpawnLynx();
			var result = new SpawnCard.SpawnResult { spawnedInstance = new GameObject() };
			// Without an ownerMaster the spawn must add no deployable; with one, a single
			// deployable is recorded and points back to that owner.
			spawn.OnMasterSpawned(result);

			spawn.ownerMaster = Make<CharacterMaster>();
			spawn.OnMasterSpawned(result);
			Assert.Same(spawn.ownerMaster, Assert.Single(spawn.ownerMaster.deployables).ownerMaster);
		}

		[Fact]
		public void VoidBarnacleSpawnFlashesOnlyWithEffect()
		{
			_ = Host.Plugin;
			var machine = Make<EntityStateMachine>();
			// The first SetState runs with no spawnFXPrefab and must add nothing, while the second
			// adds one child effect; the prefab field is static, so it is reset in finally.
			machine.SetState(new EntityStates.VoidBarnacle.NoCastSpawn());
			EntityStates.VoidBarnacle.NoCastSpawn.spawnFXPrefab = new GameObject("SpawnFX");
			try
			{
				machine.SetState(new EntityStates.VoidBarnacle.NoCastSpawn());
			}
			finally
			{
				EntityStates.VoidBarnacle.NoCastSpawn.spawnFXPrefab = null;
			}
			Assert.Single(machine.transform.children);
		}

		[Fact]
		public void MurderWithoutMasterKillsThroughHealth()
		{
			_ = Host.Plugin;
			var body = Make<CharacterBody>();
			body.healthComponent = body.gameObject.AddComponent<HealthComponent>();
			// With no master, DoMurder must kill through the health component; once a master is
			// present, the master is marked killed for good instead.
			new EntityStates.VultureHunter.Body.DoMurder { enemyToKill = body }.FixedUpdate();
			Assert.False(body.healthComponent.alive);

			body.master = body.gameObject.AddComponent<CharacterMaster>();
			new EntityStates.VultureHunter.Body.DoMurder { enemyToKill = body }.FixedUpdate();
			Assert.True(body.master.killedForGood);
		}

		[Fact]
		public void CursedBookExitSwitchesObjectiveOnlyWhenThere()
		{
			_ = Host.Plugin;
			var state = new EntityStates.Wake.WaitingForCursedBook();
			// OnExit is called with no wakeController and then with one that has no objective, and
			// both calls must return quietly; only with an objective does OnExit disable it.
			state.OnExit();
			state.wakeController = Make<WakeController>();
			state.OnExit();

			var objective = state.wakeController.getCursedBookObjective = Make<GenericObjectiveProvider>();
			state.OnExit();
			Assert.False(objective.enabled);
		}
	}
}
