// Stand-in for Unity's colours (UnityEngine.Color), a light's colour and a particle renderer's
// trail material: the engine members throw once the object is destroyed.
namespace UnityEngine
{
	public partial struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white => new Color(1f, 1f, 1f);
	}

	public partial class Light
	{
		Color lightColor = Color.white;

		public Color color { get { ThrowIfDestroyed(); return lightColor; } set { ThrowIfDestroyed(); lightColor = value; } }
	}

	public partial class ParticleSystemRenderer : Renderer
	{
		Material currentTrailMaterial;

		public Material trailMaterial { get { ThrowIfDestroyed(); return currentTrailMaterial; } set { ThrowIfDestroyed(); currentTrailMaterial = value; } }
	}
}
