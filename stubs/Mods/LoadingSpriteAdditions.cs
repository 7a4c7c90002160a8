// Stand-in for the LoadingSpriteAdditions mod: its plugin, whose hook shows the player's survivor
// on the loading screen during a run.
using BepInEx;
using RoR2;
using UnityEngine;

namespace LoadingSpriteAdditions
{
	[BepInPlugin("kina.LoadingSpriteAdditions", "LoadingSpriteAdditions", "1.0.0")]
	public partial class LoadingSpriteAdditions : BaseUnityPlugin
	{
		// After the random pick, a run shows the object named after the local user's body, or
		// its body prefab before it spawns.
		public void PickRandomObjectOnAwakeOnOnEnable(On.RoR2.PickRandomObjectOnAwake.orig_OnEnable orig, PickRandomObjectOnAwake self)
		{
			orig(self);
			if (!Run.instance)
			{
				return;
			}
			CharacterMaster master = LocalUserManager.GetFirstLocalUser().cachedMaster;
			string bodyName = (master.GetBody() ? master.GetBodyObject() : master.bodyPrefab).name;
			foreach (GameObject sprite in self.ObjectsToSelect)
			{
				sprite.SetActive(sprite.name == bodyName);
			}
		}
	}
}
