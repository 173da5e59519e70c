/*
 * Defines the logger's serializable configuration and the core module that applies it.
 * BuildFilterSettings holds an output type, a severity filter and a category autogeneration flag.
 * LoggerConfig keeps three of these and picks one by whether it runs in the editor or a debug
 * build; it also merges predefined, custom and grouped categories into one cached list.
 * LoggerConfigurator fetches the "logger" container at start, deserializes it into a LoggerConfig
 * and hands it to Log.LoadConfig. It repeats this whenever the container reports a change, until
 * deinitialization unsubscribes and resets the log config.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Coredian;
using Coredian.Data.Config;
using Coredian.Data.Serialization;
using FilteredLogger.Output;
using FilteredLogger.Config;
using Coredian.Utility;

namespace FilteredLogger.Config
{
	[Serializable]
	public class BuildFilterSettings : IBuildFilterSettings
	{
		public string outputType;
		public Severity typeFilter;
		public bool autogenerateCategories;

		public BuildFilterSettings()
		{
			// The output provider is stored as a full type name string so it can be serialized;
			// OutputProviderType resolves it back through ReflectionUtility.GetType. The default
			// is UnityOutput.
			outputType = typeof(UnityOutput).FullName;
			typeFilter = Severity.All;
			autogenerateCategories = true;
		}

		public Type OutputProviderType => ReflectionUtility.GetType(outputType);
		public Severity TypeFilter => typeFilter;
		public bool AutogenerateCategories => autogenerateCategories;
	}

	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	public class BuildFilterSettingsDrawerAttribute : UnityEngine.PropertyAttribute
	{
		public BuildFilterSettingsDrawerAttribute() { }
		public string DisplayedName { get; set; }
		public bool DisabledAutogenerateCategories { get; set; }
	}

	[Serializable]
	public class CategoryGroup
	{
		/// <summary>
		/// These lock flags carry SerializeField, so Unity keeps them, but they are also marked
		/// DontSerializeToJson.
		/// </summary>
		[DontSerializeToJson]
		[SerializeField]
		private bool disableNameChanges;

		[DontSerializeToJson]
		[SerializeField]
		private bool disableCategoriesChanges;

		public string name;
		public List<CategoryConfig> categories = new List<CategoryConfig>();

		public CategoryGroup()
		{
			disableNameChanges = false;
			disableCategoriesChanges = false;
			name = "New Group";
		}

		/// <summary>
		/// Any named constructor locks the group name, while the parameterless one leaves both the
		/// name and the categories editable.
		/// </summary>
		public CategoryGroup(string name)
		{
			disableNameChanges = true;
			disableCategoriesChanges = false;
			this.name = name;
		}

		public CategoryGroup(string name, bool disableCategoriesChanges)
		{
			disableNameChanges = true;
			this.disableCategoriesChanges = disableCategoriesChanges;
			this.name = name;
		}


		public bool DisableNameChanges { get => disableNameChanges; }
		public bool DisableCategoriesChanges { get => disableCategoriesChanges; }
	}
}

namespace FilteredLogger.CoreModule
{
	[CreateAssetMenu(fileName = DefaultNodeFileName, menuName = "Logger/Create Config")]
	public class LoggerConfig : ConfigNode, ILoggerConfig
	{
		public const string ConfigKey = "logger";
		public const string DefaultNodeFileName = "Logger Config";

		public BuildFilterSettings releaseBuildFilterSettings = new BuildFilterSettings();
		public BuildFilterSettings devBuildFilterSettings = new BuildFilterSettings();
		public BuildFilterSettings editorFilterSettings = new BuildFilterSettings();

		/// <summary>
		/// The predefined group has both its name and its category list locked.
		/// </summary>
		public CategoryGroup predefinedCategories = new CategoryGroup("Predefined Categories", true);
		public List<CategoryConfig> customCategories = new List<CategoryConfig>();
		public List<CategoryGroup> groupedCategories = new List<CategoryGroup>();

		/// <summary>
		/// This is a private field without SerializeField, so Unity does not serialize the cache;
		/// it stays null until Categories is first read.
		/// </summary>
		private List<CategoryConfig> allCategories;


		public override string Key => ConfigKey;
		public override bool SupportsGoogleSheets => false;
		/// <summary>
		/// The editor uses editorFilterSettings, development builds use devBuildFilterSettings.
		/// </summary>
		public IBuildFilterSettings CurrentBuildFilterSettings => Application.isEditor ? editorFilterSettings : Debug.isDebugBuild ? devBuildFilterSettings : releaseBuildFilterSettings;

		/// <summary>
		/// The merged list is built once, in order: predefined, then custom, then each group in
		/// list order. Duplicates are kept. For example, 2 predefined, 1 custom and groups of 3 and
		/// 0 give 6 entries. Later edits to the source lists are not reflected in this cached
		/// result.
		/// </summary>
		public List<CategoryConfig> Categories
		{
			get
			{
				if (allCategories == null)
				{
					allCategories = new List<CategoryConfig>(predefinedCategories.categories);
					allCategories.AddRange(customCategories);
					for (int i = 0; i < groupedCategories.Count; i++)
					{
						allCategories.AddRange(groupedCategories[i].categories);
					}
				}
				return allCategories;
			}
		}
	}

	[RequiredModules]
	public class LoggerConfigurator : AsyncCoreModule, Coredian.Logging.ILoggerConfiguratorModule
	{
		Coredian.Data.Container container;

		protected override void Initialize(Action<bool> callback)
		{
			container = Core.Config.GetContainer(LoggerConfig.ConfigKey);
			// Without a stored logger container the start is reported as failed and no reload
			// handler is attached.
			if (container == null)
			{
				callback?.Invoke(false);
				return;
			}
			// The handler is attached before the first load, so any later change triggers a full
			// reload.
			container.ObjectChanged += OnConfigContainerChanged;
			InitializeConfig();
			callback?.Invoke(true);
		}

		protected override void Deinitialize(Action callback)
		{
			// Mirrors Initialize: with no container the config is not reset.
			if (container == null)
			{
				callback?.Invoke();
				return;
			}
			// The handler is detached before the reset so that a late change cannot load the
			// config again.
			container.ObjectChanged -= OnConfigContainerChanged;
			Log.ResetConfig();
			callback?.Invoke();
		}

		private void OnConfigContainerChanged()
		{
			InitializeConfig();
		}

		private void InitializeConfig()
		{
			// Each call deserializes a fresh LoggerConfig, so its category cache starts out empty.
			var loggerConfig = container.Deserialize<LoggerConfig>();
			Log.LoadConfig(loggerConfig);
		}
	}
}
