// Stand-in for the game's item catalog (RoR2.ItemCatalog, RoR2.ItemDef): the item definitions
// by index.
using System;
using UnityEngine;

namespace RoR2
{
	public partial class ItemDef : ScriptableObject
	{
		public ItemIndex itemIndex = ItemIndex.None;
		public bool hidden;
		public bool canRemove = true;
	}

	public static partial class ItemCatalog
	{
		public static ItemDef[] itemDefs = Array.Empty<ItemDef>();

		public static int itemCount => itemDefs.Length;

		// Null for an index that names no definition.
		public static ItemDef GetItemDef(ItemIndex itemIndex) => itemIndex >= 0 && (int)itemIndex < itemDefs.Length ? itemDefs[(int)itemIndex] : null;
	}
}
