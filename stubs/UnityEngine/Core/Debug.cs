// Stand-in for the Unity engine's Debug (not the engine's code): log lines go to the console;
// debug drawing draws nothing.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message ?? "Null");

		public static void LogError(object message) => Console.WriteLine("Error: " + (message ?? "Null"));

		public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);

		public static void DrawLine(Vector3 start, Vector3 end) { }
	}
}
