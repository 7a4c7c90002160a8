using HarmonyLib;
using RoR2;
using RoR2.Achievements;
using System.Reflection;

namespace BaseGameFixes.Patches
{
    [HarmonyPatch]
    static class DrifterReclaimBagNoBodyFix
    {
        static MethodBase TargetMethod()
        {
            var serverAchievementType = AccessTools.Inner(typeof(DrifterReclaimBagAchievement), "DrifterReclaimBagServerAchievement");
            return AccessTools.DeclaredMethod(serverAchievementType, "OnOpened");
        }

        /// <summary>
        /// Returning false skips OnOpened, so no achievement progress is counted when the user or
        /// their current body is missing.
        /// </summary>
        static bool Prefix(BaseServerAchievement __instance)
        {
            NetworkUser user = __instance.networkUser;
            return user && user.GetCurrentBody();
        }
    }
}
