/*
 * Rewrites the IL of two Starstorm2 TeleporterUpgradeController methods so that some calls go to
 * static helpers here, which test the receiver first. The calls are Transform.Find, the
 * parameterless generic Component.GetComponent, and the Light.color, Renderer.material and
 * ParticleSystemRenderer.trailMaterial setters. Each helper takes the receiver as its first
 * argument, matching the stack the instance call left, so only the opcode and operand of each call
 * change. Prepare requires both methods to be found. The transpiler then runs once per method and
 * warns with that method's name when it replaced nothing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using HarmonyLib;
using UnityEngine;
using UnityEngine.Networking;

namespace BaseGameFixes.Patches.ModCompat {
    // Make the transform and component lookups and the light and material setters in SS2's
    // TeleporterUpgradeController.Awake and EtherealUpgradeInternal skip missing objects.
    [HarmonyPatch]
    internal static class SS2TeleporterUpgradeControllerFix {
        private const string TypeName = "SS2.TeleporterUpgradeController";

        /// <summary>
        /// Methods that can't be found are filtered out, so this may yield fewer than two, and
        /// Prepare counts the result.
        /// </summary>
        private static IEnumerable<MethodBase> TargetMethods() {
            return new MethodBase[] {
                ModCompat.FindMethod(ModCompat.Starstorm2, TypeName, "Awake"),
                ModCompat.FindMethod(ModCompat.Starstorm2, TypeName, "EtherealUpgradeInternal")
            }.Where(m => m != null);
        }

        private static bool Prepare() {
            return TargetMethods().Count() == 2;
        }

        private static IEnumerable<CodeInstruction> Transpiler(IEnumerable<CodeInstruction> instructions, MethodBase __originalMethod) {
            // This is the open generic definition; each call below is compared by its own generic
            // definition, so GetComponent<T> for any T is caught by this one lookup.
            var componentGetComponent = AccessTools.GetDeclaredMethods(typeof(Component)).First(m => m.Name == nameof(Component.GetComponent) && m.IsGenericMethodDefinition && m.GetParameters().Length == 0);
            var safeGetComponent = AccessTools.Method(typeof(SS2TeleporterUpgradeControllerFix), nameof(GetComponent));
            // Maps each non-generic target to its static counterpart; TryGetValue uses MethodInfo
            // equality, so only calls bound to exactly these members are replaced.
            var replacements = new Dictionary<MethodInfo, MethodInfo> {
                [AccessTools.Method(typeof(Transform), nameof(Transform.Find), new[] { typeof(string) })] = AccessTools.Method(typeof(SS2TeleporterUpgradeControllerFix), nameof(Find)),
                [AccessTools.PropertySetter(typeof(Light), nameof(Light.color))] = AccessTools.Method(typeof(SS2TeleporterUpgradeControllerFix), nameof(SetColor)),
                [AccessTools.PropertySetter(typeof(Renderer), nameof(Renderer.material))] = AccessTools.Method(typeof(SS2TeleporterUpgradeControllerFix), nameof(SetMaterial)),
                [AccessTools.PropertySetter(typeof(ParticleSystemRenderer), nameof(ParticleSystemRenderer.trailMaterial))] = AccessTools.Method(typeof(SS2TeleporterUpgradeControllerFix), nameof(SetTrailMaterial))
            };
            int patched = 0;

            foreach (var instruction in instructions) {
                if (instruction.operand is MethodInfo method) {
                    MethodInfo replacement = null;
                    // The helper is closed over the call's own type arguments, e.g.
                    // GetComponent<Light>() becomes GetComponent<Light>(Component).
                    if (method.IsGenericMethod && method.GetGenericMethodDefinition() == componentGetComponent) {
                        replacement = safeGetComponent.MakeGenericMethod(method.GetGenericArguments());
                    } else {
                        replacements.TryGetValue(method, out replacement);
                    }

                    if (replacement != null) {
                        // The opcode becomes call because the replacements are static; the
                        // receiver already on the stack is passed as their first argument.
                        instruction.opcode = OpCodes.Call;
                        instruction.operand = replacement;
                        patched++;
                    }
                }

                // Every instruction is yielded, patched or not, so the order and labels of the
                // method stay as they were.
                yield return instruction;
            }

            // Because this is an iterator, the check runs only after the caller has enumerated the
            // whole sequence.
            if (patched == 0) {
                Log.Warning("Could not find effect lookups in SS2 TeleporterUpgradeController." + __originalMethod.Name);
            }
        }

        /// <summary>
        /// Returns null when the receiver is missing; since every Find and GetComponent in the
        /// method is replaced, a chained lookup on that null result is also checked instead of
        /// throwing.
        /// </summary>
        private static Transform Find(Transform transform, string name) {
            return transform ? transform.Find(name) : null;
        }

        /// <summary>
        /// Unity's implicit bool treats a destroyed component as false, and then default(T) is
        /// returned without any lookup.
        /// </summary>
        private static T GetComponent<T>(Component component) {
            return component ? component.GetComponent<T>() : default;
        }

        private static void SetColor(Light light, Color color) {
            if (light) {
                light.color = color;
            }
        }

        private static void SetMaterial(Renderer renderer, Material material) {
            if (renderer) {
                renderer.material = material;
            }
        }

        private static void SetTrailMaterial(ParticleSystemRenderer renderer, Material material) {
            if (renderer) {
                renderer.trailMaterial = material;
            }
        }
    }
}
