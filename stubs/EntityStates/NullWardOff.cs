// Stand-in for the null ward's off state (EntityStates.Missions.Arena.NullWard.Off) and the zone
// it switches off (RoR2.SphereZone).
using RoR2;
using UnityEngine;

namespace RoR2
{
	public partial class SphereZone : MonoBehaviour
	{
	}
}

namespace EntityStates.Missions.Arena.NullWard
{
	public partial class Off : EntityState
	{
		// The ward's zone is switched off with the ward.
		public override void OnEnter()
		{
			base.OnEnter();
			GetComponent<SphereZone>().enabled = false;
		}
	}
}
