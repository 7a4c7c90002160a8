// Stand-in for the Driver mod: its plugin and its crosshair, which reads the team of the hurt box
// under it.
using BepInEx;
using RoR2;
using UnityEngine;

namespace RobDriver
{
	[BepInPlugin("com.rob.Driver", "Driver", "1.0.0")]
	public partial class DriverPlugin : BaseUnityPlugin
	{
	}
}

namespace RobDriver.Modules.Components.UI
{
	public partial class DynamicCrosshair : MonoBehaviour
	{
		// The hurt box that the aim ray hit, if any.
		public HurtBox hurtBox;
		public bool onEnemy;

		// The crosshair marks a monster under it.
		public void Simulate()
		{
			onEnemy = hurtBox && hurtBox.healthComponent.body.teamComponent.teamIndex == TeamIndex.Monster;
		}
	}
}
