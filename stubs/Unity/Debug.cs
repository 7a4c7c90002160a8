// Stand-in for Unity's log: Debug's calls pass through Application.CallLogCallback, which prints
// the message and hands it to logMessageReceived.
using System;

namespace UnityEngine
{
	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static partial class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		public static void CallLogCallback(string logString, string stackTrace, LogType type, bool invokedOnMainThread)
		{
			Console.WriteLine($"[{type}: Unity] {logString}");
			logMessageReceived?.Invoke(logString, stackTrace, type);
		}
	}

	public static partial class Debug
	{
		/// <summary>
		/// Here a null message logs an empty text, where Unity logs Null.
		/// </summary>
		public static void Log(object message) => Application.CallLogCallback(message?.ToString(), "", LogType.Log, true);
		public static void LogWarning(object message) => Application.CallLogCallback(message?.ToString(), "", LogType.Warning, true);
		public static void LogError(object message) => Application.CallLogCallback(message?.ToString(), "", LogType.Error, true);
		public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
		public static void LogException(Exception exception) => Application.CallLogCallback(exception.ToString(), exception.StackTrace, LogType.Exception, true);
	}
}
