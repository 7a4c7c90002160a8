// Stand-in for the game's area search (RoR2.SphereSearch) and its teams (RoR2.TeamComponent's
// member lists): hurt boxes and team members register while they live.
using System.Collections.Generic;
using UnityEngine;

namespace RoR2
{
	// Finds the hurt boxes within a radius of a point.
	public partial class SphereSearch
	{
		public Vector3 origin;
		public float radius;
		public List<HurtBox> candidates = new List<HurtBox>();

		public SphereSearch RefreshCandidates()
		{
			candidates = HurtBox.instancesList.FindAll(hurtBox => Vector3.Distance(hurtBox.transform.position, origin) <= radius);
			return this;
		}

		public void GetHurtBoxes(List<HurtBox> dest) => dest.AddRange(candidates);
	}

	public partial class HurtBox
	{
		public static readonly List<HurtBox> instancesList = new List<HurtBox>();

		public void Awake() => instancesList.Add(this);
		public void OnDestroy() => instancesList.Remove(this);
	}

	public partial class TeamComponent
	{
		static readonly List<TeamComponent> instancesList = new List<TeamComponent>();

		public void Awake() => instancesList.Add(this);
		public void OnDestroy() => instancesList.Remove(this);

		public static List<TeamComponent> GetTeamMembers(TeamIndex teamIndex) => instancesList.FindAll(member => member.teamIndex == teamIndex);
	}
}
