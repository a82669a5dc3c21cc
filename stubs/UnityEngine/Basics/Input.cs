// Stand-in for UnityEngine.Input: keys, mouse buttons and fingers on the screen as the example or a test sets them; one-frame edges end in EndFrame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		LeftShift = 304, LeftControl = 306,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_ReleaseAtEndOfFrame = new HashSet<KeyCode>();
		static Touch[] s_Touches = new Touch[0];

		public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }

		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }

		public static Vector3 mousePosition { get; private set; }

		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }

		/// <summary>stand-in only: a press for the next frame: GetKey and GetKeyDown true in it.</summary>
		public static void PressKey(KeyCode key)
		{
			SetKey(key, true);
			s_ReleaseAtEndOfFrame.Add(key);
		}

		/// <summary>stand-in only: fingers on the screen at these points until the next call (none lifts them); a single finger is also the mouse (button 0 and position), as Unity on a phone.</summary>
		public static void SetTouches(params Vector2[] points)
		{
			s_Touches = points.Select(p => new Touch { position = p }).ToArray();
			SetKey(KeyCode.Mouse0, points.Length == 1);
			if (points.Length == 1) mousePosition = points[0];
		}

		/// <summary>stand-in only: holds or releases a key (mouse buttons are KeyCode.Mouse0..2); a press gives a one-frame down.</summary>
		public static void SetKey(KeyCode key, bool held)
		{
			s_ReleaseAtEndOfFrame.Remove(key);
			if (held && s_Held.Add(key)) s_Down.Add(key);
			if (!held) s_Held.Remove(key);
		}

		/// <summary>Called by the engine at the end of every frame: one-frame downs end, pressed keys are released.</summary>
		internal static void EndFrame()
		{
			s_Down.Clear();
			foreach (KeyCode key in s_ReleaseAtEndOfFrame) s_Held.Remove(key);
			s_ReleaseAtEndOfFrame.Clear();
		}

		internal static void ResetStandIn()
		{
			s_Held.Clear();
			s_Down.Clear();
			s_ReleaseAtEndOfFrame.Clear();
			s_Touches = new Touch[0];
			mousePosition = Vector3.zero;
		}
	}
}
