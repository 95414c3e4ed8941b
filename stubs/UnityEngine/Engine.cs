// Stand-in for the Unity engine: the player loop that a Unity scene would run, driven by the
// start program. Not part of Unity's own surface.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FixedStep = 0.02f;

		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Object> pendingDestroys = new List<Object>();
		internal static bool quitRequested;

		private static readonly object outputLock = new object();
		private static List<string> drawing = new List<string>();
		private static float fixedTime;
		private static bool firstFrame = true;

		// Where Debug.Log lines, logged exceptions and played sounds go.
		public static TextWriter Output = Console.Out;
		public static int Exceptions { get; private set; }
		public static bool HasQuit { get; private set; }
		// The texts that the last OnGUI drew, in order.
		public static IList<string> GuiTexts { get; private set; } = new List<string>();

		// Pressed for the next frame only.
		public static void Press(string button) { Input.pressed.Add(button); }

		// Held until it is set again. Its key going down counts as a key down for that frame.
		public static void SetAxis(string axis, float value)
		{
			if (value != 0 && Input.GetAxis(axis) == 0) Input.pressed.Add(axis);
			Input.axes[axis] = value;
		}

		public static void Frame()
		{
			if (HasQuit) return;
			float step = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
			Time.deltaTime = step;
			if (!firstFrame) Time.time += step;
			firstFrame = false;

			StartPending();
			while (fixedTime + FixedStep <= Time.time) {
				fixedTime += FixedStep;
				Time.deltaTime = FixedStep;
				Send("FixedUpdate", true);
				StartPending();
			}
			Time.deltaTime = step;
			Send("Update", true);
			drawing = new List<string>();
			Send("OnGUI", true);
			GuiTexts = drawing;
			Input.pressed.Clear();

			foreach (Object o in pendingDestroys.ToArray()) o.OnDestroyed();
			pendingDestroys.Clear();
			behaviours.RemoveAll(b => b.destroyed);

			if (quitRequested) {
				Send("OnApplicationQuit", false);
				HasQuit = true;
			}
		}

		private static void StartPending()
		{
			foreach (MonoBehaviour b in behaviours.ToArray()) {
				if (!b.started && b.enabled && !b.destroyed) {
					b.started = true;
					Call(b, "Start");
				}
			}
		}

		private static void Send(string message, bool enabledOnly)
		{
			foreach (MonoBehaviour b in behaviours.ToArray()) {
				if (b.destroyed || (enabledOnly && (!b.enabled || !b.started))) continue;
				Call(b, message);
			}
		}

		// An exception is logged and counted, and the frame goes on.
		private static void Call(MonoBehaviour b, string message)
		{
			MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (m == null) return;
			try {
				m.Invoke(b, null);
			} catch (TargetInvocationException e) {
				Exceptions++;
				Write("Exception in " + b.GetType().Name + "." + message + ": " + e.InnerException);
			}
		}

		internal static void Write(string line)
		{
			lock (outputLock) Output.WriteLine(line);
		}

		internal static void Sound(string clip) { Write("sound: " + clip); }

		internal static void Text(string text) { drawing.Add(text); }
	}
}
