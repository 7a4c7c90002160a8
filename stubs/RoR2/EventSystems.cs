// Stand-in for the game's UI event systems (RoR2.UI.MPEventSystem, MPEventSystemLocator): each
// local user has one, and a locator on a UI object finds it.
using UnityEngine;

namespace RoR2
{
	public partial class LocalUser
	{
		public UI.MPEventSystem eventSystem;
	}
}

namespace RoR2.UI
{
	public partial class MPEventSystem : MonoBehaviour
	{
		public LocalUser localUser;
	}

	public partial class MPEventSystemLocator : MonoBehaviour
	{
		public MPEventSystem eventSystem;
	}
}
