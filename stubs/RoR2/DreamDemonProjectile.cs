// Stand-in for the game's dream demon projectile (RoR2.Projectile.DreamDemonProjectileController):
// each growth level gives its renderers that level's material.
using UnityEngine;

namespace RoR2.Projectile
{
	public partial class DreamDemonProjectileController : MonoBehaviour
	{
		public Renderer[] growthColorRenderers;
		public Material[] growthMaterials;

		public void SetGrowthLevel(int growthLevel)
		{
			foreach (var renderer in growthColorRenderers)
				renderer.material = growthMaterials[growthLevel];
		}
	}
}
