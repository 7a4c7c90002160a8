// Stand-in for the game's spawn request (RoR2.DirectorSpawnRequest): what the director is asked
// to spawn.
namespace RoR2
{
	public partial class DirectorSpawnRequest
	{
		public SpawnCard spawnCard;
	}
}
