/*
 * Takes over MSU's InteractableModule.AddCustomInteractables for pools without an always-included
 * DCCS. Prepare looks up the private AddCustomInteractable method and the
 * _interactableCardProviders field on the target's type and caches them, and the patch applies
 * only if both exist. Prefix gathers distinct DCCS from each category's conditional entries
 * through AddSelections, then invokes AddCustomInteractable for every selection and card provider
 * pair. It returns true, handing the whole pool to the original, as soon as any always-included
 * entry has a DCCS.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using HarmonyLib;
using RoR2;
using UnityEngine;

namespace BaseGameFixes.Patches.ModCompat
{
    [HarmonyPatch]
    static class MSUInteractablePoolFix
    {
        /// <summary>
        /// Set by Prepare and read by Prefix, so Prefix depends on Prepare having run first.
        /// </summary>
        static MethodInfo addCustomInteractable;
        static FieldInfo cardProvidersField;

        static MethodBase TargetMethod()
        {
            return ModCompat.FindMethod(ModCompat.MSU, "MSU.InteractableModule", "AddCustomInteractables");
        }

        static bool Prepare()
        {
            MethodBase target = TargetMethod();
            if(target == null)
            {
                return false;
            }
            Type type = target.DeclaringType;
            addCustomInteractable = AccessTools.DeclaredMethod(type, "AddCustomInteractable");
            // Prefix reads this with GetValue(null), so it is treated as a static field.
            cardProvidersField = AccessTools.DeclaredField(type, "_interactableCardProviders");
            return addCustomInteractable != null && cardProvidersField != null;
        }

        // A pool with an always included DCCS runs the original method. Otherwise the DCCS of the
        // conditional entries are gathered once each, in order, and every card provider is added to them.
        static bool Prefix(DccsPool pool, object[] __args)
        {
            // A missing pool or category list adds nothing and still skips the original.
            if(!pool || pool.poolCategories == null)
            {
                return false;
            }
            List<DirectorCardCategorySelection> selections = new List<DirectorCardCategorySelection>();
            foreach(DccsPool.Category category in pool.poolCategories)
            {
                if(category == null)
                {
                    continue;
                }
                if(category.alwaysIncluded != null)
                {
                    foreach(DccsPool.PoolEntry entry in category.alwaysIncluded)
                    {
                        if(entry != null && entry.dccs)
                        {
                            // Selections gathered from earlier categories are dropped here, and
                            // the original handles the entire pool.
                            return true;
                        }
                    }
                }
                AddSelections(selections, category.includedIfConditionsMet);
                AddSelections(selections, category.includedIfNoConditionsMet);
            }
            // If the field's value is not enumerable, nothing is added and the original stays
            // skipped.
            System.Collections.IEnumerable cardProviders = cardProvidersField.GetValue(null) as System.Collections.IEnumerable;
            if(cardProviders == null)
            {
                return false;
            }
            foreach(DirectorCardCategorySelection selection in selections)
            {
                foreach(object cardProvider in cardProviders)
                {
                    // __args[1] forwards the original method's second argument unchanged. For
                    // example, 2 selections and 3 providers give 6 calls, with all providers run
                    // for the first selection before the second.
                    addCustomInteractable.Invoke(null, [cardProvider, selection, __args[1]]);
                }
            }
            return false;
        }

        static void AddSelections(List<DirectorCardCategorySelection> selections, DccsPool.PoolEntry[] entries)
        {
            if(entries == null)
            {
                return;
            }
            foreach(DccsPool.PoolEntry entry in entries)
            {
                // Contains keeps a DCCS that appears in both lists, or in several categories, to a
                // single entry at its first position.
                if(entry != null && entry.dccs && !selections.Contains(entry.dccs))
                {
                    selections.Add(entry.dccs);
                }
            }
        }
    }
}
