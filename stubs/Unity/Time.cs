// Stand-in for Unity's clock (UnityEngine.Time): the time since the game started, in seconds.
namespace UnityEngine
{
	public static partial class Time
	{
		public static float time;
	}
}
