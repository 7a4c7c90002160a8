// Stand-in for the game's damage step (RoR2.HealthComponent.TakeDamageProcess) with the buff it
// checks (RoR2.BuffDef, RoR2.DLC2Content.Buffs.AurelioniteBlessing): a hit on a body blessed by
// Aurelionite pays gold to the attacker's master.
using UnityEngine;

namespace RoR2
{
	public partial class BuffDef : ScriptableObject
	{
		public BuffIndex buffIndex = BuffIndex.None;
	}

	public static partial class DLC2Content
	{
		// The game loads its content at start; the stand-in makes the one def that is checked.
		public static partial class Buffs
		{
			public static BuffDef AurelioniteBlessing = new BuffDef { buffIndex = (BuffIndex)0 };
		}
	}

	public partial class CharacterBody
	{
		public bool HasBuff(BuffDef buffDef) => buffDef && HasBuff(buffDef.buffIndex);
	}

	public partial class HealthComponent
	{
		public void TakeDamageProcess(DamageInfo damageInfo)
		{
			CharacterMaster attackerMaster = null;
			if (damageInfo.attacker)
			{
				CharacterBody attackerBody = damageInfo.attacker.GetComponent<CharacterBody>();
				if (attackerBody) attackerMaster = attackerBody.master;
			}
			if (body.HasBuff(DLC2Content.Buffs.AurelioniteBlessing))
				attackerMaster.money = attackerMaster.money + (uint)damageInfo.damage;
			health -= damageInfo.damage;
		}
	}
}
