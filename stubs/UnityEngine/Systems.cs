// Stand-in for the engine's services (time, screen, input, saved settings, application, logging,
// immediate-mode drawing): only the members that src/ calls, plus the setters the host feeds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; private set; }
		/// <summary>
		/// Gives the last step unchanged, where Unity averages deltaTime over recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float time { get; private set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float fixedDeltaTime = 0.02f;

		internal static void Advance(float dt)
		{
			deltaTime = dt * timeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
		}
		internal static void Reset() { timeScale = 1; deltaTime = 0; time = 0; timeSinceLevelLoad = 0; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1920 by 1080 in this stub, while Unity reports the size of the actual screen or
		/// window.
		/// </summary>
		public static int width = 1920;
		public static int height = 1080;
	}

	public enum KeyCode { None, Backspace, Tab, Return, Escape, Space, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch { public TouchPhase phase; }

	/// <summary>What the host feeds for one frame; axes and joysticks stay until set again.</summary>
	public static class Input
	{
		static readonly HashSet<string> down = new HashSet<string>(), up = new HashSet<string>(), buttons = new HashSet<string>();
		static bool touched;
		internal static readonly Dictionary<string, float> SetAxes = new Dictionary<string, float>();
		internal static int joystickCount;

		public static bool GetKeyDown(string name) { return down.Contains(name.ToLowerInvariant()); }
		public static bool GetKeyDown(KeyCode key) { return GetKeyDown(key.ToString()); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key.ToString().ToLowerInvariant()); }
		public static bool anyKeyDown { get { return down.Count > 0 || buttons.Count > 0; } }
		public static bool GetButtonDown(string name) { return buttons.Contains(name); }
		public static float GetAxis(string name) { return SetAxes.TryGetValue(name, out float v) ? v : 0; }
		/// <summary>
		/// Names are made up as "Gamepad 1", "Gamepad 2" and so on from the count the host sets,
		/// where Unity returns the names of the connected devices.
		/// </summary>
		public static string[] GetJoystickNames() { return Enumerable.Range(1, joystickCount).Select(i => "Gamepad " + i).ToArray(); }
		public static int touchCount { get { return touched ? 1 : 0; } }
		/// <summary>
		/// Ignores index and always gives a touch in the Began phase, where Unity returns the touch
		/// at that index with its real phase.
		/// </summary>
		public static Touch GetTouch(int index) { return new Touch { phase = TouchPhase.Began }; }

		public static void PressKey(string name) { down.Add(name.ToLowerInvariant()); }
		public static void ReleaseKey(string name) { up.Add(name.ToLowerInvariant()); }
		public static void PressButton(string name) { buttons.Add(name); }
		public static void SetAxis(string name, float value) { SetAxes[name] = value; }
		public static void SetJoysticks(int count) { joystickCount = count; }
		public static void TouchBegan() { touched = true; }
		internal static void EndFrame() { down.Clear(); up.Clear(); buttons.Clear(); touched = false; }
	}

	/// <summary>Settings kept in a file under Application.persistentDataPath, written by Save.</summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int eq = line.IndexOf('=');
						if (eq > 0) values[line.Substring(0, eq)] = line.Substring(eq + 1);
					}
				return values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { return HasKey(key) ? (int)float.Parse(Values[key], CultureInfo.InvariantCulture) : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { return HasKey(key) ? float.Parse(Values[key], CultureInfo.InvariantCulture) : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Values[key] = value.ToString("R", CultureInfo.InvariantCulture); }
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, Values.Select(kv => kv.Key + "=" + kv.Value));
		}
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static int loadedLevel { get; internal set; }
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "climber-data");

		/// <summary>Loads at the end of the frame.</summary>
		public static void LoadLevel(int index) { Engine.levelToLoad = index; }

		public static void Quit()
		{
			foreach (GameObject g in Engine.Objects.ToList())
				if (g.activeInHierarchy) g.SendMessage("OnApplicationQuit", SendMessageOptions.DontRequireReceiver);
			PlayerPrefs.Save();
			Engine.QuitRequested = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }
	}

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	/// <summary>Notes what was drawn this frame, with the colour it was drawn in.</summary>
	public static class GUI
	{
		public static Color color = Color.white;
		public static readonly List<(Texture2D texture, Color color)> drawn = new List<(Texture2D, Color)>();
		public static void DrawTexture(Rect position, Texture2D image, ScaleMode scaleMode) { drawn.Add((image, color)); }
	}

	public enum AndroidActivityIndicatorStyle { DontShow = -1, Large = 0, InversedLarge = 1, Small = 2, InversedSmall = 3 }

	/// <summary>A handheld's activity indicator: there is none here.</summary>
	public static class Handheld
	{
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
		public static void StartActivityIndicator() { }
	}

	public enum Space { World, Self }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	/// <summary>
	/// Does nothing here; in Unity this attribute makes the editor add the required component when
	/// the script is added.
	/// </summary>
	public class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }
	public class ExecuteInEditMode : Attribute { }
}
