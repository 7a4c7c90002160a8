using HarmonyLib;
using RoR2;
using System.Collections.Generic;
using System.Reflection.Emit;
using UnityEngine;

namespace BaseGameFixes.Patches
{
    [HarmonyPatch(typeof(DroneCommandReceiver), "DoTargetInfoSearch")]
    static class DroneCommandReceiverChestTargetFix
    {
        static IEnumerable<CodeInstruction> Transpiler(IEnumerable<CodeInstruction> instructions)
        {
            var getCollider = AccessTools.PropertyGetter(typeof(RaycastHit), "collider");
            var getTransform = AccessTools.PropertyGetter(typeof(Component), "transform");
            var getPosition = AccessTools.PropertyGetter(typeof(Transform), "position");
            var getGameObject = AccessTools.PropertyGetter(typeof(Component), "gameObject");
            var getChestPosition = AccessTools.Method(typeof(DroneCommandReceiverChestTargetFix), nameof(GetChestPosition));

            var codes = new List<CodeInstruction>(instructions);
            // Starts at 1 and stops two short so both the backward search and the i + 2 lookahead
            // stay in range.
            for (var i = 1; i < codes.Count - 2; i++)
            {
                // Matches the three-call chain hitInfo.collider.transform.position that reads the
                // chest position.
                if (!codes[i].Calls(getCollider) || !codes[i + 1].Calls(getTransform) || !codes[i + 2].Calls(getPosition)) continue;
                
                var source = default(CodeInstruction);
                // Walks back to the nearest gameObject getter; the local loaded just before it is
                // taken as the chest component.
                for (var j = i - 1; j > 0; j--)
                {
                    if (!codes[j].Calls(getGameObject)) continue;
                    source = codes[j - 1];
                    break;
                }

                // Only a plain local load can be duplicated here, so anything else aborts the
                // rewrite and falls through to the warning.
                if (source == null || !source.IsLdloc()) break;
                // The raycast hit address already on the stack stays, the chest local is pushed
                // after it, and the collider call's labels move over so branches still land.
                codes[i] = new CodeInstruction(source.opcode, source.operand).MoveLabelsFrom(codes[i]);
                codes[i + 1] = new CodeInstruction(OpCodes.Call, getChestPosition);
                // GetChestPosition returns the position directly, so the old position getter is
                // dropped.
                codes.RemoveAt(i + 2);
                return codes;
            }

            Log.Warning("Could not find chest target position in DroneCommandReceiver.DoTargetInfoSearch");
            return codes;
        }

        /// <summary>
        /// Falls back from the hit collider to the chest, then to the origin when both are gone.
        /// </summary>
        static Vector3 GetChestPosition(ref RaycastHit hitInfo, Component chest)
        {
            var collider = hitInfo.collider;
            if (collider) return collider.transform.position;
            if (!chest) return Vector3.zero;
            return chest.transform.position;
        }
    }
}
