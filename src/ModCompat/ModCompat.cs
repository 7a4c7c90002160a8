using System;
using System.Collections.Generic;
using System.Reflection;
using BepInEx.Bootstrap;
using HarmonyLib;

namespace BaseGameFixes.Patches.ModCompat
{
    // Shared helpers for the fixes that target other mods. Nothing here loads a mod, the fixes
    // disable themselves when the mod they target is not installed.
    static class ModCompat
    {
        internal const string MSU = "com.TeamMoonstorm.MSU";
        internal const string Starstorm2 = "com.TeamMoonstorm.Starstorm2";
        internal const string ShareSuite = "com.funkfrog_sipondo.sharesuite";
        internal const string ZetAspects = "com.TPDespair.ZetAspects";
        internal const string Augmentum = "com.BrandonRosa.Augmentum";
        internal const string Expedition = "ExpeditionCrew.EXPEDITION";
        internal const string AncientScepter = "com.DestroyedClone.AncientScepter";
        internal const string ScalesAsclepius = "noodleGemo.ScalesoftheAsclepius";
        internal const string WolfoQoL = "Wolfo.WolfoQoL_Client";
        internal const string MoreMountains = "shbones.MoreMountains";
        internal const string BootlegBestiary = "Skeletogne.BootlegBestiary";
        internal const string Driver = "com.rob.Driver";
        internal const string Sandswept = "com.TeamSandswept.Sandswept";
        internal const string Nautilus = "com.Hex3.Nautilus";
        internal const string EnemiesReturns = "com.Viliger.EnemiesReturns";
        internal const string LoadingSpriteAdditions = "kina.LoadingSpriteAdditions";
        internal const string VarianceAPI = "com.Nebby.VAPI";

        /// <summary>
        /// Failed lookups are stored as null too, so a missing method warns only once per key.
        /// </summary>
        static readonly Dictionary<string, MethodBase> methodCache = new Dictionary<string, MethodBase>();

        internal static bool IsLoaded(string guid)
        {
            return Chainloader.PluginInfos.ContainsKey(guid);
        }

        internal static Type FindType(string guid, string typeName)
        {
            // A plugin can be listed while its Instance is null or destroyed. Its assembly can't
            // be reached that way, so this returns null.
            if(!Chainloader.PluginInfos.TryGetValue(guid, out BepInEx.PluginInfo pluginInfo) || !pluginInfo.Instance)
            {
                return null;
            }
            // Passing false returns null for an unknown type instead of throwing.
            return pluginInfo.Instance.GetType().Assembly.GetType(typeName, false);
        }

        // Finds a method on another mod's type for a Harmony patch. Logs a warning when the mod is
        // loaded but the method isn't found (the mod probably updated and renamed something), so a
        // broken fix shows up in the log instead of failing silently.
        internal static MethodBase FindMethod(string guid, string typeName, string methodName)
        {
            string key = $"{guid}|{typeName}|{methodName}";
            if(methodCache.TryGetValue(key, out MethodBase cached))
            {
                return cached;
            }
            MethodBase method = null;
            // An absent mod gives null with no warning, because a missing mod is expected and is
            // not a broken fix.
            if(IsLoaded(guid))
            {
                Type type = FindType(guid, typeName);
                // DeclaredMethod searches only the type itself, not its bases. When the name is
                // overloaded the first match is taken.
                method = type == null ? null : AccessTools.DeclaredMethod(type, methodName);
                if(method == null)
                {
                    Log.Warning($"{guid} is loaded but {typeName}.{methodName} wasn't found, the mod probably updated. Skipping its fix.");
                }
            }
            methodCache[key] = method;
            return method;
        }
    }
}
