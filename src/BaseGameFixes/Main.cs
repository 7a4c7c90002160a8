/*
 * BepInEx plugin entry point that applies every Harmony patch class in this assembly on Awake and
 * removes them on OnDestroy. Each type is patched through its own class processor inside a
 * try/catch. If one patch target cannot be found or patched, the error is logged and the remaining
 * types are still processed. Instance and the log are set up before any patching, so patch code
 * that runs during the loop can already use them.
 */
using BepInEx;
using HarmonyLib;
using RoR2;
using System;
using UnityEngine;

namespace BaseGameFixes
{
	// Soft dependencies only make this plugin load after these plugins when they are installed;
	// none of them is required.
	[BepInDependency("com.TeamMoonstorm.MSU", BepInDependency.DependencyFlags.SoftDependency)]
	[BepInDependency("com.TeamMoonstorm.Starstorm2", BepInDependency.DependencyFlags.SoftDependency)]
	[BepInDependency("com.funkfrog_sipondo.sharesuite", BepInDependency.DependencyFlags.SoftDependency)]
	[BepInDependency("com.TPDespair.ZetAspects", BepInDependency.DependencyFlags.SoftDependency)]
	[BepInDependency("com.BrandonRosa.Augmentum", BepInDependency.DependencyFlags.SoftDependency)]
	[BepInDependency("ExpeditionCrew.EXPEDITION", BepInDependency.DependencyFlags.SoftDependency)]
	[BepInDependency("com.DestroyedClone.AncientScepter", BepInDependency.DependencyFlags.SoftDependency)]
	[BepInDependency("noodleGemo.ScalesoftheAsclepius", BepInDependency.DependencyFlags.SoftDependency)]
	[BepInDependency("Wolfo.WolfoQoL_Client", BepInDependency.DependencyFlags.SoftDependency)]
	[BepInDependency("shbones.MoreMountains", BepInDependency.DependencyFlags.SoftDependency)]
	[BepInDependency("Skeletogne.BootlegBestiary", BepInDependency.DependencyFlags.SoftDependency)]
	[BepInDependency("com.rob.Driver", BepInDependency.DependencyFlags.SoftDependency)]
	[BepInDependency("com.TeamSandswept.Sandswept", BepInDependency.DependencyFlags.SoftDependency)]
	[BepInDependency("com.Hex3.Nautilus", BepInDependency.DependencyFlags.SoftDependency)]
	[BepInDependency("com.Viliger.EnemiesReturns", BepInDependency.DependencyFlags.SoftDependency)]
	[BepInDependency("kina.LoadingSpriteAdditions", BepInDependency.DependencyFlags.SoftDependency)]
	[BepInDependency("com.Nebby.VAPI", BepInDependency.DependencyFlags.SoftDependency)]
	[BepInPlugin(PluginGUID, PluginName, PluginVersion)]
	public class Main : BaseUnityPlugin
	{
		// Also used as the Harmony ID, so UnpatchAll in OnDestroy removes only the patches made
		// under it.
		public const string PluginGUID = PluginAuthor + "." + PluginName;
		public const string PluginAuthor = "Ixladex";
		public const string PluginName = "BaseGameFixes";
		public const string PluginVersion = "1.0.14";
		private Harmony harmony;

		// Assigned in Awake and null before it runs.
		internal static Main Instance { get; private set; }

		public void Awake()
		{
			Instance = this;
			// Initialised before the patch loop so failures inside it can be reported.
			Log.Init(Logger);

			harmony = new Harmony(PluginGUID);
			// Every type in the assembly is handed to Harmony; types without patch attributes
			// yield no patches.
			foreach (var type in AccessTools.GetTypesFromAssembly(typeof(Main).Assembly))
			{
				try
				{
					// Patching per type keeps one failing patch from stopping the rest.
					harmony.CreateClassProcessor(type).Patch();
				}
				catch (Exception e)
				{
					Log.Error($"Failed to apply {type.Name}: {e}");
				}
			}
		}

		public void OnDestroy()
		{
			// The null check covers OnDestroy running before Awake assigned harmony.
			harmony?.UnpatchAll(PluginGUID);
		}
	}
}
