// Stand-in for the game's enemy detection (RoR2.EnemyDetection): another object is an enemy when
// the body behind its hurt box is on another team.
using UnityEngine;

namespace RoR2
{
	public partial class EnemyDetection : MonoBehaviour
	{
		public TeamIndex teamIndex;

		public bool IsEnemyTeam(GameObject otherGameObject)
		{
			var hurtBox = otherGameObject ? otherGameObject.GetComponent<HurtBox>() : null;
			if (!hurtBox)
				return false;
			// The health component is taken to belong to a body with a team.
			var body = hurtBox.healthComponent.GetComponent<CharacterBody>();
			return body.teamComponent.teamIndex != teamIndex;
		}
	}
}
