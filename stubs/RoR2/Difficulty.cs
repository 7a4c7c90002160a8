// Stand-in for the run's difficulty (RoR2.Run.difficultyCoefficient), which scales money.
namespace RoR2
{
	public partial class Run
	{
		public float difficultyCoefficient = 1f;
	}
}
