// Stand-in for Unity's post processing (UnityEngine.Rendering.PostProcessing: volumes, their
// profiles and effect settings) and the game's rain effect (RoR2.SobelRain).
using System.Collections.Generic;

namespace UnityEngine.Rendering.PostProcessing
{
	public partial class PostProcessEffectSettings : ScriptableObject
	{
	}

	public partial class PostProcessProfile : ScriptableObject
	{
		public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

		public bool HasSettings<T>() where T : PostProcessEffectSettings => settings.Exists(s => s is T);

		// Null when the profile has no settings of that kind.
		public T GetSetting<T>() where T : PostProcessEffectSettings => (T)settings.Find(s => s is T);
	}

	public partial class PostProcessVolume : MonoBehaviour
	{
		public PostProcessProfile profile;
	}
}

namespace RoR2
{
	public partial class SobelRain : UnityEngine.Rendering.PostProcessing.PostProcessEffectSettings
	{
	}
}
