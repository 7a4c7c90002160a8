// Stand-in for the game's scene list (RoR2.SceneDef, RoR2.SceneCatalog): scenes found by name.
using System.Collections.Generic;
using UnityEngine;

namespace RoR2
{
	public partial class SceneDef : ScriptableObject
	{
		public string cachedName;
	}

	public static partial class SceneCatalog
	{
		public static readonly List<SceneDef> allSceneDefs = new List<SceneDef>();

		// Null when no scene has that name.
		public static SceneDef FindSceneDef(string sceneName) => allSceneDefs.Find(scene => scene.cachedName == sceneName);
	}
}
