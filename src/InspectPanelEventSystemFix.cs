using System.Collections.Generic;
using HarmonyLib;
using RoR2;
using RoR2.UI;
using TMPro;

namespace BaseGameFixes.Patches
{
    //char select inspect panels missing EventSystemLocator
    //descriptions on inspect panels for survivors do not exist
    [HarmonyPatch(typeof(InspectPanelController), nameof(InspectPanelController.Show), new[] { typeof(InspectInfo), typeof(bool), typeof(UserProfile) })]
    static class InspectPanelEventSystemFix
    {
        static readonly HashSet<int> reportedPanels = new HashSet<int>();

        static bool Prefix(InspectPanelController __instance, InspectInfo ToShow, ref MPEventSystem ___eventSystem, LanguageTextMeshController ___InspectTitle, TMP_Text ___InspectTitleText)
        {
            //fallback if missing EventSystemLocator
            if (!___eventSystem)
            {
                // First fallback: the locator on the panel itself.
                MPEventSystemLocator eventSystemLocator = __instance.GetComponent<MPEventSystemLocator>();
                ___eventSystem = eventSystemLocator ? eventSystemLocator.eventSystem : null;

                if (!___eventSystem)
                {
                    //fallback for client lobby/char select
                    ___eventSystem = LocalUserManager.GetFirstLocalUser()?.eventSystem;
                }
            }

            // Nothing is shown without an event system bound to a local user.
            if (!___eventSystem || ___eventSystem.localUser == null) return false;

            // Panels missing any of these parts are skipped, and each panel warns only once
            // because the set keeps its instance id.
            if (!__instance.asyncIconImage || !___InspectTitle || !___InspectTitleText || __instance.MissingInspectDefFallback?.Info == null)
            {
                if (reportedPanels.Add(__instance.GetInstanceID()))
                    Log.Warning($"Inspect panel '{__instance.name}' is missing its icon/title/fallback setup, not showing it.");
                return false;
            }

            if (ToShow != null)
            {
                // Null tokens become empty strings so title, description and flavour lookups do
                // not hit null.
                if (ToShow.TitleToken == null) ToShow.TitleToken = "";
                if (ToShow.DescriptionToken == null) ToShow.DescriptionToken = "";
                if (ToShow.FlavorToken == null) ToShow.FlavorToken = "";
            }

            return true;
        }
    }
}
