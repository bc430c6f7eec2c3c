using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

/// <summary>
/// Runs a test's scenario in a fresh load of the game's assemblies, as a new process of the game
/// would start: static state (singletons, play data, settings) begins anew, so two runs with one
/// save folder stand for a quit and a restart.
/// </summary>
public static class GameProcess
{
	static readonly string[] Isolated = { "Game", "Stubs", "Player", "Tests", "SQLite-net" };

	/// <summary>Calls the static method of the test class with these arguments in a new load and
	/// gives what it returns.</summary>
	public static object Run(Type testClass, string method, params object[] args)
	{
		var context = new Context();
		var type = context.LoadFromAssemblyPath(testClass.Assembly.Location).GetType(testClass.FullName);
		try { return type.GetMethod(method, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, args); }
		catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); return null; }
		finally { context.Unload(); }
	}

	/// <summary>A new, empty save folder.</summary>
	public static string NewSave()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	class Context : AssemblyLoadContext
	{
		public Context() : base(true) { }

		protected override Assembly Load(AssemblyName name)
		{
			if (Array.IndexOf(Isolated, name.Name) < 0) return null;
			return LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
		}
	}
}
