/*
 * Filters log messages by severity flags and per-category switches held in an optional shared
 * config, then passes them to an output provider. Until LoadConfig runs, or after ResetConfig,
 * every message goes unfiltered to UnityOutput. LoadConfig builds the provider by reflection from
 * the config's type, so that type needs a public parameterless constructor.
 */
using System;
using System.Collections.Generic;
using FilteredLogger.Config;
using FilteredLogger.Output;

namespace FilteredLogger
{
	[Flags]
	public enum Severity
	{
		Info = 1,
		Warning = 2,
		Error = 4,
		All = Info | Warning | Error
	}

	public static class Log
	{
		private static ILoggerConfig config;
		private static IOutputProvider output = new UnityOutput();

		public static void LoadConfig(ILoggerConfig config)
		{
			Log.config = config;
			output = (IOutputProvider)Activator.CreateInstance(config.CurrentBuildFilterSettings.OutputProviderType);
		}

		public static void ResetConfig()
		{
			config = null;
			output = new UnityOutput();
		}

		public static void Write(Severity severity, string category, string message)
		{
			if (config != null)
			{
				var settings = config.CurrentBuildFilterSettings;
				// Severity is a flag set: with TypeFilter Warning|Error (6), an Info message (1)
				// ANDs to 0 and is dropped.
				if ((settings.TypeFilter & severity) == 0) return;
				var categoryConfig = config.Categories.Find(c => c.name == category);
				if (categoryConfig == null)
				{
					if (!settings.AutogenerateCategories) return;
					// The added category defaults to enabled, so this message and later ones with
					// the same name pass.
					config.Categories.Add(new CategoryConfig { name = category });
				}
				else if (!categoryConfig.enabled) return;
			}
			output.Write(severity, category, message);
		}
	}
}

namespace FilteredLogger.Config
{
	public interface IBuildFilterSettings
	{
		Type OutputProviderType { get; }
		Severity TypeFilter { get; }
		bool AutogenerateCategories { get; }
	}

	public interface ILoggerConfig
	{
		IBuildFilterSettings CurrentBuildFilterSettings { get; }
		List<CategoryConfig> Categories { get; }
	}

	[Serializable]
	public class CategoryConfig
	{
		public string name;
		public bool enabled = true;
	}
}

namespace FilteredLogger.Output
{
	public interface IOutputProvider
	{
		void Write(Severity severity, string category, string message);
	}

	public class UnityOutput : IOutputProvider
	{
		public void Write(Severity severity, string category, string message)
		{
			var line = "[" + category + "] " + message;
			// The comparison is exact, so a combined value such as All takes the plain Log branch.
			if (severity == Severity.Error) UnityEngine.Debug.LogError(line);
			else if (severity == Severity.Warning) UnityEngine.Debug.LogWarning(line);
			else UnityEngine.Debug.Log(line);
		}
	}
}
