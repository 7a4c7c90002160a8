// Stand-in for the game's mini geode tracker's listening state
// (EntityStates.Missions.MiniGeodeTracker.Listening).
using RoR2;
using UnityEngine.Networking;

namespace EntityStates.Missions.MiniGeodeTracker
{
	public partial class Listening : EntityState
	{
		// The server rolls the next ping from the run's stage generator.
		public override void FixedUpdate()
		{
			base.FixedUpdate();
			if (NetworkServer.active)
				Run.instance.stageRng.RangeFloat(1f, 3f);
		}
	}
}
