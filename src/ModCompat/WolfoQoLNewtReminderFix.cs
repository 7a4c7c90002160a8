/*
 * Holds two separate Harmony patches on WolfoQoL. One postfixes Help.ITtoNormal so that a missing
 * result becomes the scene that was passed in. The other prefixes
 * CheckIfAnyNewtsSpawnedForReminder, a hook taking orig and self for
 * PortalStatueBehavior.PreStartClient. While the static TreasureReminder.instance field holds no
 * live object, it calls orig directly and skips the hook's own body.
 */
using System.Reflection;
using HarmonyLib;
using RoR2;
using RoR2.Navigation;
using UnityEngine;

namespace BaseGameFixes.Patches.ModCompat {
    // When WolfoQoL's Help.ITtoNormal returns no scene, return the scene it was given.
    [HarmonyPatch]
    internal static class WolfoQoLSimuStageNoBaseSceneFix {
        private static MethodBase TargetMethod() {
            return ModCompat.FindMethod(ModCompat.WolfoQoL, "WolfoQoL_Client.Help", "ITtoNormal");
        }

        private static bool Prepare() {
            return TargetMethod() != null;
        }

        private static void Postfix(SceneDef scene, ref SceneDef __result) {
            // SceneDef converts through Unity's implicit bool, so a destroyed def also counts as
            // missing and is replaced.
            if (!__result) {
                __result = scene;
            }
        }
    }

    // While WolfoQoL's TreasureReminder instance doesn't exist, have
    // CheckIfAnyNewtsSpawnedForReminder only call the original PreStartClient.
    [HarmonyPatch]
    internal static class WolfoQoLNewtReminderFix {
        private static FieldInfo instanceField;

        private static MethodBase TargetMethod() {
            return ModCompat.FindMethod(
                ModCompat.WolfoQoL,
                "WolfoQoL_Client.Reminders.Reminders_Newt",
                "CheckIfAnyNewtsSpawnedForReminder");
        }

        private static bool Prepare() {
            if (TargetMethod() == null) {
                return false;
            }

            var reminderType = ModCompat.FindType(ModCompat.WolfoQoL, "WolfoQoL_Client.Reminders.TreasureReminder");
            instanceField = reminderType == null ? null : AccessTools.Field(reminderType, "instance");
            if (instanceField == null) {
                Log.Warning("Wolfo.WolfoQoL_Client is loaded but TreasureReminder.instance wasn't found, the mod probably updated. Skipping its fix.");
            }

            return instanceField != null;
        }

        private static bool Prefix(On.RoR2.PortalStatueBehavior.orig_PreStartClient orig, PortalStatueBehavior self) {
            // The cast gives null for a missing or non-Unity value, and Unity's bool check also
            // rejects a destroyed instance.
            if (instanceField.GetValue(null) as Object) {
                return true;
            }

            // orig is still called so PreStartClient itself runs even though the hook's own body
            // is skipped.
            orig(self);
            return false;
        }
    }
}
