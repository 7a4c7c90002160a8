// Stand-in for Unity's lights (UnityEngine.Light) and the switch that shows or hides a renderer:
// the engine members throw once the object is destroyed.
namespace UnityEngine
{
	public partial class Light : Behaviour
	{
	}

	public partial class Renderer
	{
		bool isEnabled = true;

		public bool enabled { get { ThrowIfDestroyed(); return isEnabled; } set { ThrowIfDestroyed(); isEnabled = value; } }
	}
}
