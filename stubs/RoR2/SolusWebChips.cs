// Stand-in for the game's Solus web chip animator (RoR2.SolusWeb.ChipAnimator): on its own
// destruction it destroys the chips that it moved.
using UnityEngine;

namespace RoR2.SolusWeb
{
	public partial class ChipAnimator : MonoBehaviour
	{
		public Transform[] chips;

		public void OnDestroy()
		{
			// Every chip is taken as still alive.
			foreach (var chip in chips)
				Destroy(chip.gameObject);
		}
	}
}
