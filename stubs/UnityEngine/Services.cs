// Stand-in for the Unity engine's time, logging, application, screen, PlayerPrefs, Resources, scene
// loading and input. A plain stand-in written for these scripts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time => (float)Host.Now;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		/// <summary>
		/// Draws nothing; Unity draws the line in the Scene view for the given duration.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}

	public static class Application
	{
		public static bool runInBackground;

		public static string persistentDataPath
		{
			get
			{
				string path = Directory.GetCurrentDirectory() + "/Documents";
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void Quit() => Host.quit = true;

		// No browser here: the url is logged.
		public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
	}

	public static class Screen
	{
		public static int sleepTimeout;
		/// <summary>
		/// Fixed at 1280 by 720 here, whatever the window; Unity reports the actual screen or
		/// window size.
		/// </summary>
		public static int width => 1280;
		public static int height => 720;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	// Kept in Documents/PlayerPrefs.txt, read back on first use in the next run.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static string SaveFile => Application.persistentDataPath + "/PlayerPrefs.txt";

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				if (File.Exists(SaveFile))
				{
					foreach (var line in File.ReadAllLines(SaveFile))
					{
						var f = line.Split('\t');
						prefs[f[1]] = f[0] == "int" ? int.Parse(f[2]) : f[0] == "float" ? float.Parse(f[2], CultureInfo.InvariantCulture) : (object)f[2];
					}
				}
				return prefs;
			}
		}

		public static int GetInt(string key) => Prefs.TryGetValue(key, out var v) && v is int i ? i : 0;
		public static float GetFloat(string key) => Prefs.TryGetValue(key, out var v) && v is float f ? f : 0;
		public static void SetInt(string key, int value) => Prefs[key] = value;
		public static void SetFloat(string key, float value) => Prefs[key] = value;
		public static void SetString(string key, string value) => Prefs[key] = value;
		public static bool HasKey(string key) => Prefs.ContainsKey(key);
		public static void DeleteAll() => prefs = new Dictionary<string, object>();

		public static void Save() => File.WriteAllLines(SaveFile, Prefs.Select(p =>
			(p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t" + p.Key + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
	}

	public static class Resources
	{
		public static Object Load(string path) => Host.resources.TryGetValue(path, out var asset) ? asset : null;
		/// <summary>
		/// Both do nothing here, while Unity frees the assets' memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }
		public static void UnloadUnusedAssets() { }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static readonly HashSet<string> keys = new HashSet<string>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static Touch[] touchList = new Touch[0];
		internal static bool mouseDown;

		public static bool GetKeyDown(string name) => keys.Contains(name);
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
		public static int touchCount => touchList.Length;
		public static Touch[] touches => touchList;
		public static Touch GetTouch(int index) => touchList[index];
		public static Vector3 mousePosition { get; internal set; }
		/// <summary>
		/// Only button 0 can be down here, and other buttons always give false, unlike Unity.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
		public static Vector3 acceleration { get; internal set; }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// Clears the scene and has the host build scene N.
		public static void LoadScene(int sceneBuildIndex)
		{
			// Builds the new scene at once; Unity's LoadScene finishes loading only in the next
			// frame.
			Host.Clear();
			Host.sceneBuilder(sceneBuildIndex);
		}
	}
}
