using HarmonyLib;
using RoR2;
using UnityEngine;

namespace BaseGameFixes.Patches
{
	// EnableCustomRenderTextureOnLight.SetUpdateMode uses targetLightCookie without checking it exists.
	// Skip the call when there is no target light cookie.
	[HarmonyPatch(typeof(EnableCustomRenderTextureOnLight), nameof(EnableCustomRenderTextureOnLight.SetUpdateMode))]
	static class CustomRenderTextureLightFix
	{
		static bool Prefix(CustomRenderTexture ___targetLightCookie)
		{
			// A missing or destroyed texture converts to false, which skips the original.
			return ___targetLightCookie;
		}
	}
}
