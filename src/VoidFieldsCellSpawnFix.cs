/*
 * Adds a check to DirectorCore.CheckPositionFree while an ArenaMissionController instance exists:
 * a node that was judged free is reported as occupied when it lies inside any holdout zone. If the
 * node's position cannot be read, the earlier result stands.
 */
using HarmonyLib;
using RoR2;
using RoR2.Navigation;
using UnityEngine;

namespace BaseGameFixes.Patches
{
    [HarmonyPatch(typeof(DirectorCore), nameof(DirectorCore.CheckPositionFree))]
    static class VoidFieldsCellSpawnFix
    {
        static void Postfix(NodeGraph nodeGraph, NodeGraph.NodeIndex nodeIndex, ref bool __result)
        {
            if (!__result || !ArenaMissionController.instance)
            {
                return;
            }

            if (!nodeGraph.GetNodePosition(nodeIndex, out var position))
            {
                return;
            }

            foreach (var zone in InstanceTracker.GetInstancesList<HoldoutZoneController>())
            {
                // Uses the larger of current and base radius and compares squared distances, so no
                // square root is needed. Example: currentRadius 0 and baseRadius 10 give radius
                // 10, so a node 8 units away (64 < 100) is rejected.
                float radius = Mathf.Max(zone.currentRadius, zone.baseRadius);
                if ((position - zone.transform.position).sqrMagnitude < radius * radius)
                {
                    __result = false;
                    return;
                }
            }
        }
    }
}
