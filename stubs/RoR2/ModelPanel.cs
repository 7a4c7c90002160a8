// Stand-in for the UI's model panel (RoR2.UI.ModelPanel) and the event system's input source
// (RoR2.UI.MPEventSystem.currentInputSource): the panel turns its model by the input the player
// uses.
using UnityEngine;

namespace RoR2.UI
{
	public partial class MPEventSystem
	{
		public enum InputSource { Keyboard, Gamepad }

		public InputSource currentInputSource { get; set; }
	}

	public partial class ModelPanel : MonoBehaviour
	{
		public MPEventSystemLocator eventSystemLocator;
		public MPEventSystem.InputSource inputSource;

		public void Update()
		{
			inputSource = eventSystemLocator.eventSystem.currentInputSource;
		}
	}
}
