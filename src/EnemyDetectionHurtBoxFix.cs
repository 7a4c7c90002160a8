using HarmonyLib;
using RoR2;
using UnityEngine;

namespace BaseGameFixes.Patches
{
    [HarmonyPatch(typeof(EnemyDetection), "IsEnemyTeam")]
    static class EnemyDetectionHurtBoxFix
    {
        /// <summary>
        /// Runs the original only when the hurt box leads to a body with a team component;
        /// otherwise the object counts as not an enemy.
        /// </summary>
        static bool Prefix(GameObject otherGameObject, ref bool __result)
        {
            if (!otherGameObject || !otherGameObject.TryGetComponent(out HurtBox hurtBox))
                return true;

            HealthComponent healthComponent = hurtBox.healthComponent;
            if (healthComponent && healthComponent.TryGetComponent(out CharacterBody body) && body.teamComponent)
                return true;

            __result = false;
            return false;
        }
    }
}
