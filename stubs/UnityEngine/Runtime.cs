// Stand-in for the Unity engine: time, input, logging, the application, the screen, assets and
// the immediate-mode GUI.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	// Simulated: each frame advances the time by 1/targetFrameRate.
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Input
	{
		internal static readonly HashSet<string> pressed = new HashSet<string>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static bool GetButtonDown(string button) { return pressed.Contains(button); }
		public static float GetAxis(string axis) { float v; return axes.TryGetValue(axis, out v) ? v : 0f; }
		public static bool anyKeyDown { get { return pressed.Count > 0; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Write(message == null ? "Null" : message.ToString()); }
	}

	public static class Application
	{
		public static int targetFrameRate = -1;

		// UNITY_DATA_PATH, or a folder under the user's home.
		public static string persistentDataPath {
			get {
				string p = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "tilegame");
				Directory.CreateDirectory(p);
				return p;
			}
		}

		public static void Quit() { Engine.quitRequested = true; }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1024;
		public static int height { get; private set; } = 768;

		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public static class PlayerPrefs
	{
		public static void Save() { }
	}

	// Loads <name>.png, <name>.wav or <name>.mat from the Resources/ folder; null where there is
	// none. A texture has the size in its PNG header and blank pixels; a clip the length of its WAV.
	public static class Resources
	{
		private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		private static string folder;

		public static Object Load(string name)
		{
			lock (loaded) {
				Object o;
				if (!loaded.TryGetValue(name, out o)) {
					o = Read(name);
					if (o != null) o.name = name;
					loaded[name] = o;
				}
				return o;
			}
		}

		private static Object Read(string name)
		{
			string basePath = Path.Combine(Folder(), name);
			if (File.Exists(basePath + ".png")) {
				byte[] h = new byte[24];
				using (FileStream f = File.OpenRead(basePath + ".png")) f.ReadExactly(h, 0, 24);
				return new Texture2D(BigEndian(h, 16), BigEndian(h, 20));
			}
			if (File.Exists(basePath + ".wav")) {
				byte[] w = File.ReadAllBytes(basePath + ".wav");
				int byteRate = BitConverter.ToInt32(w, 28), dataSize = w.Length - 44;
				return new AudioClip { length = byteRate > 0 ? (float)dataSize / byteRate : 0f };
			}
			if (File.Exists(basePath + ".mat")) return new Material();
			return null;
		}

		private static int BigEndian(byte[] b, int i) { return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3]; }

		// The first Resources/ folder above the program or the working folder.
		private static string Folder()
		{
			if (folder != null) return folder;
			foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() }) {
				for (DirectoryInfo d = new DirectoryInfo(start); folder == null && d != null; d = d.Parent) {
					if (Directory.Exists(Path.Combine(d.FullName, "Resources"))) folder = Path.Combine(d.FullName, "Resources");
				}
			}
			return folder ?? "Resources";
		}
	}

	public sealed class GUILayoutOption { }

	// Draws nothing: the texts of boxes and fields are kept for the frame, for a reader of the
	// screen.
	public static class GUI
	{
		public static GUISkin skin;
		public static Color color = Color.white;

		public static void DrawTexture(Rect r, Texture t) { }
		public static void Box(Rect r, string text) { Engine.Text(text); }
		public static string TextField(Rect r, string text) { Engine.Text(text); return text; }
		public static void BeginGroup(Rect r) { }
		public static void EndGroup() { }
	}

	public static class GUILayout
	{
		public static string TextField(string text, params GUILayoutOption[] options) { Engine.Text(text); return text; }
	}
}
