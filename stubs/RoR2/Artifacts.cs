// Stand-in for the game's artifacts (RoR2.ArtifactDef, RoR2.RunArtifactManager): the artifacts
// that the current run has enabled.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace RoR2
{
	public partial class ArtifactDef : ScriptableObject
	{
	}

	// Lives on the run's object, so there is no instance outside a run.
	public partial class RunArtifactManager : NetworkBehaviour
	{
		public static RunArtifactManager instance;
		public readonly HashSet<ArtifactDef> enabledArtifacts = new HashSet<ArtifactDef>();

		public bool IsArtifactEnabled(ArtifactDef artifactDef) => enabledArtifacts.Contains(artifactDef);
	}
}
