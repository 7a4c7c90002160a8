// Stand-in for the Starstorm2 mod (com.TeamMoonstorm.Starstorm2): its content, the elite event's
// boss drop, the trader, the teleporter upgrades and the components of its storms, mimics, tar
// trails and sticky overloaders. Its items are in Starstorm2.Items.cs.
using System;
using System.Collections.Generic;
using BepInEx;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Rendering.PostProcessing;
using Object = UnityEngine.Object;

namespace SS2
{
	[BepInPlugin("com.TeamMoonstorm.Starstorm2", "Starstorm2", "0.6.0")]
	public partial class SS2Main : BaseUnityPlugin
	{
	}

	public static partial class SS2Content
	{
		// An item turned off in the mod's config stays null.
		public static partial class Items
		{
			public static ItemDef ShardStorm;
			public static ItemDef Birthright;
		}
	}

	public partial class EliteEventMissionController : NetworkBehaviour
	{
		// Kept on the event's boss: its death drops the mission's reward.
		public partial class OnBossKilledServer : MonoBehaviour
		{
			public PickupIndex drop;

			// One player gets the drop itself; with more, a Shard Storm drops for them to share.
			public void OnKilledServer(DamageReport damageReport)
			{
				PickupIndex pickup = Run.instance.participatingPlayerCount > 1 ? PickupCatalog.FindPickupIndex(SS2Content.Items.ShardStorm.itemIndex) : drop;
				PickupDropletController.CreatePickupDroplet(new UniquePickup(pickup), damageReport.victimBody.corePosition, Vector3.up * 20f);
			}
		}
	}

	// One of the trader's trades: the item that it asks for.
	public partial class TradeDef : ScriptableObject
	{
		public ItemDef desiredItem;
	}

	public partial class TradeController : NetworkBehaviour
	{
		public TradeDef[] trades = Array.Empty<TradeDef>();
		public TradeDef currentTrade;

		// Starts the trade that asks for the offered pickup's item.
		public void BeginTrading(int intPickupIndex)
		{
			PickupDef pickupDef = PickupCatalog.GetPickupDef(new PickupIndex(intPickupIndex));
			foreach (TradeDef trade in trades)
			{
				if (trade.desiredItem.itemIndex == pickupDef.itemIndex)
				{
					currentTrade = trade;
					return;
				}
			}
		}
	}

	public partial class TeleporterUpgradeController : NetworkBehaviour
	{
		public Light teleporterLight;
		public ParticleSystemRenderer beaconParticles;
		public Color etherealColor = new Color(0.5f, 0.9f, 1f);
		public Material etherealMaterial;

		// Finds the effects that an upgrade recolours among the teleporter's children.
		public void Awake()
		{
			teleporterLight = transform.Find("TeleporterLight").GetComponent<Light>();
			beaconParticles = transform.Find("BeaconParticles").GetComponent<ParticleSystemRenderer>();
		}

		// The ethereal upgrade gives the light and the beacon its own look.
		public void EtherealUpgradeInternal()
		{
			teleporterLight.color = etherealColor;
			beaconParticles.material = etherealMaterial;
			beaconParticles.trailMaterial = etherealMaterial;
		}
	}
}

namespace SS2.Components
{
	public partial class StormController : NetworkBehaviour
	{
		public float stormStartTime;

		// Rolls when the stage's storm begins.
		public void Start()
		{
			stormStartTime = Run.instance.stageRng.RangeFloat(60f, 120f);
		}
	}

	public partial class StarstormBehavior : NetworkBehaviour
	{
		public Xoroshiro128Plus rng;

		// Seeds its own generator from the run's.
		public void Start()
		{
			rng = new Xoroshiro128Plus(Run.instance.runRNG.nextUlong);
		}
	}

	public partial class MongerTarTrailManager : MonoBehaviour
	{
		public static MongerTarTrailManager instance { get; set; }
		public readonly List<MongerTarTrail> trails = new List<MongerTarTrail>();
	}

	public partial class MongerTarTrail : MonoBehaviour
	{
		// Leaves the manager's list of trails.
		public void OnDisable()
		{
			MongerTarTrailManager.instance.trails.Remove(this);
		}
	}

	public partial class MimicInventoryManager : NetworkBehaviour
	{
		public Transform pickupPivot;
		public List<PickupIndex> items = new List<PickupIndex>();

		// Launches the items that the mimic holds from its pivot.
		public void DropItems()
		{
			foreach (PickupIndex item in items)
				PickupDropletController.CreatePickupDroplet(new UniquePickup(item), pickupPivot.position, Vector3.up * 20f);
		}
	}

	public partial class MimicEquipInventoryManager : NetworkBehaviour
	{
		public Transform pickupPivot;
		public PickupIndex equipment = PickupIndex.none;

		// Launches the equipment that the mimic holds from its pivot.
		public void DropItems()
		{
			if (equipment != PickupIndex.none)
				PickupDropletController.CreatePickupDroplet(new UniquePickup(equipment), pickupPivot.position, Vector3.up * 20f);
		}
	}

	public partial class StickyOverloaderController : MonoBehaviour
	{
		public CharacterBody stuckBody;
		public int hurtBoxIndex;
		public GameObject bombPrefab;
		public GameObject bomb;

		// Stays on the hurt box that it stuck to; with that hurt box gone it stays where it is.
		public void Update()
		{
			HurtBox hurtBox = stuckBody.hurtBoxGroup.hurtBoxes[hurtBoxIndex];
			if (hurtBox)
				transform.position = hurtBox.transform.position;
		}

		// Spawns the bomb at the victim.
		public void TrySpawnBomb(CharacterBody victimBody)
		{
			bomb = Object.Instantiate(bombPrefab, victimBody.corePosition, Quaternion.identity);
		}
	}

	public partial class LerpRainIntensity : MonoBehaviour
	{
		public PostProcessVolume postProcessVolume;
		public SobelRain rain;

		// Takes the rain settings whose intensity Update lerps.
		public void Awake()
		{
			rain = postProcessVolume.profile.GetSetting<SobelRain>();
		}
	}
}
