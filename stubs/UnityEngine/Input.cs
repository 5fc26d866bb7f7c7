// Stand-in for the Unity engine's input (touches fed by the host, the first touch also as mouse button 0)
// and for the Android bridge with the game's activity: analytics are printed, billing always answers unpaid.
using System;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None, Escape, Menu, Space, Return, Home, LeftArrow, RightArrow, UpArrow, DownArrow }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static Touch[] current = new Touch[0];
		static KeyCode keyDown = KeyCode.None;
		static Vector3 lastMouse;
		public static Vector3 acceleration;

		// The host's touch for this frame.
		public static void SetTouch(Vector2 position, TouchPhase phase)
		{
			current = new Touch[] { new Touch { position = position, phase = phase } };
			lastMouse = position;
		}

		public static void PressKey(KeyCode key) { keyDown = key; }

		internal static void EndFrame()
		{
			current = new Touch[0];
			keyDown = KeyCode.None;
		}

		public static int touchCount { get { return current.Length; } }
		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static Touch GetTouch(int index) { return current[index]; }

		public static Vector3 mousePosition { get { return lastMouse; } }

		public static bool GetMouseButtonDown(int button) { return button == 0 && current.Length > 0 && current[0].phase == TouchPhase.Began; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && current.Length > 0 && (current[0].phase == TouchPhase.Ended || current[0].phase == TouchPhase.Canceled); }
		public static bool GetMouseButton(int button) { return button == 0 && current.Length > 0 && current[0].phase != TouchPhase.Ended && current[0].phase != TouchPhase.Canceled; }

		public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && keyDown == key; }

		public static float GetAxis(string axisName) { return 0f; }
	}

	public class AndroidJavaObject : IDisposable
	{
		public void Dispose() { }

		public virtual void Call(string methodName, params object[] args) { }

		public T GetStatic<T>(string fieldName) where T : class { return new GameActivity() as T; }
	}

	public sealed class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
	}

	// The game's Android activity, plain: analytics are not rebuilt, and billing answers unpaid, as the real one does here.
	sealed class GameActivity : AndroidJavaObject
	{
		public override void Call(string methodName, params object[] args)
		{
			if (methodName == "logTalkingData")
				Console.WriteLine("event: " + args[0] + " " + args[1]);
			else if (methodName == "billingPointUp")
			{
				Console.WriteLine("billing: " + args[0] + " " + args[1] + " " + args[2] + " unpaid");
				foreach (Object o in Object.FindSceneObjectsOfType(Engine.TypeByName("AndroidPlugins")))
					((Component)o).gameObject.SendMessage("billingPointCB", args[2] + "1");
			}
		}
	}
}
