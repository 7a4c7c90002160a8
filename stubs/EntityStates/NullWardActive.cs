// Stand-in for the null ward's active state (EntityStates.Missions.Arena.NullWard.Active) and the
// run's stopwatch pause (RoR2.Run.SetForcePauseRunStopwatch): the run's clock stands still while a
// cell is charging.
using RoR2;

namespace RoR2
{
	public partial class Run
	{
		public bool isRunStopwatchForcePaused;

		public void SetForcePauseRunStopwatch(bool forcePauseState)
		{
			isRunStopwatchForcePaused = forcePauseState;
		}
	}
}

namespace EntityStates.Missions.Arena.NullWard
{
	public partial class Active : EntityState
	{
		// Runs each tick of the charge; the clock is held meanwhile.
		public void HandlePenalties()
		{
			Run.instance.SetForcePauseRunStopwatch(true);
		}

		public override void OnExit()
		{
			Run.instance.SetForcePauseRunStopwatch(false);
			base.OnExit();
		}
	}
}
