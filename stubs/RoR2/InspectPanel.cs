// Stand-in for the game's inspect panel (RoR2.UI.InspectPanelController) and what it shows:
// InspectInfo, InspectDef, the language's strings (RoR2.Language), the title's text
// (RoR2.UI.LanguageTextMeshController, TMPro.TMP_Text) and the icon (UnityEngine.UI.Image).
using System.Collections.Generic;
using RoR2.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace RoR2
{
	public partial class InspectInfo
	{
		public string TitleToken;
		public string DescriptionToken;
		public string FlavorToken;
	}

	public partial class InspectDef : ScriptableObject
	{
		public InspectInfo Info;
	}

	public partial class UserProfile
	{
	}

	public static partial class Language
	{
		public static readonly Dictionary<string, string> strings = new Dictionary<string, string>();

		// A token with no string shows as itself.
		public static string GetString(string token) => strings.TryGetValue(token, out var text) ? text : token;
	}
}

namespace RoR2.UI
{
	public partial class LanguageTextMeshController : MonoBehaviour
	{
		public string token;
	}

	public partial class InspectPanelController : MonoBehaviour
	{
		public MPEventSystem eventSystem;
		public Image asyncIconImage;
		public LanguageTextMeshController InspectTitle;
		public TMP_Text InspectTitleText;
		public TMP_Text InspectDescription;
		public InspectDef MissingInspectDefFallback;
		public LocalUser shownFor;

		// Shows the info (or the fallback's) to the event system's user: icon, title and texts.
		public void Show(InspectInfo ToShow, bool showCloseButton, UserProfile userProfile)
		{
			var info = ToShow ?? MissingInspectDefFallback.Info;
			shownFor = eventSystem.localUser;
			asyncIconImage.enabled = true;
			InspectTitle.token = info.TitleToken;
			InspectTitleText.text = Language.GetString(info.TitleToken);
			InspectDescription.text = Language.GetString(info.DescriptionToken) + "\n\n" + Language.GetString(info.FlavorToken);
			gameObject.SetActive(true);
		}
	}
}

namespace TMPro
{
	public partial class TMP_Text : MonoBehaviour
	{
		public string text;
	}
}

namespace UnityEngine.UI
{
	public partial class Image : MonoBehaviour
	{
	}
}
