/*
 * Skips Inventory.SetItemDecayDurationServer when the inventory has been destroyed, since the
 * Unity object converts to false and a false prefix result stops the original.
 */
using HarmonyLib;
using RoR2;
using System.Reflection.Emit;

namespace BaseGameFixes.Patches
{
    [HarmonyPatch(typeof(Inventory), nameof(Inventory.SetItemDecayDurationServer))]
    static class TempItemDecayDestroyedInventoryFix
    {
        static bool Prefix(Inventory __instance)
        {
            return __instance;
        }
    }
}
