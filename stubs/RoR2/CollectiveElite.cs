// Stand-in for the game's collective elite link (RoR2.AffixCollectiveAttachmentBehaviour): the
// members of one collective, and the callbacks run when a member leaves it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RoR2
{
	public partial class AffixCollectiveAttachmentBehaviour : MonoBehaviour
	{
		public List<CharacterBody> _collectiveMembersIncludingSelf = new List<CharacterBody>();

		public event Action<GameObject> onTargetRemoved;

		public void RemoveTarget(CharacterBody body)
		{
			_collectiveMembersIncludingSelf.Remove(body);
			// The remove callbacks are handed the member's object.
			var member = body.gameObject;
			onTargetRemoved?.Invoke(member);
		}
	}
}
