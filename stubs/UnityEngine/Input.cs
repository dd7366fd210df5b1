// Stand-in for Unity's Input: keys, touches and acceleration, set by the host between frames.
// A key pressed by the host is down for the next frame (GetKeyDown and GetKey); a held key stays
// down for GetKey until it is released; queued touches are seen one frame each.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { A, D, E, R, S, W, Space, Escape, UpArrow, DownArrow, LeftArrow, RightArrow }

	public enum TouchPhase { Began, Moved, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static Queue<Touch[]> queuedTouches = new Queue<Touch[]>();
		static Touch[] current = new Touch[0];

		/// <summary>The device's tilt, set by the host.</summary>
		public static Vector3 acceleration { get; set; }

		public static bool GetKey(KeyCode key) => held.Contains(key) || down.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);

		public static int touchCount => current.Length;
		public static Touch[] touches => (Touch[])current.Clone();
		public static Touch GetTouch(int index) => current[index];

		/// <summary>Down for the next frame only.</summary>
		public static void PressKey(KeyCode key) => pressed.Add(key);

		/// <summary>Down from the next frame until released.</summary>
		public static void HoldKey(KeyCode key)
		{
			pressed.Add(key);
			held.Add(key);
		}

		public static void ReleaseKey(KeyCode key) => held.Remove(key);

		/// <summary>The touches of one coming frame; each call queues one frame.</summary>
		public static void QueueTouches(params Touch[] frame) => queuedTouches.Enqueue(frame);

		internal static void BeginFrame()
		{
			down = pressed;
			pressed = new HashSet<KeyCode>();
			current = queuedTouches.Count > 0 ? queuedTouches.Dequeue() : new Touch[0];
		}
	}
}
