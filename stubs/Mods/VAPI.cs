// Stand-in for the VAPI (VarianceAPI) mod: its plugin and the visual modifier that puts a
// variant's look on a character model.
using System;
using BepInEx;
using RoR2;
using UnityEngine;

namespace VAPI
{
	[BepInPlugin("com.Nebby.VAPI", "VAPI", "1.0.0")]
	public partial class VAPIMain : BaseUnityPlugin
	{
	}

	public partial class CharacterVariantVisualModifier
	{
		public Material material;
		public bool replacesMeshes;

		// Puts the variant's material on the model's renderer. The handle it returns puts the old one
		// back.
		public IDisposable ApplyVisualModifiers(CharacterModel characterModel, out bool appliedMeshReplacements)
		{
			Renderer renderer = characterModel.GetComponent<Renderer>();
			Material own = renderer.material;
			renderer.material = material;
			appliedMeshReplacements = replacesMeshes;
			return new Restore { undo = () => renderer.material = own };
		}

		class Restore : IDisposable
		{
			public Action undo;

			public void Dispose() => undo();
		}
	}
}
