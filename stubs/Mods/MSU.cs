// Stand-in for the MSU mod (com.TeamMoonstorm.MSU): item tiers whose pickups show a custom model,
// and custom interactables added to the stages' interactable pools.
using System.Collections.Generic;
using BepInEx;
using RoR2;
using UnityEngine;

namespace MSU
{
	[BepInPlugin("com.TeamMoonstorm.MSU", "MSU", "2.0.0")]
	public partial class MSUMain : BaseUnityPlugin
	{
	}

	// Kept on a pickup display whose item tier has its own model.
	public partial class ItemTierPickupDisplayHelper : MonoBehaviour
	{
		public GameObject customModel;

		// Hides the model, then destroys it.
		public static void DestroyCustomModel(GameObject model)
		{
			model.SetActive(false);
			Object.Destroy(model);
		}
	}

	public static partial class ItemTierModule
	{
		// Run when the display drops its model: the tier's custom model goes too.
		public static void DestroyCustomModel(ItemTierPickupDisplayHelper helper)
		{
			ItemTierPickupDisplayHelper.DestroyCustomModel(helper.customModel);
			helper.customModel = null;
		}
	}

	// A custom interactable's card, for the stage that it spawns on.
	public partial class InteractableCardProvider
	{
		public string stageName;
		public DirectorCard card;
	}

	public static partial class InteractableModule
	{
		public static List<InteractableCardProvider> _interactableCardProviders = new List<InteractableCardProvider>();

		// Adds the custom interactables to every DCCS that the stage's pool always includes.
		public static void AddCustomInteractables(DccsPool pool, string stageName)
		{
			foreach (DccsPool.Category category in pool.poolCategories)
				foreach (DccsPool.PoolEntry entry in category.alwaysIncluded)
					foreach (InteractableCardProvider provider in _interactableCardProviders)
						AddCustomInteractable(provider, entry.dccs, stageName);
		}

		// A provider for this stage adds its card to the DCCS's first category.
		public static void AddCustomInteractable(InteractableCardProvider provider, DirectorCardCategorySelection dccs, string stageName)
		{
			if (provider.stageName == stageName)
				dccs.AddCard(0, provider.card);
		}
	}
}
