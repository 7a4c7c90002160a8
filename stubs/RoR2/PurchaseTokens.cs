// Stand-in for the tokens that name a buyable interactable (RoR2.PurchaseInteraction) and its prompt.
namespace RoR2
{
	public partial class PurchaseInteraction
	{
		public string displayNameToken;
		public string contextToken;
	}
}
