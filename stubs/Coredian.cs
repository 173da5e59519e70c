// Stand-in for the core framework (Coredian): only what the logger calls, and what a host needs to drive it.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Coredian
{
	public static class Core
	{
		public static Data.Config.ConfigStorage Config { get; } = new Data.Config.ConfigStorage();
	}

	public abstract class AsyncCoreModule
	{
		protected abstract void Initialize(Action<bool> callback);
		protected abstract void Deinitialize(Action callback);

		public void InitializeModule(Action<bool> callback) => Initialize(callback);
		public void DeinitializeModule(Action callback) => Deinitialize(callback);
	}

	public class RequiredModulesAttribute : Attribute { }
}

namespace Coredian.Logging
{
	public interface ILoggerConfiguratorModule { }
}

namespace Coredian.Data
{
	public class Container
	{
		private string json;

		public Container(string json)
		{
			this.json = json;
		}

		public event Action ObjectChanged;

		public T Deserialize<T>() => JsonConvert.DeserializeObject<T>(json);

		public void Load(string json)
		{
			this.json = json;
			ObjectChanged?.Invoke();
		}
	}
}

namespace Coredian.Data.Config
{
	public class ConfigStorage : Dictionary<string, Container>
	{
		public Container GetContainer(string key) => TryGetValue(key, out var container) ? container : null;
	}

	public abstract class ConfigNode
	{
		public abstract string Key { get; }
		public abstract bool SupportsGoogleSheets { get; }
	}
}

namespace Coredian.Data.Serialization
{
	public class DontSerializeToJsonAttribute : Attribute { }
}

namespace Coredian.Utility
{
	public static class ReflectionUtility
	{
		public static Type GetType(string fullName)
		{
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				var type = assembly.GetType(fullName);
				if (type != null) return type;
			}
			return null;
		}
	}
}
