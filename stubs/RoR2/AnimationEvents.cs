// Stand-in for the game's animation event receiver (RoR2.AnimationEvents): CreateEffect spawns
// the event's effect prefab on the animated model.
using UnityEngine;

namespace RoR2
{
	public partial class AnimationEvents : MonoBehaviour
	{
		public void CreateEffect(AnimationEvent animationEvent)
		{
			// The reference is taken as a live prefab without a check.
			var effectPrefab = (GameObject)animationEvent.objectReferenceParameter;
			var effect = Object.Instantiate(effectPrefab, transform.position, transform.rotation);
			effect.transform.parent = transform;
		}
	}
}
