using BepInEx.Logging;

namespace BaseGameFixes
{
	// Hands the fixes' messages to the plugin's log source.
	internal static class Log
	{
		static ManualLogSource logSource;

		internal static void Init(ManualLogSource logSource)
		{
			Log.logSource = logSource;
		}

		internal static void Warning(object data) => logSource.LogWarning(data);

		internal static void Error(object data) => logSource.LogError(data);
	}
}
