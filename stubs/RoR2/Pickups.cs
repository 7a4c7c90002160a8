// Stand-in for the game's pickups (RoR2.PickupIndex, PickupDef, PickupCatalog, UniquePickup,
// PickupDropletController, PickupDropTable, DeathRewards): pickups by index, the droplets that
// launch them, and the boss drop table that a body's death rewards hold.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RoR2
{
	public partial struct PickupIndex
	{
		public static readonly PickupIndex none = new PickupIndex(-1);
		public int value;

		public PickupIndex(int value)
		{
			this.value = value < 0 ? -1 : value;
		}

		public static bool operator ==(PickupIndex a, PickupIndex b) => a.value == b.value;
		public static bool operator !=(PickupIndex a, PickupIndex b) => a.value != b.value;
		public override bool Equals(object other) => other is PickupIndex index && index == this;
		public override int GetHashCode() => value;
	}

	public partial class PickupDef
	{
		public ItemIndex itemIndex = ItemIndex.None;
	}

	public static partial class PickupCatalog
	{
		public static PickupDef[] entries = Array.Empty<PickupDef>();

		// Null for an index that names no pickup.
		public static PickupDef GetPickupDef(PickupIndex pickupIndex) => pickupIndex.value >= 0 && pickupIndex.value < entries.Length ? entries[pickupIndex.value] : null;

		// The pickup that gives the item, none for an item without one.
		public static PickupIndex FindPickupIndex(ItemIndex itemIndex) => itemIndex == ItemIndex.None ? PickupIndex.none : new PickupIndex(Array.FindIndex(entries, def => def.itemIndex == itemIndex));
	}

	public partial struct UniquePickup
	{
		public PickupIndex pickupIndex;

		public UniquePickup(PickupIndex pickupIndex)
		{
			this.pickupIndex = pickupIndex;
		}
	}

	// A pickup launched from a point, which lands as the pickup.
	public partial class PickupDropletController : MonoBehaviour
	{
		// The droplets launched, as the game tracks its instances.
		public static readonly List<PickupDropletController> instances = new List<PickupDropletController>();
		public UniquePickup pickup;
		public Vector3 velocity;

		public static void CreatePickupDroplet(UniquePickup pickup, Vector3 position, Vector3 velocity)
		{
			var droplet = new GameObject("PickupDroplet").AddComponent<PickupDropletController>();
			droplet.transform.position = position;
			droplet.pickup = pickup;
			droplet.velocity = velocity;
			instances.Add(droplet);
		}
	}

	public partial class PickupDropTable : ScriptableObject
	{
		public PickupIndex[] pickups = Array.Empty<PickupIndex>();

		public PickupIndex GenerateDrop(Xoroshiro128Plus rng) => pickups[rng.RangeInt(0, pickups.Length)];
	}

	// What a body's death gives; a boss's also has its own drop table.
	public partial class DeathRewards : MonoBehaviour
	{
		public PickupDropTable bossDropTable;
	}
}
