// Stand-in for the game's scoreboard rows (RoR2.UI.ScoreboardStrip) and the devoted lemurians'
// controller (RoR2.DevotedLemurianController) that marks a devoted master.
using UnityEngine;

namespace RoR2
{
	public partial class DevotedLemurianController : MonoBehaviour
	{
	}
}

namespace RoR2.UI
{
	public partial class ScoreboardStrip : MonoBehaviour
	{
		public CharacterMaster master;

		// The row now shows this master.
		public void SetMaster(CharacterMaster newMaster)
		{
			master = newMaster;
		}
	}
}
