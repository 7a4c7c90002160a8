// Stand-in for the game's orb visuals (RoR2.Orbs.OrbEffect): at its end a pooled orb goes back to
// its pool, and one whose pool is missing logs an error and is destroyed.
using UnityEngine;

namespace RoR2.Orbs
{
	public partial class OrbEffect : MonoBehaviour
	{
		public EffectManagerHelper _effectManagerHelper;
		public float age;
		public float duration = 1f;

		// The orb is done once its arrival effects have finished.
		public void OnAllEffectsOnArrivalCompleted()
		{
			if (EffectManager.UsePools && _effectManagerHelper != null)
			{
				if (_effectManagerHelper.OwningPool != null)
				{
					_effectManagerHelper.OwningPool.ReturnObject(_effectManagerHelper);
					return;
				}
				Debug.LogErrorFormat("OrbEffect {0} has no owning pool", name);
			}
			Destroy(gameObject);
		}

		// Moves the orb on; an orb without arrival effects is done at the end of its flight.
		public void UpdateOrb(float deltaTime)
		{
			age += deltaTime;
			if (age < duration) return;
			if (EffectManager.UsePools && _effectManagerHelper != null)
			{
				if (_effectManagerHelper.OwningPool != null)
				{
					_effectManagerHelper.OwningPool.ReturnObject(_effectManagerHelper);
					return;
				}
				Debug.LogErrorFormat("OrbEffect {0} has no owning pool", name);
			}
			Destroy(gameObject);
		}
	}
}
