// Stand-in for the game's local players (RoR2.LocalUserManager, RoR2.LocalUser): the users
// playing on this machine and the master each one controls.
using System.Collections.Generic;

namespace RoR2
{
	public partial class LocalUser
	{
		public CharacterMaster cachedMaster;
	}

	public static partial class LocalUserManager
	{
		public static readonly List<LocalUser> localUsersList = new List<LocalUser>();

		public static LocalUser GetFirstLocalUser() => localUsersList.Count > 0 ? localUsersList[0] : null;
	}
}
