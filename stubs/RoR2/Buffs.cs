// Stand-in for the game's timed buffs (RoR2.CharacterBody.AddTimedBuffInternal): Awake gathers
// the body's duration controllers (AlterBuffDuration), which every timed buff then passes through.
using System.Collections.Generic;

namespace RoR2
{
	public partial class CharacterBody
	{
		public AlterBuffDuration[] buffDurationControllers;
		public readonly Dictionary<BuffIndex, float> timedBuffs = new Dictionary<BuffIndex, float>();

		public void Awake()
		{
			buffDurationControllers = GetComponents<AlterBuffDuration>();
		}

		public void AddTimedBuffInternal(BuffIndex buffType, float duration)
		{
			// Null until Awake has run.
			foreach (var controller in buffDurationControllers)
				duration *= controller.durationMultiplier;
			buffs.Add(buffType);
			timedBuffs[buffType] = duration;
		}
	}
}
