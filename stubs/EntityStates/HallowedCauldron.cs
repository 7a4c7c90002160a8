// Stand-in for the hallowed cauldron's draining state (EntityStates.HallowedCauldron.DrainingItems).
using RoR2;

namespace EntityStates.HallowedCauldron
{
	public partial class DrainingItems : EntityState
	{
		public CharacterBody activator;
		public ItemIndex drainedItem;

		// Draining is done once the activator holds none of the drained item.
		public bool CheckIfDoneDraining() => activator.inventory.GetItemCountPermanent(drainedItem) == 0;
	}
}
