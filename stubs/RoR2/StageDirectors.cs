// Stand-in for the game's stage and spawn directors (RoR2.ClassicStageInfo, SceneDirector,
// CombatDirector, CombatShrineUtils, DirectorCore, ArenaMissionController, HoldoutZoneController,
// InstanceTracker, VultureFightOverride): how a stage's monster cards are rolled and spent.
using System.Collections.Generic;
using RoR2.Navigation;
using UnityEngine;

namespace RoR2
{
	public partial class ClassicStageInfo : MonoBehaviour
	{
		public static ClassicStageInfo instance;
		public DccsPool monsterDccsPool;
		public DirectorCardCategorySelection monsterCategories;
		public WeightedSelection<DirectorCard> monsterSelection;
		public Xoroshiro128Plus rng = new Xoroshiro128Plus(0);

		// Unless a category is forced, one is rolled from the pool: a pool category, then one of its
		// entries. The stage's monster cards come from it.
		public void RebuildCards(DirectorCardCategorySelection forcedMonsterCategory = null)
		{
			monsterCategories = forcedMonsterCategory;
			if (monsterCategories == null)
			{
				var category = monsterDccsPool.GenerateWeightedCategorySelection().Evaluate(rng.nextNormalizedFloat);
				monsterCategories = monsterDccsPool.GenerateWeightSelectionFromSingleCategory(category).Evaluate(rng.nextNormalizedFloat).dccs;
			}
			monsterSelection = monsterCategories.GenerateDirectorCardWeightedSelection();
		}
	}

	public partial class SceneDirector : MonoBehaviour
	{
		public Xoroshiro128Plus rng = new Xoroshiro128Plus(0);

		// Rolls one of the deck's cards that cost at most maxCost.
		public DirectorCard SelectCard(WeightedSelection<DirectorCard> deck, int maxCost)
		{
			var affordable = new WeightedSelection<DirectorCard>(8);
			for (int i = 0; i < deck.Count; i++)
			{
				WeightedSelection<DirectorCard>.ChoiceInfo choice = deck.GetChoice(i);
				if (choice.value.cost <= maxCost)
					affordable.AddChoice(choice);
			}
			return affordable.Evaluate(rng.nextNormalizedFloat);
		}
	}

	public partial class CombatDirector : MonoBehaviour
	{
		public DirectorCard _bossOverride;
		public DirectorCard currentMonsterCard;
		public float monsterSpawnTimer;
		public Xoroshiro128Plus rng = new Xoroshiro128Plus(0);

		public WeightedSelection<DirectorCard> finalMonsterCardsSelection { get; set; }

		// The next spawn is the boss: the override card if there is one, else one rolled from the
		// monster cards.
		public void SetNextSpawnAsBoss()
		{
			currentMonsterCard = _bossOverride ?? finalMonsterCardsSelection.Evaluate(rng.nextNormalizedFloat);
		}
	}

	public static partial class CombatShrineUtils
	{
		// The stage's monster cards that the credit buys at least minimumToSpawn of.
		public static WeightedSelection<DirectorCard> CreateReasonableDirectorCardSpawnList(float availableCredit, int minimumToSpawn)
		{
			var monsterSelection = ClassicStageInfo.instance.monsterSelection;
			var spawnList = new WeightedSelection<DirectorCard>(8);
			for (int i = 0; i < monsterSelection.Count; i++)
			{
				var choice = monsterSelection.GetChoice(i);
				if (choice.value.cost * minimumToSpawn <= availableCredit)
					spawnList.AddChoice(choice);
			}
			return spawnList;
		}
	}

	public partial class DirectorCore : MonoBehaviour
	{
		public readonly List<(NodeGraph, NodeGraph.NodeIndex)> occupiedNodes = new List<(NodeGraph, NodeGraph.NodeIndex)>();

		// A node is free unless a spawn already took it.
		public bool CheckPositionFree(NodeGraph nodeGraph, NodeGraph.NodeIndex nodeIndex) => !occupiedNodes.Contains((nodeGraph, nodeIndex));
	}

	// The Void Fields' cell mission; instance is set while it runs.
	public partial class ArenaMissionController : MonoBehaviour
	{
		public static ArenaMissionController instance;
	}

	public partial class HoldoutZoneController : MonoBehaviour
	{
		public float baseRadius;
		public float currentRadius;

		void Awake() => InstanceTracker.Add(this);
		void OnDestroy() => InstanceTracker.Remove(this);
	}

	// The live instances of each tracked type.
	public static partial class InstanceTracker
	{
		static class Instances<T>
		{
			public static readonly List<T> list = new List<T>();
		}

		public static void Add<T>(T instance) => Instances<T>.list.Add(instance);
		public static void Remove<T>(T instance) => Instances<T>.list.Remove(instance);
		public static List<T> GetInstancesList<T>() => Instances<T>.list;
	}

	public partial class VultureFightOverride : MonoBehaviour
	{
		public float minDelay = 1f, maxDelay = 5f;
		public float fightDelay;

		// Rolls the delay before the fight from the stage's RNG, which only the server holds.
		public void Start()
		{
			fightDelay = Run.instance.stageRng.RangeFloat(minDelay, maxDelay);
		}
	}
}
