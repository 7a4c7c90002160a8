// Stand-in for the game's effects (RoR2.EffectManager, EffectManagerHelper, EffectPool, Tracer):
// muzzle flashes, and pooled effects that go back to their pool when done.
using System.Collections.Generic;
using UnityEngine;

namespace RoR2
{
	public static partial class EffectManager
	{
		public static bool UsePools = true;

		// The flash is spawned from its prefab and follows the object that fired.
		public static void SimpleMuzzleFlash(GameObject effectPrefab, GameObject obj, string muzzleName, bool transmit)
		{
			var effect = Object.Instantiate(effectPrefab);
			effect.transform.parent = obj.transform;
		}
	}

	// Sits on a pooled effect and names the pool it came from.
	public partial class EffectManagerHelper : MonoBehaviour
	{
		public EffectPool OwningPool;
	}

	public partial class EffectPool
	{
		public readonly Stack<EffectManagerHelper> pooled = new Stack<EffectManagerHelper>();

		// A returned effect is hidden until it is handed out again.
		public void ReturnObject(EffectManagerHelper helper)
		{
			helper.gameObject.SetActive(false);
			pooled.Push(helper);
		}
	}

	public partial class Tracer : MonoBehaviour
	{
		public EffectManagerHelper _effectManagerHelper;

		public void Awake()
		{
			_effectManagerHelper = GetComponent<EffectManagerHelper>();
		}

		// At its end a pooled tracer goes back to its pool; any other is destroyed.
		public void Arrive()
		{
			if (EffectManager.UsePools && _effectManagerHelper != null)
				_effectManagerHelper.OwningPool.ReturnObject(_effectManagerHelper);
			else
				Destroy(gameObject);
		}
	}
}
