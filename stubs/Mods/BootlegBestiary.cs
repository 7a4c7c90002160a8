// Stand-in for the BootlegBestiary mod: its plugin and the Demineur's death state, which waits
// for its falling helmet to land.
using BepInEx;
using UnityEngine;

namespace BootlegBestiary
{
	[BepInPlugin("Skeletogne.BootlegBestiary", "BootlegBestiary", "1.0.0")]
	public partial class BootlegBestiaryPlugin : BaseUnityPlugin
	{
	}
}

namespace BootlegBestiary.Demineur.EntityStates
{
	public partial class Death : global::EntityStates.EntityState
	{
		public Transform headTransform;
		public bool helmetImpact;
		public float groundHeight;

		// Until the helmet has landed, each tick checks the head's height against the ground.
		public override void FixedUpdate()
		{
			base.FixedUpdate();
			if (!helmetImpact && headTransform.position.y <= groundHeight)
			{
				helmetImpact = true;
			}
		}
	}
}
