// Stand-in for the game's director data (RoR2): weighted selections, director cards, their
// category selections and pools, with the selections that the director's fixes patch.
using System;
using System.Linq;
using UnityEngine;

namespace RoR2
{
	public partial class WeightedSelection<T>
	{
		public struct ChoiceInfo
		{
			public T value;
			public float weight;
		}

		public ChoiceInfo[] choices;
		public int Count { get; private set; }
		public float totalWeight { get; private set; }

		public WeightedSelection(int capacity = 8)
		{
			choices = new ChoiceInfo[capacity];
		}

		public void AddChoice(T value, float weight) => AddChoice(new ChoiceInfo { value = value, weight = weight });

		public void AddChoice(ChoiceInfo choice)
		{
			if (Count == choices.Length) Array.Resize(ref choices, Math.Max(1, Count * 2));
			choices[Count++] = choice;
			totalWeight += choice.weight;
		}

		public ChoiceInfo GetChoice(int i)
		{
			if (i < 0 || i >= Count) throw new ArgumentOutOfRangeException(nameof(i));
			return choices[i];
		}

		// The index of the choice that the point normalizedIndex of the total weight falls on, -1
		// when it falls on none.
		public int EvaluateToChoiceIndex(float normalizedIndex)
		{
			float point = normalizedIndex * totalWeight, sum = 0f;
			for (int i = 0; i < Count; i++)
			{
				sum += choices[i].weight;
				if (point < sum) return i;
			}
			return -1;
		}

		public T Evaluate(float normalizedIndex) => GetChoice(EvaluateToChoiceIndex(normalizedIndex)).value;
	}

	public partial class SpawnCard : ScriptableObject
	{
		public int directorCreditCost;
	}

	public partial class DirectorCard
	{
		public SpawnCard spawnCard;
		public int selectionWeight = 1;

		public int cost => spawnCard.directorCreditCost;
	}

	public partial class DirectorCardCategorySelection : ScriptableObject
	{
		public struct Category
		{
			public string name;
			public DirectorCard[] cards;
			public float selectionWeight;
		}

		public Category[] categories = Array.Empty<Category>();

		// Each category's weight is shared among its cards by their own weights.
		public WeightedSelection<DirectorCard> GenerateDirectorCardWeightedSelection()
		{
			var selection = new WeightedSelection<DirectorCard>(8);
			foreach (var category in categories)
			{
				float total = category.cards.Sum(card => card.selectionWeight);
				foreach (var card in category.cards)
					selection.AddChoice(card, category.selectionWeight * card.selectionWeight / total);
			}
			return selection;
		}
	}

	public partial class DccsPool : ScriptableObject
	{
		public partial class PoolEntry
		{
			public DirectorCardCategorySelection dccs;
			public float weight = 1f;
		}

		public partial class ConditionalPoolEntry : PoolEntry
		{
		}

		public partial class Category
		{
			public string name;
			public float categoryWeight = 1f;
			public PoolEntry[] alwaysIncluded = Array.Empty<PoolEntry>();
			public ConditionalPoolEntry[] includedIfConditionsMet = Array.Empty<ConditionalPoolEntry>();
			public PoolEntry[] includedIfNoConditionsMet = Array.Empty<PoolEntry>();
		}

		public Category[] poolCategories = Array.Empty<Category>();

		// Every category enters with its own weight.
		public WeightedSelection<Category> GenerateWeightedCategorySelection()
		{
			var selection = new WeightedSelection<Category>(8);
			foreach (var category in poolCategories)
				selection.AddChoice(category, category.categoryWeight);
			return selection;
		}

		// The entries of one category whose DCCS holds cards: the always included ones, then those
		// for when no condition is met (the stand-in has no expansions, so none ever is).
		public WeightedSelection<PoolEntry> GenerateWeightSelectionFromSingleCategory(Category category)
		{
			var selection = new WeightedSelection<PoolEntry>(8);
			foreach (var entry in category.alwaysIncluded.Concat(category.includedIfNoConditionsMet))
				if (entry.dccs && entry.dccs.categories.Any(c => c.cards?.Length > 0))
					selection.AddChoice(entry, entry.weight);
			return selection;
		}
	}
}
