/*
 * Silences a fixed set of Unity log messages by skipping Application.CallLogCallback when the
 * message starts with one of filteredPrefixes, so log listeners never receive them. Every other
 * message, including a null one, passes through.
 */
using HarmonyLib;
using System;
using UnityEngine;

namespace BaseGameFixes.Patches
{
    [HarmonyPatch(typeof(Application), nameof(Application.CallLogCallback))]
    static class UnityLogFilter
    {
        /// <summary>
        /// Entries match as case-sensitive ordinal prefixes, so a message with extra text appended
        /// after an entry is still filtered.
        /// </summary>
        static readonly string[] filteredPrefixes = {
            "GenericPool: ReleasePools called on non-empty pool",
            "Particle System is trying to spawn on a mesh with zero surface area",
            "Material Default-Translucent using \"UI/TranslucentImage\" is required",
            "Material Default UI Material using \"UI/TranslucentImage\" is required",
            "Material 'Default UI Material' with Shader 'UI/Default' doesn't have a float or range property '_Vibrancy'",
            "Material 'Default UI Material' with Shader 'UI/Default' doesn't have a float or range property '_Flatten'",
            "ItemDef 'ShardPoison' has an item index of 'None'.",
            "Sub-emitters may not use stop actions.",
        };

        static bool Prefix(string logString)
        {
            if (logString is null)
            {
                return true;
            }

            foreach (var prefix in filteredPrefixes)
            {
                if (logString.StartsWith(prefix, StringComparison.Ordinal))
                {
                    // The first matching prefix ends the search, and returning false stops the
                    // original callback.
                    return false;
                }
            }

            return true;
        }
    }
}
