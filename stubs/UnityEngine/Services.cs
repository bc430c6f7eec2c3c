// Stand-in for the Unity engine's services: PlayerPrefs (a text file under persistentDataPath),
// Resources (reads the Resources/ folder; art comes back as blank placeholders), Application, Debug
// (standard error), Input (touches the start delivers), SceneManager (rebuilds through the start),
// Social (no user signed in), Analytics (events to standard error) and the Android Java bridge (the
// phone: a notification it is given is written to standard error, other calls answer as an empty
// device would).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
		Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Icelandic = 19, Indonesian, Italian,
		Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian,
		SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese,
		ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		/// <summary>The save folder; the start sets it from its command line.</summary>
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-save");
		/// <summary>
		/// A fixed value that changes only when code assigns it, whereas Unity reports the device's
		/// language and the property cannot be set.
		/// </summary>
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		/// <summary>
		/// A fixed value that changes only when code assigns it, whereas Unity reports the device's
		/// current connection and the property cannot be set.
		/// </summary>
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static bool isPlaying { get { return true; } }
		public static void Quit() { EngineLoop.Broadcast("OnApplicationQuit"); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogException(Exception e) { EngineLoop.LogException(e); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null && loadedFrom == FilePath) return values;
				values = new Dictionary<string, string>();
				loadedFrom = FilePath;
				if (File.Exists(FilePath))
					foreach (var line in File.ReadAllLines(FilePath))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
					}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out var v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return Values.TryGetValue(key, out var v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out var v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Values[key] = value.ToString("R", CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			var sb = new StringBuilder();
			foreach (var kv in Values) sb.Append(kv.Key).Append('\t').Append(kv.Value).Append('\n');
			File.WriteAllText(FilePath, sb.ToString());
		}
	}

	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
	}

	public static class Resources
	{
		/// <summary>The Resources folder; found upward from the working folder unless set.</summary>
		static string root;

		static string Root
		{
			get
			{
				if (root != null) return root;
				foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
					for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
						if (Directory.Exists(Path.Combine(d.FullName, "Resources", "Xml"))) return root = Path.Combine(d.FullName, "Resources");
				return root = "Resources";
			}
		}

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type type)
		{
			if (typeof(TextAsset).IsAssignableFrom(type) || type == typeof(Object))
			{
				foreach (var ext in new[] { ".xml", ".txt", ".bytes", ".json", ".csv" })
				{
					string file = Path.Combine(Root, path + ext);
					if (File.Exists(file)) return new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(file) };
				}
				if (type == typeof(TextAsset)) return null;
			}
			// Art, sound and animation are not shipped: a blank placeholder answers for them.
			if (type == typeof(GameObject) || type == typeof(Object)) return new GameObject(Path.GetFileName(path)) { isAsset = true, isBlank = true };
			var placeholder = (Object)Activator.CreateInstance(type);
			placeholder.name = Path.GetFileName(path);
			return placeholder;
		}

		/// <summary>
		/// Always returns an empty array, even when the folder holds files, whereas Unity returns
		/// every asset of the type found under the path.
		/// </summary>
		public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
		public static void UnloadUnusedAssets() { }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly List<Touch> touches = new List<Touch>();
		static readonly List<Touch> pending = new List<Touch>();
		static int touchFrame = -1, pressFrame = -1;

		public static Vector3 mousePosition;

		/// <summary>Delivers a touch at a screen position in the next frame only (the start's `tap`);
		/// a touch that frame does not read is gone.</summary>
		public static void Press(Vector2 position)
		{
			if (pressFrame != Time.frameCount) pending.Clear();
			pressFrame = Time.frameCount;
			pending.Add(new Touch { position = position, phase = TouchPhase.Began });
			mousePosition = position;
		}

		static List<Touch> Current
		{
			get
			{
				if (touchFrame != Time.frameCount)
				{
					touchFrame = Time.frameCount;
					touches.Clear();
					if (pressFrame == touchFrame - 1) touches.AddRange(pending);
					pending.Clear();
				}
				return touches;
			}
		}

		public static int touchCount { get { return Current.Count; } }
		public static Touch GetTouch(int index) { return Current[index]; }
	}

	public static class Social
	{
		public static SocialPlatforms.ILocalUser localUser { get; } = new SocialPlatforms.LocalUser();
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback?.Invoke(false); }
		public static void ReportScore(long score, string board, Action<bool> callback) { callback?.Invoke(false); }
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string t) { } }

	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject() { }
		public AndroidJavaObject(string className, params object[] args) { }

		public void Call(string method, params object[] args) { }
		public T Call<T>(string method, params object[] args) { return Empty<T>(); }
		public void CallStatic(string method, params object[] args) { AndroidJNI.Static(method, args); }
		public T CallStatic<T>(string method, params object[] args) { return AndroidJNI.Static<T>(method, args); }
		public T Get<T>(string field) { return Empty<T>(); }
		public T GetStatic<T>(string field) { return Empty<T>(); }
		public void Dispose() { }

		internal static T Empty<T>()
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject();
			if (typeof(T) == typeof(string)) return (T)(object)"";
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
	}

	public static class AndroidJNI
	{
		public static int AttachCurrentThread() { return 0; }

		internal static void Static(string method, object[] args) { Static<int>(method, args); }

		// The notification plug-in's SendNotification(delay in ms, ticker, title, message, …) is written out.
		internal static T Static<T>(string method, object[] args)
		{
			if (method == "SendNotification")
				Console.Error.WriteLine("Notification: in " + System.Convert.ToInt64(args[0]) / 1000 + " s: " + args[2] + " / " + args[3]);
			else if (method.StartsWith("Cancel"))
				Console.Error.WriteLine("Notification: " + method);
			return AndroidJavaObject.Empty<T>();
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
	}

	class LocalUser : ILocalUser
	{
		public bool authenticated { get { return false; } }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get { return EngineLoop.SceneName; } }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene(); }
		/// <summary>Loaded at the start of the next frame, through the builder the start registers.</summary>
		public static void LoadScene(string sceneName) { EngineLoop.LoadScene(sceneName); }
	}
}

namespace UnityEngine.Events
{
	/// <summary>The calls the scene file wires to the event are not here, so it calls nothing.</summary>
	public class UnityEvent
	{
		public void Invoke() { }
	}
}

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent(string name, IDictionary<string, object> data)
		{
			var sb = new StringBuilder("Analytics: " + name);
			foreach (var kv in data) sb.Append(' ').Append(kv.Key).Append('=').Append(kv.Value);
			Console.Error.WriteLine(sb);
		}

		public static void Transaction(string productId, decimal amount, string currency, string receiptPurchaseData = null, string signature = null)
		{
			Console.Error.WriteLine("Analytics: transaction " + productId + " " + amount + " " + currency);
		}
	}
}

// TCDataMgr.cs imports these two namespaces and uses nothing from them; each holds the one type
// that lets the namespace exist.
namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour { }
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour { }
}
