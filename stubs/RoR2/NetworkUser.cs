// Stand-in for the game's network user (RoR2.NetworkUser): a player, and the body of the master
// that the player controls.
using UnityEngine.Networking;

namespace RoR2
{
	public partial class NetworkUser : NetworkBehaviour
	{
		public CharacterMaster master;

		public CharacterBody GetCurrentBody() => master ? master.GetBody() : null;
	}
}
