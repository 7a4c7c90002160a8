// Stand-in for the game's shared types (RoR2): the run, bodies, masters, health, hurt boxes,
// teams, inventories, damage and the entity state base. Partial, so each part of the stand-in
// adds the members that its own fixes call.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace RoR2
{
	/// <summary>
	/// Plain-data versions of the game's shared types: the run's seeded generators, bodies,
	/// masters, health, teams and hurt boxes, inventories, damage records and entity states. An
	/// inventory sums permanent and temporary stacks, and gives an effective count of zero when the
	/// item or the whole inventory is disabled. The state machine exits the old state before it
	/// links and enters the new one.
	/// </summary>
	public enum TeamIndex : sbyte { None = -1, Neutral, Player, Monster, Lunar, Void, Count }
	public enum ItemIndex { None = -1 }
	public enum EquipmentIndex { None = -1 }
	public enum BuffIndex { None = -1 }

	// A xoroshiro128+ generator, seeded through splitmix64.
	public partial class Xoroshiro128Plus
	{
		ulong state0, state1;

		public Xoroshiro128Plus(ulong seed)
		{
			state0 = SplitMix(ref seed);
			state1 = SplitMix(ref seed);
		}

		static ulong SplitMix(ref ulong x)
		{
			ulong z = x += 0x9E3779B97F4A7C15UL;
			z = (z ^ (z >> 30)) * 0xBF58476D1CE4E5B9UL;
			z = (z ^ (z >> 27)) * 0x94D049BB133111EBUL;
			return z ^ (z >> 31);
		}

		public ulong Next()
		{
			ulong s0 = state0, s1 = state1, result = s0 + s1;
			s1 ^= s0;
			state0 = ((s0 << 24) | (s0 >> 40)) ^ s1 ^ (s1 << 16);
			state1 = (s1 << 37) | (s1 >> 27);
			return result;
		}

		public ulong nextUlong => Next();
		public float nextNormalizedFloat => (Next() >> 40) * (1f / (1UL << 24));

		public float RangeFloat(float min, float max) => min + (max - min) * nextNormalizedFloat;
		public int RangeInt(int minInclusive, int maxExclusive) => minInclusive + (int)(Next() % (ulong)Math.Max(1, maxExclusive - minInclusive));
	}

	public partial class Run : NetworkBehaviour
	{
		public static Run instance;
		public Xoroshiro128Plus runRNG;
		public Xoroshiro128Plus stageRng;
		public Xoroshiro128Plus treasureRng;
	}

	public partial class TeamComponent : MonoBehaviour
	{
		public TeamIndex teamIndex { get; set; } = TeamIndex.None;
		public CharacterBody body { get; set; }
	}

	public partial class HurtBoxGroup : MonoBehaviour
	{
		public HurtBox[] hurtBoxes = Array.Empty<HurtBox>();
	}

	public partial class HurtBox : MonoBehaviour
	{
		public HealthComponent healthComponent;
	}

	public partial class HealthComponent : MonoBehaviour
	{
		public CharacterBody body;
		public float health = 100f;
		public bool alive => health > 0f;
	}

	public partial class Inventory : NetworkBehaviour
	{
		public readonly Dictionary<ItemIndex, int> permanentItems = new Dictionary<ItemIndex, int>();
		public readonly Dictionary<ItemIndex, int> tempItems = new Dictionary<ItemIndex, int>();
		public List<ItemIndex> itemAcquisitionOrder = new List<ItemIndex>();
		public bool inventoryDisabled;
		public HashSet<ItemIndex> disabledItems = new HashSet<ItemIndex>();
		public EquipmentIndex[] equipmentSets = { EquipmentIndex.None };

		public byte accessibleEquipmentSetCount => (byte)equipmentSets.Length;

		public void GiveItemPermanent(ItemIndex itemIndex, int count = 1)
		{
			permanentItems.TryGetValue(itemIndex, out int current);
			permanentItems[itemIndex] = current + count;
			if (!itemAcquisitionOrder.Contains(itemIndex)) itemAcquisitionOrder.Add(itemIndex);
		}

		public void GiveItemTemp(ItemIndex itemIndex, int count = 1)
		{
			tempItems.TryGetValue(itemIndex, out int current);
			tempItems[itemIndex] = current + count;
			if (!itemAcquisitionOrder.Contains(itemIndex)) itemAcquisitionOrder.Add(itemIndex);
		}

		public int GetItemCountPermanent(ItemIndex itemIndex) => permanentItems.TryGetValue(itemIndex, out int count) ? count : 0;
		public int GetItemCountTemp(ItemIndex itemIndex) => tempItems.TryGetValue(itemIndex, out int count) ? count : 0;
		public int GetItemCountTotal(ItemIndex itemIndex) => GetItemCountPermanent(itemIndex) + GetItemCountTemp(itemIndex);
		public bool IsItemDisabled(ItemIndex itemIndex) => inventoryDisabled || disabledItems.Contains(itemIndex);
		public int GetItemCountEffective(ItemIndex itemIndex) => IsItemDisabled(itemIndex) ? 0 : GetItemCountTotal(itemIndex);
	}

	public partial class CharacterMaster : NetworkBehaviour
	{
		public GameObject bodyPrefab;
		public CharacterBody body;
		public Inventory inventory;
		public uint money { get; set; }

		public CharacterBody GetBody() => body;
		public GameObject GetBodyObject() => body ? body.gameObject : null;
	}

	public partial class CharacterBody : NetworkBehaviour
	{
		public CharacterMaster master { get; set; }
		public HealthComponent healthComponent;
		public TeamComponent teamComponent { get; set; }
		public HurtBoxGroup hurtBoxGroup { get; set; }
		public Inventory inventory;
		public EquipmentSlot equipmentSlot { get; set; }
		public float maxHealth { get; set; } = 100f;
		public readonly List<BuffIndex> buffs = new List<BuffIndex>();

		public bool HasBuff(BuffIndex buffIndex) => buffs.Contains(buffIndex);
	}

	public partial class EquipmentSlot : NetworkBehaviour
	{
		public Inventory inventory;
		public EquipmentIndex equipmentIndex { get; set; } = EquipmentIndex.None;
	}

	public partial class DamageInfo
	{
		public GameObject attacker;
		public HurtBox inflictedHurtbox;
		public float damage;
		public Vector3 position;
	}

	public partial class DamageReport
	{
		public DamageInfo damageInfo;
		public CharacterBody victimBody;
	}
}

namespace EntityStates
{
	// The state machine that runs one entity state at a time.
	public partial class EntityStateMachine : MonoBehaviour
	{
		public EntityState state;

		public void SetState(EntityState newState)
		{
			state?.OnExit();
			state = newState;
			newState.outer = this;
			newState.OnEnter();
		}
	}

	public partial class EntityState
	{
		public EntityStateMachine outer;

		public GameObject gameObject => outer.gameObject;
		public float fixedAge;

		public T GetComponent<T>() => outer.GetComponent<T>();

		public virtual void OnEnter() { }
		public virtual void OnExit() { }
		/// <summary>
		/// Each tick adds a fixed 0.02 seconds in this stub, where the game adds the physics step's
		/// delta time.
		/// </summary>
		public virtual void FixedUpdate() { fixedAge += 0.02f; }
	}
}
