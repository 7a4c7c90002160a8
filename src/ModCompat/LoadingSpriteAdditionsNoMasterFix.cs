using System.Reflection;
using HarmonyLib;
using RoR2;
using UnityEngine;

namespace BaseGameFixes.Patches.ModCompat
{
    [HarmonyPatch]
    static class LoadingSpriteAdditionsNoMasterFix
    {
        static MethodBase TargetMethod()
        {
            return ModCompat.FindMethod(ModCompat.LoadingSpriteAdditions, "LoadingSpriteAdditions.LoadingSpriteAdditions",
                "PickRandomObjectOnAwakeOnOnEnable");
        }

        static bool Prepare() => TargetMethod() != null;

        // During a run the hook reads the local user's master. When that master is missing or has neither
        // a body nor a body prefab, the original OnEnable runs and the hook is skipped.
        static bool Prefix(On.RoR2.PickRandomObjectOnAwake.orig_OnEnable orig, PickRandomObjectOnAwake self)
        {
            // Outside a run the hook has nothing to read, so it runs as usual.
            if(!Run.instance)
            {
                return true;
            }
            CharacterMaster master = LocalUserManager.GetFirstLocalUser()?.cachedMaster;
            if(master && (master.GetBody() || master.bodyPrefab))
            {
                return true;
            }
            // The original is called here and false is returned, so neither the hook body nor a
            // second OnEnable runs.
            orig(self);
            return false;
        }
    }
}
