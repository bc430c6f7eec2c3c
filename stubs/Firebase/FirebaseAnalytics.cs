// Stand-in for the Firebase Analytics SDK: each event is written to standard error.
using System;

namespace Firebase.Analytics
{
	public static class FirebaseAnalytics
	{
		public const string EventAppOpen = "app_open";
		public const string EventTutorialBegin = "tutorial_begin";
		public const string EventTutorialComplete = "tutorial_complete";

		/// <summary>
		/// Unlike the real SDK, nothing reaches Firebase.
		/// </summary>
		public static void LogEvent(string name) { Console.Error.WriteLine("Firebase: " + name); }
		public static void LogEvent(string name, string parameterName, double parameterValue) { Console.Error.WriteLine("Firebase: " + name + " " + parameterName + "=" + parameterValue); }
		public static void LogEvent(string name, string parameterName, long parameterValue) { LogEvent(name, parameterName, (double)parameterValue); }
	}
}
