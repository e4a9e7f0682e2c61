// Stand-in for the Unity engine: Debug. Log goes to standard output, errors to standard error.
using System;

namespace UnityEngine
{
	public sealed class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Console.Error.WriteLine(message == null ? "Null" : message.ToString()); }
	}
}
