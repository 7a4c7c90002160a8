using System.Collections.Generic;
using System.Reflection;
using HarmonyLib;
using RoR2;
using UnityEngine;

namespace BaseGameFixes.Patches.ModCompat
{
    [HarmonyPatch]
    static class ScalesIVBagNoInventoryFix
    {
        static MethodBase TargetMethod()
        {
            return ModCompat.FindMethod(ModCompat.ScalesAsclepius, "ScalesAsclepius.IVBagTether", "Update");
        }

        static bool Prepare() => TargetMethod() != null;

        // Update needs an owner with an inventory and a team, and a run artifact manager. Without them
        // the tether's links are cleared and Update is skipped.
        static bool Prefix(CharacterBody ___Owner, List<Transform> ___TargetLinks)
        {
            // Each of these is read by Update. The Unity bool test also rejects destroyed objects.
            if(___Owner && ___Owner.inventory && ___Owner.teamComponent && RunArtifactManager.instance)
            {
                return true;
            }
            // Clearing the links keeps tethers from lingering on targets once Update stops
            // running.
            ___TargetLinks?.Clear();
            return false;
        }
    }
}
