/*
 * Harmony prefix on Starstorm2's MongerTarTrail.OnDisable. Prepare looks up the manager type's
 * static instance property by reflection. The prefix reads that property on every call and lets
 * OnDisable run only while it holds a live Unity object.
 */
using System.Reflection;
using HarmonyLib;
using UnityEngine;

namespace BaseGameFixes.Patches.ModCompat {
    // Run SS2's MongerTarTrail.OnDisable only while the MongerTarTrailManager instance
    // still exists.
    [HarmonyPatch]
    internal static class SS2MongerTarTrailDisableFix {
        private static PropertyInfo managerInstance;

        private static MethodBase TargetMethod() {
            return ModCompat.FindMethod(ModCompat.Starstorm2, "SS2.Components.MongerTarTrail", "OnDisable");
        }

        private static bool Prepare() {
            if (TargetMethod() == null) {
                return false;
            }

            var managerType = ModCompat.FindType(ModCompat.Starstorm2, "SS2.Components.MongerTarTrailManager");
            managerInstance = managerType == null ? null : AccessTools.Property(managerType, "instance");
            return managerInstance != null;
        }

        private static bool Prefix() {
            var manager = managerInstance.GetValue(null) as Object;
            // Returning false skips OnDisable when the property holds null, a value that isn't a
            // Unity object, or an object Unity has already destroyed.
            return manager != null && manager;
        }
    }
}
