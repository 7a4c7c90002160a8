/*
 * Each test first passes the patched method a null, destroyed, inactive or wrong-typed reference,
 * where the test passes only if nothing throws. It then checks a visible effect with live input: a
 * buff timer, a spawned child, an animator float, a material, a counter or a team check. Objects
 * come from Host's Make and Gone helpers, and Host.Plugin is read only for its side effect.
 */
using EntityStates;
using EntityStates.DefectiveUnit;
using RoR2;
using RoR2.Achievements;
using RoR2.Projectile;
using RoR2.SolusWeb;
using UnityEngine;
using Xunit;
using static Tests.Host;

namespace Tests
{
	// Guards on missing or destroyed objects, A to E: each game method called with what its fix
	// guards against, then with a live object where the original should still run.
	public class GuardsAToETests
	{
		[Fact]
		public void AddTimedBuffSkipsUnawakenedBodyWarningOnce()
		{
			var asleep = new GameObject("Sleeper");
			// The object is inactive, so the stub's AddComponent never runs the body's Awake.
			asleep.SetActive(false);
			var body = asleep.AddComponent<CharacterBody>();
			// The first skipped call warns, the second stays silent, and neither adds a buff.
			Assert.Contains(Host.Capture(() => body.AddTimedBuffInternal(0, 1f)), line => line.StartsWith("Warning: Skipped timed buff on 'Sleeper'"));
			Assert.Empty(Host.Capture(() => body.AddTimedBuffInternal(0, 1f)));
			Assert.Empty(body.buffs);
			var awake = Make<CharacterBody>();
			awake.AddTimedBuffInternal(0, 2f);
			Assert.Equal(2f, awake.timedBuffs[0]);
		}

		[Fact]
		public void CreateEffectSkipsMissingEffect()
		{
			_ = Host.Plugin;
			var events = Make<AnimationEvents>();
			// A null reference, a destroyed GameObject and a Material, which is not a GameObject,
			// must each be skipped.
			foreach (var reference in new Object[] { null, Gone(new GameObject()), new Material() })
				events.CreateEffect(new AnimationEvent { objectReferenceParameter = reference });
			events.CreateEffect(new AnimationEvent { objectReferenceParameter = new GameObject("Spark") });
			// Only the live prefab yields a child, which keeps the name Spark.
			Assert.Equal("Spark", Assert.Single(events.transform.children).name);
		}

		[Fact]
		public void CharacterMainSkipsDestroyedAnimator()
		{
			_ = Host.Plugin;
			var animator = Make<Animator>();
			var state = new BaseCharacterMain();
			animator.gameObject.AddComponent<EntityStateMachine>().SetState(state);
			state.UpdateAnimationParameters();
			Assert.Equal(0.5f, animator.GetFloat("aimPitch"));
			Gone(animator);
			// Once the animator is destroyed, neither update may throw, and the state drops its
			// model animator.
			state.UpdateAnimationParameters();
			state.FixedUpdate();
			Assert.False(state.hasModelAnimator);
		}

		[Fact]
		public void ChipAnimatorDestroysOnlyLiveChips()
		{
			_ = Host.Plugin;
			var live = new GameObject().transform;
			var animator = Make<ChipAnimator>();
			animator.chips = new[] { live, null, Gone(new GameObject().transform) };
			// The animator's OnDestroy must destroy the live chip and skip the null and destroyed
			// entries.
			Object.Destroy(animator);
			Assert.False(live);
		}

		[Fact]
		public void RemoveTargetDropsDestroyedBodyWithoutCallbacks()
		{
			_ = Host.Plugin;
			var collective = Make<AffixCollectiveAttachmentBehaviour>();
			var live = Make<CharacterBody>();
			var first = Gone(Make<CharacterBody>());
			var second = Gone(Make<CharacterBody>());
			collective._collectiveMembersIncludingSelf.AddRange(new[] { live, first, second });
			int callbacks = 0;
			collective.onTargetRemoved += _ => callbacks++;
			// Only the destroyed body handed in goes, not the first destroyed member.
			collective.RemoveTarget(second);
			collective.RemoveTarget(live);
			Assert.Same(first, Assert.Single(collective._collectiveMembersIncludingSelf));
			// Removing live fires the single callback; removing the destroyed second body fires
			// none.
			Assert.Equal(1, callbacks);
		}

