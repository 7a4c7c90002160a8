using HarmonyLib;
using RoR2;

namespace BaseGameFixes.Patches
{
    [HarmonyPatch(typeof(MinionOwnership), nameof(MinionOwnership.HandleMinionRemoved))]
    static class MinionOwnershipRemovedFix
    {
        static bool Prefix(MinionOwnership minion)
        {
            // A null or destroyed minion skips the original handler.
            return minion;
        }
    }
}
