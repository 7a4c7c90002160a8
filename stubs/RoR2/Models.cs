// Stand-in for the game's character models (RoR2.ModelLocator, RoR2.CharacterModel): a body
// reaches its model through its model locator, which a body may lack.
using UnityEngine;

namespace RoR2
{
	public partial class ModelLocator : MonoBehaviour
	{
		public Transform modelTransform;
	}

	public partial class CharacterModel : MonoBehaviour
	{
	}

	public partial class CharacterBody
	{
		public ModelLocator modelLocator;
	}
}
