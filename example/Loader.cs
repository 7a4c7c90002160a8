/*
 * Runs the BaseGameFixes plugin outside the game. Load creates and registers every BepInPlugin
 * class in BepInEx's assembly that is not yet in Chainloader.PluginInfos, then builds, registers
 * and wakes Main. Main then prints, in ordinal order, every method that Harmony reports patched
 * under the plugin's GUID.
 */
using System;
using System.Linq;
using System.Reflection;
using BepInEx;
using BepInEx.Bootstrap;
using HarmonyLib;
using UnityEngine;

namespace Example
{
	// Does the loader's part: registers the installed plugins, then creates the plugin and wakes it.
	public static class Loader
	{
		public static BaseGameFixes.Main Load()
		{
			// Every plugin class of the stand-in assembly stands for an installed mod.
			foreach (var type in typeof(BaseUnityPlugin).Assembly.GetTypes())
			{
				var metadata = type.GetCustomAttribute<BepInPlugin>();
				// The ContainsKey check means a second Load creates no second object for a plugin
				// that is already registered.
				if (metadata != null && !Chainloader.PluginInfos.ContainsKey(metadata.GUID))
					Register(metadata, (BaseUnityPlugin)new GameObject(metadata.Name).AddComponent(type));
			}

			var host = new GameObject(BaseGameFixes.Main.PluginName);
			// The host is kept inactive so that AddComponent skips Awake. Awake then runs exactly
			// once, after Main's own PluginInfo is in place.
			host.SetActive(false);
			var plugin = host.AddComponent<BaseGameFixes.Main>();
			Register(typeof(BaseGameFixes.Main).GetCustomAttribute<BepInPlugin>(), plugin);
			plugin.Awake();
			return plugin;
		}

		static void Register(BepInPlugin metadata, BaseUnityPlugin instance)
		{
			Chainloader.PluginInfos[metadata.GUID] = new PluginInfo { Metadata = metadata, Instance = instance };
		}

		static void Main()
		{
			Load();
			// Patches owned by other GUIDs are left out.
			var patched = Harmony.GetAllPatchedMethods()
				.Where(method => Harmony.GetPatchInfo(method).Owners.Contains(BaseGameFixes.Main.PluginGUID))
				.Select(method => $"{method.DeclaringType?.FullName}.{method.Name}")
				.OrderBy(name => name, StringComparer.Ordinal)
				.ToList();
			Console.WriteLine($"Patched {patched.Count} methods:");
			foreach (var name in patched)
				Console.WriteLine("  " + name);
		}
	}
}
