// Stand-in for game members that the fixes of other mods reach (RoR2.CharacterMotor,
// RoR2.Items.BaseItemBodyBehavior, a body's motor and core position, item counts by definition,
// the run's player count, DirectorCardCategorySelection.AddCard), and a type in each game
// namespace that those fixes import but take nothing from, so that the import resolves.
using System;
using UnityEngine;

namespace RoR2
{
	public partial class CharacterMotor : MonoBehaviour
	{
		public float airControl = 0.25f;
	}

	public partial class CharacterBody
	{
		public CharacterMotor characterMotor;

		public Vector3 corePosition => transform.position;
	}

	public partial class Inventory
	{
		public int GetItemCountEffective(ItemDef itemDef) => GetItemCountEffective(itemDef ? itemDef.itemIndex : ItemIndex.None);
	}

	public partial class Run
	{
		public int participatingPlayerCount = 1;
	}

	public partial class DirectorCardCategorySelection
	{
		public void AddCard(int categoryIndex, DirectorCard card)
		{
			ref DirectorCard[] cards = ref categories[categoryIndex].cards;
			Array.Resize(ref cards, (cards?.Length ?? 0) + 1);
			cards[cards.Length - 1] = card;
		}
	}
}

namespace RoR2.Items
{
	// The component that an item keeps on each body holding it.
	public partial class BaseItemBodyBehavior : MonoBehaviour
	{
		public CharacterBody body;
	}
}

namespace RoR2.Artifacts
{
	public static partial class CommandArtifactManager
	{
	}
}

namespace RoR2.ContentManagement
{
	public static partial class ContentManager
	{
	}
}

namespace RoR2.Networking
{
	public static partial class NetworkManagerSystem
	{
	}
}
