using System.Reflection;
using HarmonyLib;
using RoR2;
using UnityEngine;

namespace BaseGameFixes.Patches.ModCompat
{
    [HarmonyPatch]
    static class SS2MimicDropItemsFix
    {
        static MethodBase TargetMethod()
        {
            return ModCompat.FindMethod(ModCompat.Starstorm2, "SS2.Components.MimicInventoryManager", "DropItems");
        }

        static bool Prepare() => TargetMethod() != null;

        // DropItems spawns the pickups from pickupPivot. When that is missing, the manager's own
        // transform is used instead.
        static bool Prefix(Component __instance, ref Transform ___pickupPivot)
        {
            if(___pickupPivot)
            {
                return true;
            }
            if(!__instance)
            {
                // With no instance there is no transform to use, so DropItems is skipped.
                return false;
            }
            // The ref field is written back onto the instance, so later calls also find a pivot.
            ___pickupPivot = __instance.transform;
            return true;
        }
    }
}
