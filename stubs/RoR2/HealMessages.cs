// Stand-in for the game's heal message (RoR2.HealthComponent.HealMessage), which the server sends
// for each heal so that clients can show it. Its target can be missing.
using UnityEngine;

namespace RoR2
{
	public partial class HealthComponent
	{
		public partial class HealMessage
		{
			public GameObject target;
			public float amount;
		}
	}
}
