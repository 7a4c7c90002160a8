// Stand-in for the ShareSuite mod: its plugin and its money sharing hooks, which put the money a
// blood shrine or a tome gives into the players' shared pool.
using BepInEx;
using RoR2;

namespace ShareSuite
{
	[BepInPlugin("com.funkfrog_sipondo.sharesuite", "ShareSuite", "1.0.0")]
	public partial class ShareSuitePlugin : BaseUnityPlugin
	{
	}

	public static partial class MoneySharingHooks
	{
		public static int SharedMoneyValue;

		// A blood shrine pays for the share of its user's max health that it takes.
		public static void OnShopPurchase(CharacterMaster master, float healthFraction)
		{
			SharedMoneyValue += (int)(master.GetBody().maxHealth * healthFraction);
		}

		// Tome money grows with the run's difficulty.
		public static void ShareTomeMoney(int amount)
		{
			SharedMoneyValue += (int)(amount * Run.instance.difficultyCoefficient);
		}
	}
}
