/*
 * Prefix on Starstorm2's TradeController.BeginTrading. Prepare resolves the controller's trades
 * field and the desiredItem field of its element type. The prefix skips the call for a pickup
 * index with no PickupCatalog entry. The first time it sees a controller, keyed by its Unity
 * instance id, it replaces the trades array with one that has no destroyed entries and no entries
 * whose desiredItem is missing.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using HarmonyLib;
using RoR2;
using RoR2.Networking;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BaseGameFixes.Patches.ModCompat {
    // Skip SS2's TradeController.BeginTrading for a pickup index with no pickup def, and
    // once per controller remove the trades that are missing or have no desired item.
    [HarmonyPatch]
    internal static class SS2TradeControllerFix {
        /// <summary>
        /// Instance ids of controllers already cleaned; HashSet.Add returns false for a repeated
        /// id, which skips the cleanup. Nothing here ever clears it.
        /// </summary>
        private static readonly HashSet<int> cleanedControllers = new HashSet<int>();
        private static FieldInfo tradesField;
        private static FieldInfo desiredItemField;

        private static MethodBase TargetMethod() {
            return ModCompat.FindMethod(ModCompat.Starstorm2, "SS2.TradeController", "BeginTrading");
        }

        private static bool Prepare() {
            var target = TargetMethod();
            if (target == null) {
                return false;
            }

            // The target is found by name, so check that its trade fields exist.
            tradesField = AccessTools.Field(target.DeclaringType, "trades");
            desiredItemField = tradesField == null ? null : AccessTools.Field(tradesField.FieldType.GetElementType(), "desiredItem");
            return desiredItemField != null;
        }

        private static bool Prefix(Object __instance, int intPickupIndex) {
            // A missing def skips BeginTrading before any cleanup, so that controller is left for
            // a later valid call.
            if (PickupCatalog.GetPickupDef(new PickupIndex(intPickupIndex)) == null) {
                return false;
            }

            if (cleanedControllers.Add(__instance.GetInstanceID())) {
                RemoveInvalidTrades(__instance);
            }

            return true;
        }

        private static void RemoveInvalidTrades(Object controller) {
            var trades = tradesField.GetValue(controller) as Array;
            if (trades == null) {
                return;
            }

            var valid = new List<object>();
            foreach (var trade in trades) {
                var tradeObject = trade as Object;
                // Entries are checked as Unity objects, so destroyed ones are dropped along with
                // nulls.
                if (tradeObject == null || !tradeObject) {
                    continue;
                }

                var item = desiredItemField.GetValue(trade) as ItemDef;
                if (item != null && item) {
                    valid.Add(trade);
                }
            }

            // Nothing was removed, so the original array stays in place and nothing is logged.
            if (valid.Count == trades.Length) {
                return;
            }

            // A new array of the field's own element type is built so it can be assigned back;
            // e.g. 5 trades with 2 invalid give a 3-element array and a log of 2 removed.
            var array = Array.CreateInstance(trades.GetType().GetElementType(), valid.Count);
            for (int i = 0; i < valid.Count; i++) {
                array.SetValue(valid[i], i);
            }

            tradesField.SetValue(controller, array);
            Log.Warning($"Removed {trades.Length - valid.Count} SS2 trade(s) with no item from '{controller.name}'.");
        }
    }
}
