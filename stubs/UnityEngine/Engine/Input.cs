// Stand-in for UnityEngine.Input (engine not available): keys and one pointer driven by the host through PressKey/SetPointer.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum KeyCode {
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2
	}
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public class Gyroscope {
		public bool enabled { get; set; }
		public Vector3 gravity => new Vector3(0, 0, -1);
		public Vector3 userAcceleration => Vector3.zero;
		public Quaternion attitude => Quaternion.identity;
	}

	public static class Input {
		static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static Vector2? pointerNext, pointer;
		static bool pressed, pressedBefore;
		static Vector2 lastPos, prevPos;
		static readonly Gyroscope gyroscope = new Gyroscope();

		// stand-in only: the key is down during the next frame, up the frame after
		public static void PressKey(KeyCode key) { pending.Add(key); }
		// stand-in only: a touching finger / pressed mouse at this screen position (null = no touch)
		public static void SetPointer(Vector2? position) { pointerNext = position; }

		internal static void BeginFrame() {
			up.Clear(); up.UnionWith(down);
			down.Clear(); down.UnionWith(pending);
			up.ExceptWith(down);
			pending.Clear();
			pressedBefore = pressed;
			pointer = pointerNext;
			pressed = pointer.HasValue;
			prevPos = lastPos;
			if (pressed) lastPos = pointer.Value;
			if (!pressedBefore) prevPos = lastPos;
		}
		internal static void Reset() { pending.Clear(); down.Clear(); up.Clear(); pointerNext = pointer = null; pressed = pressedBefore = false; }

		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		/// <summary>
		/// A key is down for a single frame in this stub, so GetKey answers exactly as GetKeyDown
		/// does; in Unity, GetKey stays true on every frame while the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) => down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);
		public static bool GetKeyDown(string name) => Enum.TryParse(name, true, out KeyCode k) && GetKeyDown(k);
		public static bool GetKeyUp(string name) => Enum.TryParse(name, true, out KeyCode k) && GetKeyUp(k);
		public static bool anyKey => down.Count > 0 || pressed;
		public static bool anyKeyDown => down.Count > 0 || (pressed && !pressedBefore);
		public static string inputString => "";
		/// <summary>
		/// Axes and virtual buttons are not read here: GetAxis and GetAxisRaw always give 0 and the
		/// GetButton calls always give false, unlike Unity, which reads the axes set up in the
		/// Input Manager.
		/// </summary>
		public static float GetAxis(string axisName) => 0f;
		public static float GetAxisRaw(string axisName) => 0f;
		public static bool GetButton(string buttonName) => false;
		public static bool GetButtonDown(string buttonName) => false;
		public static bool GetButtonUp(string buttonName) => false;

		public static bool GetMouseButton(int button) => button == 0 && pressed;
		public static bool GetMouseButtonDown(int button) => button == 0 && pressed && !pressedBefore;
		public static bool GetMouseButtonUp(int button) => button == 0 && !pressed && pressedBefore;
		public static Vector3 mousePosition => lastPos;
		public static bool mousePresent => false;
		public static bool touchSupported => true;
		public static bool multiTouchEnabled { get; set; } = true;
		public static int touchCount => pressed || pressedBefore ? 1 : 0;
		public static Touch GetTouch(int index) {
			if (index != 0 || touchCount == 0) throw new ArgumentException("Index out of bounds.");
			var phase = !pressed ? TouchPhase.Ended : !pressedBefore ? TouchPhase.Began : lastPos != prevPos ? TouchPhase.Moved : TouchPhase.Stationary;
			return new Touch { fingerId = 0, position = lastPos, deltaPosition = lastPos - prevPos, deltaTime = Time.deltaTime, tapCount = 1, phase = phase };
		}
		public static Touch[] touches => touchCount == 0 ? new Touch[0] : new[] { GetTouch(0) };
		public static Vector3 acceleration => new Vector3(0, 0, -1);
		public static Gyroscope gyro => gyroscope;
		public static bool compensateSensors { get; set; } = true;
	}
}
