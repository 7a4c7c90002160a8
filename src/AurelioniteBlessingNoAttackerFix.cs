using HarmonyLib;
using RoR2;
using System.Collections.Generic;
using System.Reflection.Emit;

namespace BaseGameFixes.Patches
{
	// The Aurelionite Blessing branch in HealthComponent.TakeDamageProcess pays money to the attacker master.
	// If that attacker master no longer exists, the branch dereferences null.
	// Only take the branch when the attacker master is still alive.
	[HarmonyPatch(typeof(HealthComponent), "TakeDamageProcess")]
	static class AurelioniteBlessingNoAttackerFix
	{
		static IEnumerable<CodeInstruction> Transpiler(IEnumerable<CodeInstruction> instructions)
		{
			var aurelioniteBlessingField = AccessTools.Field(typeof(DLC2Content.Buffs), nameof(DLC2Content.Buffs.AurelioniteBlessing));
			var hasBuff = AccessTools.Method(typeof(CharacterBody), nameof(CharacterBody.HasBuff), new[] { typeof(BuffDef) });
			var getMoney = AccessTools.PropertyGetter(typeof(CharacterMaster), nameof(CharacterMaster.money));

			var code = new List<CodeInstruction>(instructions);
			for (int i = 0; i < code.Count - 1; i++)
			{
				if (code[i].LoadsField(aurelioniteBlessingField) && code[i + 1].Calls(hasBuff))
				{
					// The first money getter at or after the buff check is taken as the payout.
					// The local loaded right before it is taken to be the attacker master.
					// FindIndex returns -1 when there is none, which fails the check below.
					int moneyIndex = code.FindIndex(i, c => c.Calls(getMoney));
					if (moneyIndex >= 1 && code[moneyIndex - 1].IsLdloc())
					{
						var attackerMaster = code[moneyIndex - 1];
						// These are inserted right after HasBuff. Its bool stays on the stack, the
						// master is pushed after it, and the helper folds both into one bool for
						// the branch that follows.
						code.InsertRange(i + 2, new[]
						{
							new CodeInstruction(attackerMaster.opcode, attackerMaster.operand),
							new CodeInstruction(OpCodes.Call, AccessTools.Method(typeof(AurelioniteBlessingNoAttackerFix), nameof(HasAttackerMaster))),
						});
						return code;
					}
					// Only the first buff check is examined. If its shape differs, nothing
					// changes.
					break;
				}
			}
			Log.Warning("Could not find Aurelionite Blessing check in HealthComponent.TakeDamageProcess");
			return code;
		}

		static bool HasAttackerMaster(bool hasBlessing, CharacterMaster attackerMaster)
		{
			// A null or destroyed master converts to false.
			return hasBlessing && attackerMaster;
		}
	}
}
