/*
 * Exercises the plugin's director, spawn, path, death-event and log fixes through the game methods
 * they patch. The factories at the top build the cards, category selections, pools and node chains
 * each test needs. Each test calls the method and checks its result and, through Host.Capture, the
 * lines it logs. Reading Host.Plugin matters only for its side effect. Tests that set shared
 * statics (stage, arena and run instances, the item catalog, NetworkServer.active, the death
 * event) restore them in finally blocks, so no later test inherits them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RoR2;
using RoR2.Navigation;
using RoR2.UI;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;
using static Tests.Host;

namespace Tests
{
	public class DirectorTests
	{
		static DirectorCard Card(int cost = 0) => new DirectorCard { spawnCard = new SpawnCard { directorCreditCost = cost } };

		static DirectorCardCategorySelection Dccs(params DirectorCard[] cards)
		{
			var dccs = ScriptableObject.CreateInstance<DirectorCardCategorySelection>();
			dccs.categories = new[] { new DirectorCardCategorySelection.Category { name = "Monsters", cards = cards, selectionWeight = 1f } };
			return dccs;
		}

		static DccsPool Pool(params (string name, float weight, DirectorCardCategorySelection dccs)[] categories)
		{
			var pool = ScriptableObject.CreateInstance<DccsPool>();
			pool.poolCategories = categories.Select(c => new DccsPool.Category { name = c.name, categoryWeight = c.weight, alwaysIncluded = new[] { new DccsPool.PoolEntry { dccs = c.dccs } } }).ToArray();
			return pool;
		}

		static NodeGraph Graph(params float[] xs)
		{
			var graph = ScriptableObject.CreateInstance<NodeGraph>();
			// Node i links to i-1 and i+1, clamped at the ends, which forms a chain along x. In
			// Graph(0, 1, 2), node 0 links to 0 and 1, and node 2 links to 1 and 2.
			graph.nodes = xs.Select((x, i) => new NodeGraph.Node { position = new Vector3(x, 0f, 0f), links = new[] { Node(Math.Max(i - 1, 0)), Node(Math.Min(i + 1, xs.Length - 1)) } }).ToArray();
			return graph;
		}

		static NodeGraph.NodeIndex Node(int i) => new NodeGraph.NodeIndex(i);

		static NodeGraph.PathRequest Request(int start, int end) => new NodeGraph.PathRequest { startPos = Node(start), endPos = Node(end) };

		[Fact]
		public void PoolCategoryWithoutCardsIsDropped()
		{
			_ = Host.Plugin;
			// B's only selection has no cards, so only A and C remain, each with its own weight.
			var selection = Pool(("A", 1f, Dccs(Card())), ("B", 2f, Dccs()), ("C", 3f, Dccs(Card()))).GenerateWeightedCategorySelection();
			// choices is read only up to Count, so any slot past it plays no part.
			Assert.Equal(new[] { "A 1", "C 3" }, selection.choices.Take(selection.Count).Select(c => $"{c.value.name} {c.weight}"));
			// With every category empty the pool is left as it is.
			Assert.Equal(2, Pool(("A", 1f, Dccs()), ("B", 2f, Dccs())).GenerateWeightedCategorySelection().Count);
		}

		[Fact]
		public void StageWithoutUsableMonsterCategoryBuildsWithTheEmptyOne()
		{
			var stage = Make<ClassicStageInfo>();
			stage.monsterDccsPool = Pool(("Family", 1f, Dccs()));
			// A pool whose only category is empty logs one line and yields a selection with no
			// monsters to pick.
			var lines = Host.Capture(() => stage.RebuildCards());
			Assert.Contains("has no available monster pool category", Assert.Single(lines));
			var empty = stage.monsterCategories;
			Assert.Equal("BaseGameFixesEmptyMonsterCategory", empty.name);
			Assert.Equal(0, stage.monsterSelection.Count);
			// So does one whose empty categories are not all families.
			stage.monsterDccsPool = Pool(("Basic", 1f, Dccs()), ("Family", 1f, Dccs()));
			stage.RebuildCards();
			Assert.Same(empty, stage.monsterCategories);

			// A forced category, or a usable one, is left to the original.
			var usable = Dccs(Card());
			stage.RebuildCards(usable);
			Assert.Same(usable, stage.monsterCategories);
			stage.monsterDccsPool = Pool(("Family", 1f, usable));
			Assert.Empty(Host.Capture(() => stage.RebuildCards()));
			Assert.Same(usable, stage.monsterCategories);

			// The empty category is made once and reused.
			var second = Make<ClassicStageInfo>();
			// A pool with no categories at all gets the same shared empty selection.
			second.monsterDccsPool = Pool();
			second.RebuildCards();
			Assert.Same(empty, second.monsterCategories);
		}

		[Fact]
		public void NullDirectorCardsAreStripped()
		{
			DirectorCard a = Card(), b = Card();
			var dccs = Dccs(a, null, b);
			// Unset keeps a null cards array and Nulls holds one null card. After the call, Unset
			// must hold an empty array, and only a and b reach the selection.
			dccs.categories = dccs.categories.Append(new DirectorCardCategorySelection.Category { name = "Unset" })
				.Append(new DirectorCardCategorySelection.Category { name = "Nulls", cards = new DirectorCard[1] }).ToArray();
			WeightedSelection<DirectorCard> selection = null;
			var lines = Host.Capture(() => selection = dccs.GenerateDirectorCardWeightedSelection());
			Assert.Equal(new[] { a, b }, selection.choices.Take(selection.Count).Select(c => c.value));
			Assert.Empty(dccs.categories[1].cards);
			// Removals from all three categories are reported in a single warning.
			Assert.StartsWith("Warning: Removed null director cards", Assert.Single(lines));
		}

		[Fact]
		public void BossSpawnWithoutMonsterCardsIsSkipped()
		{
			var director = Make<CombatDirector>();
			// With no cards to choose a boss from, the call logs once and leaves monsterSpawnTimer
			// at -600.
			var lines = Host.Capture(director.SetNextSpawnAsBoss);
			Assert.Contains("has no monster cards to pick a boss from", Assert.Single(lines));
			Assert.Equal(-600f, director.monsterSpawnTimer);
			// Once a boss override exists, the game's method runs and takes that card.
			director._bossOverride = Card();
			director.SetNextSpawnAsBoss();
			Assert.Same(director._bossOverride, director.currentMonsterCard);
		}

		[Fact]
		public void ShrineSpawnListWithoutMonsterSelectionIsEmpty()
		{
			_ = Host.Plugin;
			// The list is empty, rather than failing, both with no ClassicStageInfo.instance and
			// with one that lacks a monster selection.
			Assert.Equal(0, CombatShrineUtils.CreateReasonableDirectorCardSpawnList(100f, 2).Count);
			var stage = ClassicStageInfo.instance = Make<ClassicStageInfo>();
			try
			{
				Assert.Equal(0, CombatShrineUtils.CreateReasonableDirectorCardSpawnList(100f, 2).Count);
				stage.monsterSelection = new WeightedSelection<DirectorCard>();
				stage.monsterSelection.AddChoice(Card(10), 1f);
				stage.monsterSelection.AddChoice(Card(80), 1f);
				// The count of 1 from cards costing 10 and 80 comes from the game's own filtering;
				// it shows only that the method runs once a selection exists.
				Assert.Equal(1, CombatShrineUtils.CreateReasonableDirectorCardSpawnList(100f, 2).Count);
			}
			finally
			{
				ClassicStageInfo.instance = null;
			}
		}

		[Fact]
		public void SceneDirectorNeverPicksCardsOfNoWeight()
		{
			_ = Host.Plugin;
			var deck = new WeightedSelection<DirectorCard>();
			var card = Card(5);
			// The cards of weight 0 and -1 cost nothing, so only the weight rule keeps them out.
			deck.AddChoice(Card(), 0f);
			deck.AddChoice(Card(), -1f);
			deck.AddChoice(card, 1f);
			deck.AddChoice(Card(50), 5f);
			// With 10 credits, the cost-5 card is the only one both affordable and weighted; the
			// cost-50 card is too dear.
			Assert.Same(card, Make<SceneDirector>().SelectCard(deck, 10));
			// With 4 credits, only the weightless free cards are affordable, so the result is
			// null.
			Assert.Null(Make<SceneDirector>().SelectCard(deck, 4));
		}

		[Fact]
		public void PathFromOrToNodeOutsideGraphFails()
		{
			_ = Host.Plugin;
			var graph = Graph(0f, 1f, 2f);
			Assert.Equal(new[] { 0, 1, 2 }, graph.ComputePath(Request(0, 2)).Select(n => n.nodeIndex));
			// A start of 5 or an end of -5 lies outside the three nodes, and the path comes back
			// null rather than throwing.
			Assert.Null(graph.ComputePath(Request(5, 2)));
			Assert.Null(graph.ComputePath(Request(0, -5)));
		}

		[Fact]
		public void ArenaNodeInsideHoldoutZoneIsNotFree()
		{
			_ = Host.Plugin;
			// The expected [false, true] means the zone's radius of 10 covers the node at x = 3
			// but not the one at x = 30.
			var graph = Graph(3f, 30f);
			var zone = Make<HoldoutZoneController>();
			zone.baseRadius = 10f;
			ArenaMissionController.instance = Make<ArenaMissionController>();
			try
			{
				var core = Make<DirectorCore>();
				Assert.Equal(new[] { false, true }, new[] { Node(0), Node(1) }.Select(n => core.CheckPositionFree(graph, n)));
			}
			finally
			{
				ArenaMissionController.instance = null;
				UnityEngine.Object.Destroy(zone);
			}
		}

		// Death i's handler causes the deaths kills[i] lists; the trace shows each start (+i) and end (-i).
		static string Deaths(int[][] kills, int failing = -1)
		{
			var manager = Make<GlobalEventManager>();
			var reports = kills.Select(_ => new DamageReport()).ToList();
			var trace = new List<string>();
			Action<DamageReport> handler = report =>
			{
				// Each handler finds its death by the report's index, so the reports must be
				// distinct objects.
				int i = reports.IndexOf(report);
				trace.Add("+" + i);
				// A failing death records its start, then throws before its nested kills and its
				// end mark.
				if (i == failing) throw new InvalidOperationException("death " + i);
				foreach (var next in kills[i]) manager.TriggerCharacterDeathProc(reports[next]);
				trace.Add("-" + i);
			};
			GlobalEventManager.onCharacterDeathGlobal += handler;
			try
			{
				manager.TriggerCharacterDeathProc(reports[0]);
			}
			finally
			{
				GlobalEventManager.onCharacterDeathGlobal -= handler;
			}
			return string.Join(" ", trace);
		}

		[Fact]
		public void DeathProcsNestThreeDeepAndTheRestRunAfterTheOutermost()
		{
			_ = Host.Plugin;
			// In the chain 0 to 5, deaths 1 and 2 nest inside 0. Death 3, a fourth level, waits
			// until 0 has ended, then starts a fresh nest with 4 and 5.
			Assert.Equal("+0 +1 +2 -2 -1 -0 +3 +4 +5 -5 -4 -3", Deaths(new[] { new[] { 1 }, new[] { 2 }, new[] { 3 }, new[] { 4 }, new[] { 5 }, new int[0] }));
		}

		[Fact]
		public void FailingDeferredDeathProcIsLoggedAndTheQueueGoesOn()
		{
			string trace = null;
			// Death 2 raises 3 and 4, both deferred as fourth-level deaths, and 3 throws.
			var lines = Host.Capture(() => trace = Deaths(new[] { new[] { 1 }, new[] { 2 }, new[] { 3, 4 }, new int[0], new int[0] }, failing: 3));
			// The exception from 3 is logged once and 4 still runs, so a failing deferred death
			// stops only itself.
			Assert.Equal("+0 +1 +2 -2 -1 -0 +3 +4 -4", trace);
			Assert.StartsWith("Exception: System.InvalidOperationException: death 3", Assert.Single(lines));
		}

		[Fact]
		public void ListedUnityLogMessagesAreDropped()
		{
			var lines = Host.Capture(() =>
			{
				Debug.LogWarning("Sub-emitters may not use stop actions. (Sparks)");
				Debug.Log("Stage loaded");
				// A null message passes the filter and shows as empty text after the type.
				Debug.Log(null);
			});
			Assert.Equal(new[] { "Log: Stage loaded", "Log: " }, lines);
		}

		[Fact]
		public void DevotedMasterInventoryIsLogged()
		{
			var previous = ItemCatalog.itemDefs;
			var syringe = ScriptableObject.CreateInstance<ItemDef>();
			syringe.name = "Syringe";
			// Items 1 and 2 have no definition, so item 2 is shown by its number, with empty
			// hidden and canRemove fields.
			ItemCatalog.itemDefs = new[] { syringe, null, null };
			try
			{
				var strip = Make<ScoreboardStrip>();
				var master = Make<CharacterMaster>();
				// A master without a DevotedLemurianController logs nothing but is still set on
				// the strip.
				Assert.Empty(Host.Capture(() => strip.SetMaster(master)));
				Assert.Same(master, strip.master);
				master.gameObject.AddComponent<DevotedLemurianController>();
				Assert.Equal(new[] { "Warning: [DevotionDiag] client CharacterMaster netId=0 has no inventory" }, Host.Capture(() => strip.SetMaster(master)));
				master.inventory = master.gameObject.AddComponent<Inventory>();
				// Item 0 gets 2 permanent and item 2 gets 1 temporary, so the order reads
				// [Syringe, 2] and each total sums its two counts.
				master.inventory.GiveItemPermanent(0, 2);
				master.inventory.GiveItemTemp((ItemIndex)2);
				Assert.Equal(new[] { "Warning: [DevotionDiag] client CharacterMaster netId=0 inventoryDisabled=False order=[Syringe, 2]"
					+ "\n  Syringe (#0, hidden=False, canRemove=True, disabled=False) permanent=2 temp=0 total=2 effective=2"
					+ "\n  2 (#2, hidden=, canRemove=, disabled=False) permanent=0 temp=1 total=1 effective=1" }, Host.Capture(() => strip.SetMaster(master)));
				NetworkServer.active = true;
				// With NetworkServer.active set, the same report says host instead of client.
				Assert.StartsWith("Warning: [DevotionDiag] host CharacterMaster netId=0", Assert.Single(Host.Capture(() => strip.SetMaster(master))));
			}
			finally
			{
				ItemCatalog.itemDefs = previous;
				NetworkServer.active = false;
			}
		}

		[Fact]
		public void VultureFightOnClientRollsWithSeedZero()
		{
			_ = Host.Plugin;
			var previous = Run.instance;
			var run = Run.instance = Make<Run>();
			try
			{
				var fight = Make<VultureFightOverride>();
				fight.Start();
				// The run has no stageRng yet, so the delay must equal the first RangeFloat(1, 5)
				// of a generator seeded with 0; equal seeds give equal draws.
				Assert.Equal(new Xoroshiro128Plus(0).RangeFloat(1f, 5f), fight.fightDelay);
				run.stageRng = new Xoroshiro128Plus(7);
				fight.Start();
				// Once stageRng exists, its seed of 7 decides the delay.
				Assert.Equal(new Xoroshiro128Plus(7).RangeFloat(1f, 5f), fight.fightDelay);
			}
			finally
			{
				Run.instance = previous;
			}
		}
	}
}