		[Fact]
		public void SetUpdateModeSkippedWithoutCookie()
		{
			_ = Host.Plugin;
			var light = Make<EnableCustomRenderTextureOnLight>();
			// Without a light cookie, this call must do nothing.
			light.SetUpdateMode(CustomRenderTextureUpdateMode.Realtime);
			light.targetLightCookie = new CustomRenderTexture();
			light.SetUpdateMode(CustomRenderTextureUpdateMode.Realtime);
			Assert.Equal(CustomRenderTextureUpdateMode.Realtime, light.targetLightCookie.updateMode);
		}

		[Fact]
		public void DeathBehaviorSkippedWithoutModel()
		{
			_ = Host.Plugin;
			var state = new DeathState();
			state.AttemptDeathBehavior();
			state.cachedModelTransform = new GameObject("Model").transform;
			state.AttemptDeathBehavior();
			// With a cached model, the death behavior deactivates it.
			Assert.False(state.cachedModelTransform.gameObject.activeSelf);
		}

		[Fact]
		public void SetGrowthLevelWorksOnLiveRenderers()
		{
			_ = Host.Plugin;
			var projectile = Make<DreamDemonProjectileController>();
			projectile.growthMaterials = new[] { new Material(), new Material() };
			// growthColorRenderers is still unset at this point.
			projectile.SetGrowthLevel(1);
			var live = Make<Renderer>();
			projectile.growthColorRenderers = new Renderer[] { Gone(Make<Renderer>()), live };
			projectile.SetGrowthLevel(1);
			// The destroyed renderer is passed over, and the live one gets material 1 for growth
			// level 1.
			Assert.Same(projectile.growthMaterials[1], live.material);
		}

		[Fact]
		public void ReclaimBagCountsOnlyWithBody()
		{
			_ = Host.Plugin;
			var achievement = new DrifterReclaimBagAchievement.DrifterReclaimBagServerAchievement();
			// Neither a missing network user nor a user without a master may raise the count; only
			// the third call, with a body, counts.
			achievement.OnOpened();
			achievement.networkUser = Make<NetworkUser>();
			achievement.OnOpened();
			var body = Make<CharacterBody>();
			body.healthComponent = body.gameObject.AddComponent<HealthComponent>();
			achievement.networkUser.master = Make<CharacterMaster>();
			achievement.networkUser.master.body = body;
			achievement.OnOpened();
			Assert.Equal(1, achievement.bagsReclaimed);
		}

		[Fact]
		public void IsEnemyTeamFalseWithoutBodyOrTeam()
		{
			_ = Host.Plugin;
			var detection = Make<EnemyDetection>();
			var hurtBox = Make<HurtBox>();
			hurtBox.healthComponent = Make<HealthComponent>();
			// A health component with no body, then a body with no team, both give false; the
			// Monster team gives true.
			Assert.False(detection.IsEnemyTeam(hurtBox.gameObject));
			var body = hurtBox.healthComponent.gameObject.AddComponent<CharacterBody>();
			Assert.False(detection.IsEnemyTeam(hurtBox.gameObject));
			body.teamComponent = Make<TeamComponent>();
			body.teamComponent.teamIndex = TeamIndex.Monster;
			Assert.True(detection.IsEnemyTeam(hurtBox.gameObject));
		}

		[Fact]
		public void GetGameObjectOfDestroyedIsNull()
		{
			_ = Host.Plugin;
			var lockable = Make<EventLockableInteractable>();
			Assert.Same(lockable.gameObject, lockable.GetGameObject());
			// In the stub, reading gameObject on a destroyed component throws, so null here shows
			// the method avoids that read.
			Assert.Null(Gone(lockable).GetGameObject());
		}
	}
}
