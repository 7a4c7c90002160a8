/*
 * Changes ShareSuite's OnShopPurchase so that the first GetBody() call followed directly by a
 * maxHealth read becomes one call to GetMaxHealth. That helper takes the master and returns the
 * body's max health, or 0 when there is no body.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using HarmonyLib;
using RoR2;

namespace BaseGameFixes.Patches.ModCompat
{
    [HarmonyPatch]
    static class ShareSuiteBloodShrineFix
    {
        static MethodBase TargetMethod()
        {
            return ModCompat.FindMethod(ModCompat.ShareSuite, "ShareSuite.MoneySharingHooks",
                "OnShopPurchase");
        }

        static bool Prepare() => TargetMethod() != null;

        // Reads GetBody().maxHealth, which throws when the master has no body. This replaces it with a
        // null checked getter that returns the body's maxHealth or 0 when there's no body.
        static IEnumerable<CodeInstruction> Transpiler(IEnumerable<CodeInstruction> instructions)
        {
            MethodInfo getBody = AccessTools.Method(typeof(CharacterMaster), nameof(CharacterMaster.GetBody));
            MethodInfo getMaxHealth = AccessTools.PropertyGetter(typeof(CharacterBody), nameof(CharacterBody.maxHealth));
            MethodInfo helper = AccessTools.Method(typeof(ShareSuiteBloodShrineFix), nameof(GetMaxHealth));
            List<CodeInstruction> codes = new List<CodeInstruction>(instructions);
            for(int i = 0; i < codes.Count - 1; i++)
            {
                if(codes[i].Calls(getBody) && codes[i + 1].Calls(getMaxHealth))
                {
                    // The helper pops the master that GetBody would have popped and pushes a
                    // float, as the getter did, so the stack stays balanced. Moving the labels
                    // keeps jumps that landed on GetBody landing on the helper.
                    codes[i] = new CodeInstruction(OpCodes.Call, helper).MoveLabelsFrom(codes[i]);
                    // Turning the getter into a Nop keeps the instruction count and any labels on
                    // it intact.
                    codes[i + 1].opcode = OpCodes.Nop;
                    codes[i + 1].operand = null;
                    // Only the first matching pair is rewritten.
                    return codes;
                }
            }
            // Without a match, the method is returned unchanged and only the warning is logged.
            Log.Warning("Could not find GetBody().maxHealth in ShareSuite MoneySharingHooks.OnShopPurchase");
            return codes;
        }

        static float GetMaxHealth(CharacterMaster master)
        {
            CharacterBody body = master ? master.GetBody() : null;
            // A null or destroyed master, or a master without a body, yields 0f.
            return body ? body.maxHealth : 0f;
        }
    }
}
