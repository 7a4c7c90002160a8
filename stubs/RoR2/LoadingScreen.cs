// Stand-in for the game's random pick among a loading screen's objects
// (RoR2.PickRandomObjectOnAwake) and its hook delegate (On.RoR2.PickRandomObjectOnAwake).
using System;
using UnityEngine;

namespace RoR2
{
	public partial class PickRandomObjectOnAwake : MonoBehaviour
	{
		public GameObject[] ObjectsToSelect = Array.Empty<GameObject>();
	}
}

namespace On.RoR2
{
	public static partial class PickRandomObjectOnAwake
	{
		public delegate void orig_OnEnable(global::RoR2.PickRandomObjectOnAwake self);
	}
}
