// Stand-in for the artifact achievements (RoR2.Achievements.Artifacts.BaseObtainArtifactAchievement,
// RoR2.BaseAchievement, RoR2.UnlockableDef): each is earned by owning its artifact's unlockable.
using UnityEngine;

namespace RoR2
{
	public partial class UnlockableDef : ScriptableObject
	{
	}

	public partial class ArtifactDef
	{
		public UnlockableDef unlockableDef;
	}

	public partial class BaseAchievement
	{
		public virtual void OnInstall()
		{
		}
	}
}

namespace RoR2.Achievements.Artifacts
{
	public abstract partial class BaseObtainArtifactAchievement : BaseAchievement
	{
		public UnlockableDef requiredUnlockable;

		public abstract ArtifactDef artifactDef { get; }

		public override void OnInstall()
		{
			base.OnInstall();
			requiredUnlockable = artifactDef.unlockableDef;
		}
	}
}
