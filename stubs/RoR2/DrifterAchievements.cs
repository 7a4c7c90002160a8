// Stand-in for the game's server-side achievements (RoR2.Achievements.BaseServerAchievement) and
// the drifter's reclaim bag achievement, whose server part counts the bags opened by the user's body.
namespace RoR2.Achievements
{
	public partial class BaseServerAchievement
	{
		public NetworkUser networkUser;
	}

	public partial class DrifterReclaimBagAchievement
	{
		public partial class DrifterReclaimBagServerAchievement : BaseServerAchievement
		{
			public int bagsReclaimed;

			public void OnOpened()
			{
				// A bag counts while the user's body is alive.
				if (networkUser.GetCurrentBody().healthComponent.alive)
					bagsReclaimed++;
			}
		}
	}
}
