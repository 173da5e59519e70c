// Stand-in for the Unity engine: only what the logger calls; the console is standard output.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild { get; set; } = true;

		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	public static class Application
	{
		public static bool isEditor { get; set; }
	}

	public abstract class PropertyAttribute : Attribute { }

	public class SerializeField : Attribute { }

	public class CreateAssetMenuAttribute : Attribute
	{
		public string fileName;
		public string menuName;
	}
}
