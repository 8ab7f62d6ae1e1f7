// Plain stand-in for the Unity engine: Application (levels, quit, paths), Resources, PlayerPrefs (in memory), Debug, QualitySettings, attributes.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Application
	{
		// The load happens at the end of the frame, as in Unity.
		public static void LoadLevel(string name) => Engine.RequestLevel(Engine.SceneIndex(name), name);
		public static void LoadLevel(int index) => Engine.RequestLevel(index, "" + index);
		public static AsyncOperation LoadLevelAsync(string levelName) => Engine.RequestLevel(Engine.SceneIndex(levelName), levelName);
		public static int loadedLevel => Engine.loadedLevel;
		public static string loadedLevelName => Engine.loadedLevel >= 0 ? Engine.scenes[Engine.loadedLevel].Key : "";

		public static void Quit() => Engine.quitCalled = true;
		public static string persistentDataPath => Host.PersistentDataPath;
		public static int targetFrameRate = -1;
		/// <summary>
		/// Always English here, where Unity reports the device's language.
		/// </summary>
		public static SystemLanguage systemLanguage => SystemLanguage.English;
	}

	public static class Resources
	{
		// Registered prefabs and assets, then data files Resources/<path>.* next to the program (as TextAsset).
		public static Object Load(string path) => Engine.Load(path, null);
		public static Object Load(string path, System.Type systemTypeInstance) => Engine.Load(path, systemTypeInstance);
		/// <summary>
		/// Unloads nothing and returns an operation already done; Unity's runs asynchronously and
		/// frees unreferenced assets.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

		public static void SetInt(string key, int value) => s_Values[key] = value;
		public static int GetInt(string key, int defaultValue) => s_Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static void DeleteAll() => s_Values.Clear();
	}

	// Each call writes one line to Host.Output.
	public static class Debug
	{
		public static void Log(object message) => Write("", message);
		public static void LogWarning(object message) => Write("Warning: ", message);
		public static void LogError(object message) => Write("Error: ", message);
		public static void LogException(System.Exception exception)
		{
			// Only the innermost frame is shown, where Unity logs the whole stack trace.
			System.Diagnostics.StackFrame f = new System.Diagnostics.StackTrace(exception, true).GetFrame(0);
			System.Reflection.MethodBase m = f?.GetMethod();
			string where = m == null ? "" : " (at " + m.DeclaringType?.Name + "." + m.Name +
				(f.GetFileName() == null ? "" : " in " + System.IO.Path.GetFileName(f.GetFileName()) + ":" + f.GetFileLineNumber()) + ")";
			Write("Exception: ", exception.GetType().Name + ": " + exception.Message + where);
		}

		static void Write(string prefix, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			// Line breaks become spaces so each message stays on one line, where Unity keeps
			// multi-line messages.
			Host.Output?.WriteLine(prefix + text.Replace("\r", "").Replace('\n', ' '));
		}
	}

	public static class QualitySettings
	{
		public static int antiAliasing;
	}

	[System.AttributeUsage(System.AttributeTargets.Field)]
	public sealed class SerializeField : System.Attribute { }

	[System.AttributeUsage(System.AttributeTargets.Field)]
	public sealed class HideInInspector : System.Attribute { }

	[System.AttributeUsage(System.AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : System.Attribute { }

	[System.AttributeUsage(System.AttributeTargets.Class)]
	public sealed class AddComponentMenu : System.Attribute
	{
		public AddComponentMenu(string menuName) { }
		public AddComponentMenu(string menuName, int order) { }
	}

	// AddComponent adds the required components first, as Unity does.
	[System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : System.Attribute
	{
		internal readonly System.Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(System.Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(System.Type requiredComponent, System.Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
		public RequireComponent(System.Type requiredComponent, System.Type requiredComponent2, System.Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
	}
}
