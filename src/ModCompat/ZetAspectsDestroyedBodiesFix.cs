/*
 * Transpiles a ZetAspects method whose name starts with <OnDestroyHook>. Each call to
 * Dictionary<NetworkInstanceId, float>.Add becomes a call to SetValue here, which assigns through
 * the indexer. TargetMethod caches its search in static fields because it is called both from
 * Prepare and by Harmony. Only the first matching method is patched.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using HarmonyLib;
using RoR2;
using UnityEngine.Networking;

namespace BaseGameFixes.Patches.ModCompat {
    // Replace the DestroyedBodies.Add call in ZetAspects' OnDestroyHook lambda with an
    // indexer set, so a repeated id overwrites its value instead of throwing.
    [HarmonyPatch]
    internal static class ZetAspectsDestroyedBodiesFix {
        private static MethodBase targetMethod;
        private static bool searched;

        private static MethodBase TargetMethod() {
            // When the mod isn't loaded, searched stays false and the cached null is returned, so
            // no warning is logged.
            if (searched || !ModCompat.IsLoaded(ModCompat.ZetAspects)) {
                return targetMethod;
            }

            searched = true;
            var generatedType = ModCompat.FindType(ModCompat.ZetAspects, "TPDespair.ZetAspects.EffectHooks+<>c");
            targetMethod = generatedType == null ? null : AccessTools.GetDeclaredMethods(generatedType).FirstOrDefault(m =>
                m.Name.StartsWith("<OnDestroyHook>"));

            if (targetMethod == null) {
                Log.Warning("com.TPDespair.ZetAspects is loaded but its OnDestroyHook lambda wasn't found, the mod probably updated. Skipping its fix.");
            }

            return targetMethod;
        }

        private static bool Prepare() {
            return TargetMethod() != null;
        }

        private static IEnumerable<CodeInstruction> Transpiler(IEnumerable<CodeInstruction> instructions) {
            var original = AccessTools.Method(typeof(Dictionary<NetworkInstanceId, float>), "Add");
            var replacement = AccessTools.Method(typeof(ZetAspectsDestroyedBodiesFix), nameof(SetValue));
            bool patched = false;

            foreach (var instruction in instructions) {
                if (instruction.Calls(original)) {
                    // SetValue is static and takes the dictionary first, matching the receiver,
                    // key and value already on the stack, so the call needs no other change.
                    instruction.opcode = OpCodes.Call;
                    instruction.operand = replacement;
                    patched = true;
                }

                yield return instruction;
            }

            if (!patched) {
                Log.Warning("Could not find DestroyedBodies.Add call in ZetAspects OnDestroyHook");
            }
        }

        private static void SetValue(Dictionary<NetworkInstanceId, float> dictionary, NetworkInstanceId key, float value) {
            // Indexer assignment adds a new key or overwrites an existing one, e.g. storing id 7
            // with 1.5 and then 2.0 leaves 2.0 instead of throwing ArgumentException.
            dictionary[key] = value;
        }
    }
}
