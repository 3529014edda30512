// Stand-in for Unity (UnityEngine): time, screen, device input, logging, resources, saved
// preferences, physics queries, attributes and coroutine yields. The host (Engine.cs, the
// example, the tests) sets what a device would give.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		/// <summary>
		/// Fixed at 0.02 and read-only in this stub, unlike Unity, where the fixed step can be set.
		/// </summary>
		public static float fixedDeltaTime { get; } = 0.02f;
		public static int frameCount { get; internal set; }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;

		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	/// <summary>The device feed: the host sets the touch (mouse button 0), any key and the tilt.</summary>
	public static class Input
	{
		static bool held, wasHeld, pressedThisFrame;

		public static bool anyKey { get; set; }
		public static Vector3 acceleration { get; set; }
		public static DeviceOrientation deviceOrientation { get; set; }

		public static void SetMouseButton(bool pressed) { held = pressed; }
		/// <summary>
		/// Only button 0 is fed here, so any other button index gives false, unlike Unity, which
		/// reports each mouse button.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && pressedThisFrame; }

		internal static void NextFrame() { pressedThisFrame = held && !wasHeld; wasHeld = held; }

		internal static void Reset() { held = wasHeld = pressedThisFrame = anyKey = false; acceleration = Vector3.zero; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Application
	{
		public static string persistentDataPath { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity-standin");

		/// <summary>No browser here: the address is written to the console.</summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	/// <summary>Holds what the host put under each path; the project has no Resources folder.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static void Add(string path, Object asset) { assets[path] = asset; }
		public static Object Load(string path) { return assets.TryGetValue(path, out Object asset) ? asset : null; }
		/// <summary>
		/// Nothing is unloaded in this stub; the call just returns a new operation, while Unity
		/// frees assets that nothing references.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

		internal static void Clear() { assets.Clear(); }
	}

	/// <summary>Kept in memory, written by Save() to one file under Application.persistentDataPath and read back at first use.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
						foreach (string[] pair in File.ReadAllLines(FilePath).Select(line => line.Split('\t')).Where(pair => pair.Length == 2))
							values[Uri.UnescapeDataString(pair[0])] = Uri.UnescapeDataString(pair[1]);
				}
				return values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out string value) ? value : defaultValue; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { return int.TryParse(GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : defaultValue; }
		public static void SetInt(string key, int value) { SetString(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static float GetFloat(string key, float defaultValue = 0f) { return float.TryParse(GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out float value) ? value : defaultValue; }
		public static void SetFloat(string key, float value) { SetString(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void DeleteAll() { Values.Clear(); }

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, Values.Select(pair => Uri.EscapeDataString(pair.Key) + "\t" + Uri.EscapeDataString(pair.Value)));
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) { return Engine.Linecast(start, end, out hitInfo); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : Attribute
	{
		/// <summary>
		/// The text is dropped in this stub; Unity keeps it in the attribute's public tooltip
		/// field.
		/// </summary>
		public TooltipAttribute(string tooltip) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public readonly Type type;

		public RequireComponent(Type type) { this.type = type; }
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForFixedUpdate : YieldInstruction { }

	public class Coroutine : YieldInstruction { }

	public class AsyncOperation : YieldInstruction { }
}

namespace UnityEngine.Serialization
{
	/// <summary>Names a field's old name, so the values that scenes stored under it still load.</summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class FormerlySerializedAsAttribute : Attribute
	{
		public FormerlySerializedAsAttribute(string oldName) { }
	}
}
