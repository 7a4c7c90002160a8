// Stand-in for the sound engine's emitter (AkGameObj) and the game's pool of emitters for sounds
// played at a point (RoR2.Audio.PointSoundManager).
using System.Collections.Generic;
using UnityEngine;

public partial class AkGameObj : MonoBehaviour
{
}

namespace RoR2.Audio
{
	public static partial class PointSoundManager
	{
		public static Stack<AkGameObj> emitterPool = new Stack<AkGameObj>();

		// A pooled emitter is reused, else a new one is made; either is switched on.
		public static AkGameObj RequestEmitter()
		{
			var emitter = emitterPool.Count > 0 ? emitterPool.Pop() : new GameObject("PointSoundEmitter").AddComponent<AkGameObj>();
			emitter.gameObject.SetActive(true);
			return emitter;
		}
	}
}
