using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using HarmonyLib;
using RoR2;

namespace BaseGameFixes.Patches
{
    static class ServerRng
    {
        /// <summary>
        /// Applied by callers to a given method; after every Run field load of type
        /// Xoroshiro128Plus the value is passed through OrDummy.
        /// </summary>
        internal static IEnumerable<CodeInstruction> Transpile(IEnumerable<CodeInstruction> instructions, MethodBase original)
        {
            var orDummy = AccessTools.Method(typeof(ServerRng), nameof(OrDummy));
            var patched = 0;

            foreach (var code in instructions)
            {
                // The field load is emitted first so OrDummy works on the value it leaves on the
                // stack.
                yield return code;
                if (code.opcode != OpCodes.Ldfld) continue;
                if (!(code.operand is FieldInfo field) || field.DeclaringType != typeof(Run) || field.FieldType != typeof(Xoroshiro128Plus)) continue;

                yield return new CodeInstruction(OpCodes.Call, orDummy);
                patched++;
            }

            if (patched == 0)
                Log.Warning($"Could not find a Run RNG read in {original.DeclaringType?.FullName}.{original.Name}");
        }

        static Xoroshiro128Plus OrDummy(Xoroshiro128Plus rng)
        {
            // A null RNG is replaced by a new generator seeded with 0 on each call, so the rolls
            // follow the same sequence every time.
            return rng ?? new Xoroshiro128Plus(0);
        }
    }
}
