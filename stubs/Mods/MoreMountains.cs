// Stand-in for the MoreMountains mod: its plugin, which swaps the game's Shrine of the Mountain
// for its own in spawn requests.
using BepInEx;
using RoR2;

namespace MoreMountains
{
	[BepInPlugin("shbones.MoreMountains", "MoreMountains", "1.0.0")]
	public partial class MoreMountainsPlugin : BaseUnityPlugin
	{
		// Loaded from the mod's assets; null when they failed to load.
		public SpawnCard mountainShrineCard;

		public void ReplaceVanillaMountains(DirectorSpawnRequest directorSpawnRequest)
		{
			if (directorSpawnRequest.spawnCard && directorSpawnRequest.spawnCard.name == "iscShrineBoss")
			{
				directorSpawnRequest.spawnCard = mountainShrineCard;
			}
		}
	}
}
