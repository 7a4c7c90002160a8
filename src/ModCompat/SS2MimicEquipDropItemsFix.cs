using System.Reflection;
using HarmonyLib;
using UnityEngine;

namespace BaseGameFixes.Patches.ModCompat {
    // When SS2's MimicEquipInventoryManager has no pickupPivot at DropItems, fall back to
    // the manager's own transform. Skip the call if the manager itself is gone.
    [HarmonyPatch]
    internal static class SS2MimicEquipDropItemsFix {
        private static MethodBase TargetMethod() {
            return ModCompat.FindMethod(ModCompat.Starstorm2, "SS2.Components.MimicEquipInventoryManager", "DropItems");
        }

        private static bool Prepare() {
            return TargetMethod() != null;
        }

        /// <summary>
        /// The triple-underscore parameter binds SS2's pickupPivot field by ref, so assigning it
        /// changes the value DropItems then reads.
        /// </summary>
        private static bool Prefix(Component __instance, ref Transform ___pickupPivot) {
            if (___pickupPivot) {
                return true;
            }

            // Returning false skips DropItems, because a destroyed manager has no transform to
            // fall back to.
            if (!__instance) {
                return false;
            }

            ___pickupPivot = __instance.transform;
            return true;
        }
    }
}
