// Stand-in for Unity's animation (UnityEngine.Animator, AnimationEvent): an animator's named
// parameters, and the event that an animation clip raises with its object reference.
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Animator : Behaviour
	{
		readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

		public void SetFloat(string name, float value)
		{
			ThrowIfDestroyed();
			parameters[name] = value;
		}

		public float GetFloat(string name)
		{
			ThrowIfDestroyed();
			return parameters.TryGetValue(name, out float value) ? value : 0f;
		}
	}

	public partial class AnimationEvent
	{
		public Object objectReferenceParameter;
	}
}
