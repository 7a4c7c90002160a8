// Stand-in for the game's global event hub (RoR2.GlobalEventManager): the death handlers that
// run for every character death.
using System;
using UnityEngine;

namespace RoR2
{
	public partial class GlobalEventManager : MonoBehaviour
	{
		public static event Action<DamageReport> onCharacterDeathGlobal;

		// Runs every death handler; a handler that kills again re-enters this call.
		public void TriggerCharacterDeathProc(DamageReport damageReport)
		{
			onCharacterDeathGlobal?.Invoke(damageReport);
		}
	}
}
