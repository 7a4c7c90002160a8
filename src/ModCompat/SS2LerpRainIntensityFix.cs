using System.Collections.Generic;
using System.Reflection;
using HarmonyLib;
using RoR2;
using RoR2.Artifacts;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

namespace BaseGameFixes.Patches.ModCompat
{
    [HarmonyPatch]
    static class SS2LerpRainIntensityFix
    {
        static MethodBase TargetMethod()
        {
            return ModCompat.FindMethod(ModCompat.Starstorm2, "SS2.Components.LerpRainIntensity", "Awake");
        }

        static bool Prepare() => TargetMethod() != null;

        // Awake needs a post process volume whose profile has rain settings. Without one the component
        // is disabled instead of awaking, with one warning per object name.
        static bool Prefix(MonoBehaviour __instance, PostProcessVolume ___postProcessVolume)
        {
            if(___postProcessVolume && ___postProcessVolume.profile && ___postProcessVolume.profile.HasSettings<SobelRain>())
            {
                return true;
            }
            // Disabling the component stops its Update from running against the missing volume.
            __instance.enabled = false;
            // The set key is the object name, so a warning is logged once per name, no matter how
            // many objects share it.
            if(reportedObjects.Add(__instance.name))
            {
                Log.Warning($"Disabled SS2 LerpRainIntensity on '{__instance.name}', it has no post process volume with rain.");
            }
            return false;
        }

        static readonly HashSet<string> reportedObjects = new HashSet<string>();
    }
}
