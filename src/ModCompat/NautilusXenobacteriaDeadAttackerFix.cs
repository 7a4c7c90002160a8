/*
 * Normalizes the InflictDotInfo argument of a Nautilus Xenobacteria method before it runs. Because
 * the struct is taken by ref, the method sees the nulled fields.
 */
using System.Reflection;
using HarmonyLib;
using RoR2;
using UnityEngine;

namespace BaseGameFixes.Patches.ModCompat
{
    [HarmonyPatch]
    static class NautilusXenobacteriaDeadAttackerFix
    {
        static MethodBase TargetMethod()
        {
            return ModCompat.FindMethod(ModCompat.Nautilus, "Nautilus.Items.Xenobacteria", "<RegisterHooks>b__27_0");
        }

        static bool Prepare() => TargetMethod() != null;

        // Destroyed attacker and victim objects are replaced with real nulls before the hook reads them.
        static void Prefix(ref InflictDotInfo self)
        {
            // A destroyed object can still compare non-null with ==, but is false here. Assigning
            // null makes plain null checks in the hook see it as missing.
            if(!self.attackerObject)
            {
                self.attackerObject = null;
            }
            if(!self.victimObject)
            {
                self.victimObject = null;
            }
        }
    }
}
