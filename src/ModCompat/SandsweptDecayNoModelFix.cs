using System.Reflection;
using HarmonyLib;
using RoR2;

namespace BaseGameFixes.Patches.ModCompat
{
    [HarmonyPatch]
    static class SandsweptDecayNoModelFix
    {
        static MethodBase TargetMethod()
        {
            return ModCompat.FindMethod(ModCompat.Sandswept, "Sandswept.DoTs.Decay", "DotController_UpdateDotVisuals");
        }

        static bool Prepare() => TargetMethod() != null;

        // Decay reads the victim's model transform without a null check. When the victim body has no
        // model locator or model, the original UpdateDotVisuals runs and the hook is skipped.
        static bool Prefix(On.RoR2.DotController.orig_UpdateDotVisuals orig, DotController self)
        {
            // With no DotController or victim, the hook runs as usual.
            CharacterBody body = self ? self.victimBody : null;
            if(!body)
            {
                return true;
            }
            ModelLocator modelLocator = body.modelLocator;
            if(modelLocator && modelLocator.modelTransform)
            {
                return true;
            }
            // The hook is skipped, but the original is still called so the game's own visuals
            // update.
            orig(self);
            return false;
        }
    }
}
