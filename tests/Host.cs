using System;
using System.Collections.Generic;
using BepInEx.Logging;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Patches and the fixes' bookkeeping are process-wide, so test classes run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	// Starts the plugin once through the example's loader and keeps every line that the loader's
	// logs and Unity's log print, as "Level: message".
	public class Host : ILogListener
	{
		public static readonly List<string> Lines = new List<string>();
		static BaseGameFixes.Main plugin;

		public static BaseGameFixes.Main Plugin
		{
			get
			{
				lock (Lines)
				{
					if (plugin == null)
					{
						Logger.Listeners.Add(new Host());
						Application.logMessageReceived += (message, _, type) => Lines.Add($"{type}: {message}");
						plugin = Example.Loader.Load();
					}
					return plugin;
				}
			}
		}

		public void LogEvent(object sender, LogEventArgs eventArgs) => Lines.Add($"{eventArgs.Level}: {eventArgs.Data}");

		// A component on a new object of its own, which is woken as the engine wakes it.
		public static T Make<T>(string name = null) where T : Component => new GameObject(name ?? typeof(T).Name).AddComponent<T>();

		// The object, destroyed.
		public static T Gone<T>(T obj) where T : Object
		{
			Object.Destroy(obj);
			return obj;
		}

		// The lines logged while the action runs, with the plugin started.
		public static List<string> Capture(Action action)
		{
			_ = Plugin;
			int start = Lines.Count;
			action();
			return Lines.GetRange(start, Lines.Count - start);
		}
	}
}
