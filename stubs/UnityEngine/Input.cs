// Plain stand-in for Unity's Input, Screen, Application, Debug and Cursor, written for this project.
// The host sets the input state (Input.SetKey, SetMouseButton, SetAxis, mousePosition) between frames.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static Vector3 mousePosition { get; set; }

		/// <summary>Stand-in: holds or releases a key. A press seen by no frame yet still counts as one press.</summary>
		public static void SetKey(KeyCode key, bool isHeld)
		{
			if (isHeld && held.Add(key))
				pressed.Add(key);
			else if (!isHeld)
				held.Remove(key);
		}

		/// <summary>Stand-in: holds or releases mouse button 0 (left), 1 (right) or 2 (middle).</summary>
		public static void SetMouseButton(int button, bool isHeld) => SetKey(KeyCode.Mouse0 + button, isHeld);

		/// <summary>Stand-in: sets an axis ("Horizontal", "Vertical", ...) to a value in [-1, 1].</summary>
		public static void SetAxis(string axisName, float value) => axes[axisName] = value;

		// Key edges of the new frame: down in the first frame a key is held.
		internal static void BeginFrame()
		{
			down.Clear();
			down.UnionWith(pressed);
			pressed.Clear();
		}

		public static bool GetKey(KeyCode key) => held.Contains(key) || down.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);

		/// <summary>The value set by the host; else, for "Horizontal" and "Vertical", the arrow and WASD keys.</summary>
		public static float GetAxis(string axisName)
		{
			if (axes.TryGetValue(axisName, out float v) && v != 0f)
				return v;
			float Keys(KeyCode plus, KeyCode altPlus, KeyCode minus, KeyCode altMinus)
				=> (GetKey(plus) || GetKey(altPlus) ? 1f : 0f) - (GetKey(minus) || GetKey(altMinus) ? 1f : 0f);
			switch (axisName)
			{
				case "Horizontal": return Keys(KeyCode.RightArrow, KeyCode.D, KeyCode.LeftArrow, KeyCode.A);
				case "Vertical": return Keys(KeyCode.UpArrow, KeyCode.W, KeyCode.DownArrow, KeyCode.S);
				default: return 0f;
			}
		}
	}

	public enum KeyCode
	{
		Escape = 27, A = 97, D = 100, S = 115, W = 119,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		Mouse0 = 323
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	public static class Application
	{
		/// <summary>Stand-in: set by Quit(); the host may reset it.</summary>
		public static bool HasQuit { get; set; }

		public static void Quit() => HasQuit = true;
	}

	/// <summary>Messages go to standard error, so they never mix with the host's output.</summary>
	public static class Debug
	{
		public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
		public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
	}

	public enum CursorMode { Auto }

	public static class Cursor
	{
		/// <summary>Stand-in: the texture last given to SetCursor.</summary>
		public static Texture2D Current { get; set; }

		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => Current = texture;
	}
}
