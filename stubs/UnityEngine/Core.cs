// Stand-in for the Unity engine: Debug (to stderr, so stdout carries only the screen), Time (one fixed step a frame),
// Application (scenes by name, URLs, quit), PlayerPrefs (a file in the data folder), Input (what the host set for the
// coming frame), Screen, Random and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Reset() { timeScale = 1f; deltaTime = 0; time = 0; realtimeSinceStartup = 0; frameCount = 0; }

		internal static void Advance()
		{
			frameCount++;
			deltaTime = Engine.FrameTime * timeScale;
			time += deltaTime;
			// This advances by the fixed frame step, not by the wall clock as in Unity.
			realtimeSinceStartup += Engine.FrameTime;
		}
	}

	public static class Application
	{
		public static string persistentDataPath { get; internal set; } = ".";
		public static string loadedLevelName { get; internal set; } = "";
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate = 30;

		public static void OpenURL(string url)
		{
			// No browser opens in this stub, unlike Unity; the URL is only recorded and logged.
			Engine.OpenedUrls.Add(url);
			Debug.Log("OpenURL " + url);
		}

		public static void LoadLevel(string name) { Engine.QueueLoad(name, false); }

		public static AsyncOperation LoadLevelAsync(string name) { return Engine.QueueLoad(name, false); }

		public static void LoadLevelAdditive(string name) { Engine.QueueLoad(name, true); }

		public static void Quit() { Engine.quitRequested = true; }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
						: new Dictionary<string, JsonElement>();
				return values;
			}
		}

		internal static void Unload() { values = null; }

		static void Set(string key, object value) { Values[key] = JsonSerializer.SerializeToElement(value); }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void SetInt(string key, int value) { Set(key, value); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : defaultValue;
		}

		public static void SetFloat(string key, float value) { Set(key, value); }

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;
		}

		public static void SetString(string key, string value) { Set(key, value); }

		public static string GetString(string key, string defaultValue = "")
		{
			return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
		}

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public enum KeyCode { None, Backspace, Tab, Return, Escape, Space, Menu, UpArrow, DownArrow, RightArrow, LeftArrow }

	/// A single finger (mirrored on mouse button 0) and the keys the host pressed for the coming frame.
	public static class Input
	{
		static TouchPhase? pendingPhase;
		static Vector2 pendingPosition, fingerPosition;
		static bool fingerDown, mouseDown, mouseUp;
		static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();

		public static Touch[] touches { get; private set; } = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static Vector3 mousePosition { get { return fingerPosition; } }

		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetMouseButton(int button) { return button == 0 && fingerDown; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }

		internal static void Reset()
		{
			pendingPhase = null; fingerDown = mouseDown = mouseUp = false;
			pendingKeys.Clear(); keysDown.Clear(); keysUp.Clear();
			touches = new Touch[0];
		}

		internal static void SetTouch(TouchPhase phase, Vector2 position) { pendingPhase = phase; pendingPosition = position; }

		internal static void PressKey(KeyCode key) { pendingKeys.Add(key); }

		internal static void BeginFrame()
		{
			// A pressed key reads as down for one frame and as up on the next, unlike Unity, where
			// the up comes only when the key is released.
			keysUp.Clear();
			keysUp.UnionWith(keysDown);
			keysDown.Clear();
			keysDown.UnionWith(pendingKeys);
			pendingKeys.Clear();
			if (pendingPhase.HasValue)
			{
				TouchPhase phase = pendingPhase.Value;
				mouseDown = phase == TouchPhase.Began;
				mouseUp = phase == TouchPhase.Ended || phase == TouchPhase.Canceled;
				fingerDown = !mouseUp;
				fingerPosition = pendingPosition;
				touches = new[] { new Touch { position = pendingPosition, phase = phase } };
				pendingPhase = null;
			}
			else
			{
				mouseDown = mouseUp = false;
				touches = fingerDown ? new[] { new Touch { position = fingerPosition, phase = TouchPhase.Stationary } } : new Touch[0];
			}
		}

	}

	public static class Screen
	{
		/// <summary>
		/// The screen is always 640 by 960 in this stub, unlike Unity, which reports the real
		/// window size.
		/// </summary>
		public static int width { get { return 640; } }
		public static int height { get { return 960; } }
	}

	public static class Random
	{
		/// <summary>
		/// Seed 0 repeats the same sequence every run, unlike Unity, which seeds itself anew at
		/// startup.
		/// </summary>
		static System.Random generator = new System.Random(0);

		public static int seed { set { generator = new System.Random(value); } }

		/// <summary>
		/// NextDouble stays below 1, so max is reached only by float rounding, while Unity's float
		/// Range includes both ends.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }

		public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
	}
}
