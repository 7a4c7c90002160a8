// Stand-in for Unity's rendering (UnityEngine.Renderer, Material, CustomRenderTexture): the engine
// members throw once the object is destroyed.
namespace UnityEngine
{
	public partial class Material : Object
	{
	}

	public partial class Renderer : Component
	{
		Material currentMaterial;

		public Material material { get { ThrowIfDestroyed(); return currentMaterial; } set { ThrowIfDestroyed(); currentMaterial = value; } }
	}

	public enum CustomRenderTextureUpdateMode { OnLoad, Realtime, OnDemand }

	public partial class CustomRenderTexture : Object
	{
		CustomRenderTextureUpdateMode mode;

		public CustomRenderTextureUpdateMode updateMode { get { ThrowIfDestroyed(); return mode; } set { ThrowIfDestroyed(); mode = value; } }
	}
}
