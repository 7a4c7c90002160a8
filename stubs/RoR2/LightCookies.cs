// Stand-in for the game's light cookie driver (RoR2.EnableCustomRenderTextureOnLight): it sets
// the update mode of the custom render texture used as its light's cookie.
using UnityEngine;

namespace RoR2
{
	public partial class EnableCustomRenderTextureOnLight : MonoBehaviour
	{
		public CustomRenderTexture targetLightCookie;

		public void SetUpdateMode(CustomRenderTextureUpdateMode updateMode)
		{
			targetLightCookie.updateMode = updateMode;
		}
	}
}
