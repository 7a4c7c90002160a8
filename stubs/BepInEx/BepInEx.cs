// Stand-in for the BepInEx mod loader: the plugin base class with its logger, the plugin and
// dependency attributes, and the loader's table of installed plugins.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx
{
	[AttributeUsage(AttributeTargets.Class)]
	public class BepInPlugin : Attribute
	{
		public string GUID { get; }
		public string Name { get; }

		public BepInPlugin(string GUID, string Name, string Version)
		{
			this.GUID = GUID;
			this.Name = Name;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class BepInDependency : Attribute
	{
		[Flags]
		public enum DependencyFlags
		{
			HardDependency = 1,
			SoftDependency = 2,
		}

		// Only load order hangs on it, which the example's loader doesn't need.
		public BepInDependency(string DependencyGUID, DependencyFlags Flags = DependencyFlags.HardDependency)
		{
		}
	}

	public class BaseUnityPlugin : MonoBehaviour
	{
		public ManualLogSource Logger { get; }

		public BaseUnityPlugin()
		{
			Logger = new ManualLogSource(GetType().GetCustomAttribute<BepInPlugin>()?.Name ?? GetType().Name);
		}
	}

	public class PluginInfo
	{
		public BepInPlugin Metadata { get; set; }
		public BaseUnityPlugin Instance { get; set; }
	}
}

namespace BepInEx.Bootstrap
{
	public static class Chainloader
	{
		public static Dictionary<string, PluginInfo> PluginInfos { get; } = new Dictionary<string, PluginInfo>();
	}
}

namespace BepInEx.Logging
{
	public enum LogLevel { Fatal = 1, Error = 2, Warning = 4, Message = 8, Info = 16, Debug = 32 }

	public class LogEventArgs : EventArgs
	{
		public LogLevel Level { get; }
		public object Data { get; }

		public LogEventArgs(object data, LogLevel level)
		{
			Data = data;
			Level = level;
		}
	}

	public interface ILogListener
	{
		void LogEvent(object sender, LogEventArgs eventArgs);
	}

	// The loader's listeners, which every log source's messages reach.
	public static class Logger
	{
		public static List<ILogListener> Listeners { get; } = new List<ILogListener>();
	}

	// Prints each message with its level and source, as the loader's console does.
	public class ManualLogSource
	{
		public string SourceName { get; }

		public ManualLogSource(string sourceName)
		{
			SourceName = sourceName;
		}

		public void Log(LogLevel level, object data)
		{
			Console.WriteLine($"[{level,-7}:{SourceName}] {data}");
			foreach (var listener in Logger.Listeners.ToArray())
				listener.LogEvent(this, new LogEventArgs(data, level));
		}

		public void LogWarning(object data) => Log(LogLevel.Warning, data);
		public void LogError(object data) => Log(LogLevel.Error, data);
	}
}
