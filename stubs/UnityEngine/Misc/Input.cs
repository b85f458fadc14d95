// Stand-in for the Unity engine (not the engine): see README.md.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	// No input device: the keys and touches are those the host gives (UnityEngine.StandIn.Device).
	// A key's down and up, and a touch's Began, Moved and Ended, hold for the one frame they happen
	// in. As on a device, finger 0 is also the mouse's button 0 and pointer.
	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
		internal static readonly List<Touch> fingers = new List<Touch>();
		internal static Vector3 pointer;

		public static bool multiTouchEnabled { get; set; } = true;
		public static Vector3 mousePosition { get { return pointer; } }
		public static Touch[] touches { get { return fingers.ToArray(); } }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButton(int button) { return FirstFinger(button, TouchPhase.Began, TouchPhase.Moved, TouchPhase.Stationary); }
		public static bool GetMouseButtonDown(int button) { return FirstFinger(button, TouchPhase.Began); }
		public static bool GetMouseButtonUp(int button) { return FirstFinger(button, TouchPhase.Ended, TouchPhase.Canceled); }
		public static float GetAxis(string axisName) { return 0f; }

		// Whether button 0 stands for finger 0, in one of these phases.
		static bool FirstFinger(int button, params TouchPhase[] phases)
		{
			int i = fingers.FindIndex(t => t.fingerId == 0);
			return button == 0 && i >= 0 && System.Array.IndexOf(phases, fingers[i].phase) >= 0;
		}

		// At the end of a frame: downs and ups are over, lifted fingers go, the others rest.
		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
			fingers.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			for (int i = 0; i < fingers.Count; i++)
			{
				Touch t = fingers[i];
				t.phase = TouchPhase.Stationary;
				fingers[i] = t;
			}
		}

		internal static void Reset()
		{
			held.Clear();
			down.Clear();
			up.Clear();
			fingers.Clear();
			pointer = Vector3.zero;
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	// A fixed 1280x720 landscape window; the sleep timeout is kept.
	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}
}

// Its own entry, not part of the engine's API: the host's player gives keys and touches through it.
namespace UnityEngine.StandIn
{
	public static class Device
	{
		// The key goes down (GetKeyDown in the next frame) and stays held until released.
		public static void PressKey(KeyCode key)
		{
			if (Input.held.Add(key))
				Input.down.Add(key);
		}

		// The key comes up (GetKeyUp in the next frame).
		public static void ReleaseKey(KeyCode key)
		{
			if (Input.held.Remove(key))
				Input.up.Add(key);
		}

		// The finger touches, moves, rests or lifts (Ended, Canceled) at a screen position, for the
		// next frame; afterwards it rests there, or is gone once lifted.
		public static void SetTouch(int fingerId, Vector2 position, TouchPhase phase)
		{
			Touch touch = new Touch { fingerId = fingerId, position = position, phase = phase };
			int i = Input.fingers.FindIndex(t => t.fingerId == fingerId);
			if (i >= 0)
				Input.fingers[i] = touch;
			else
				Input.fingers.Add(touch);
			if (fingerId == 0)
				Input.pointer = new Vector3(position.x, position.y, 0f);
		}
	}
}
