/*
 * Checks the plugin's Harmony patching. Loading it must log no failures, and every class marked
 * HarmonyPatch in the patches namespace must own at least one applied patch. OnDestroy must remove
 * the plugin's patches while leaving another owner's postfix in place. The shared plugin is
 * re-awakened afterwards so later tests see patched methods again.
 */
using System.Linq;
using System.Reflection;
using HarmonyLib;
using Xunit;

namespace Tests
{
	public class StartTests
	{
		const string GameFixes = "BaseGameFixes.Patches";

		static Patch[] OwnPatches(MethodBase method)
		{
			// Prefixes, postfixes, transpilers and finalizers are merged and filtered to those
			// owned by the plugin's GUID.
			var info = Harmony.GetPatchInfo(method);
			return info.Prefixes.Concat(info.Postfixes).Concat(info.Transpilers).Concat(info.Finalizers)
				.Where(patch => patch.owner == BaseGameFixes.Main.PluginGUID).ToArray();
		}

		[Fact]
		public void AwakeAppliesEveryGameFix()
		{
			_ = Host.Plugin;
			Assert.DoesNotContain(Host.Lines, line => line.Contains("Failed to apply") || line.Contains("Could not find"));

			var patchingClasses = Harmony.GetAllPatchedMethods().SelectMany(OwnPatches)
				.Select(patch => patch.PatchMethod.DeclaringType).ToHashSet();
			var gameFixes = typeof(BaseGameFixes.Main).Assembly.GetTypes()
				.Where(type => type.Namespace == GameFixes && type.IsDefined(typeof(HarmonyPatch), false));
			Assert.All(gameFixes, fix => Assert.Contains(fix, patchingClasses));
		}

		[Fact]
		public void OnDestroyRemovesOnlyItsOwnPatches()
		{
			var plugin = Host.Plugin;
			var other = new Harmony("tests.other");
			var target = AccessTools.Method(typeof(RoR2.Inventory), nameof(RoR2.Inventory.GetItemCountTotal));
			// A postfix under another owner id shows whether unpatching is limited to the plugin's
			// own patches.
			other.Patch(target, postfix: new HarmonyMethod(typeof(StartTests), nameof(Postfix)));
			try
			{
				Assert.Contains(Harmony.GetAllPatchedMethods(), method => OwnPatches(method).Length > 0);
				plugin.OnDestroy();
				Assert.DoesNotContain(Harmony.GetAllPatchedMethods(), method => OwnPatches(method).Length > 0);
				Assert.Single(Harmony.GetPatchInfo(target).Postfixes, patch => patch.owner == "tests.other");
			}
			finally
			{
				other.UnpatchAll("tests.other");
				// Awake reapplies the plugin's patches, which the rest of the tests rely on.
				plugin.Awake();
			}
		}

		static void Postfix() { }
	}
}
