// Stand-in for Unity's input, screen, camera, settings and log, not the engine's: the host sets the
// input, and it holds for one frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

public enum KeyCode { Mouse0 = 323 }

public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

public struct Touch {
	public TouchPhase phase;
	public Vector3 position;
}

public static class Input {
	public static Vector3 mousePosition;
	public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
	public static List<Touch> touches = new List<Touch>();
	public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
	public static int touchCount => touches.Count;
	public static Touch GetTouch(int index) => touches[index];
	internal static void Clear() { keysDown.Clear(); touches.Clear(); }
}

public static class Screen {
	public static int width = 800, height = 600;
}

public class Camera : Behaviour {
	public float fieldOfView = 60;

	public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

	/// <summary>A pinhole camera: the ray from its position through the screen point.</summary>
	public Ray ScreenPointToRay(Vector3 position) {
		float k = MathF.Tan(fieldOfView * MathF.PI / 360) / (Screen.height / 2f);
		return new Ray(transform.position, transform.rotation * new Vector3((position.x - Screen.width / 2f) * k, (position.y - Screen.height / 2f) * k, 1));
	}
}

public static class Application {
	public static bool isMobilePlatform;

	/// <summary>Unloads every object of the scene; this stand-in has no levels to load in their place.</summary>
	public static void LoadLevel(int index) {
		foreach (var g in Engine.all.Where(g => g.InScene)) Object.Destroy(g);
		Debug.Log("Loaded level " + index);
	}
}

public static class PlayerPrefs {
	internal static Dictionary<string, float> values = new Dictionary<string, float>();
	public static float GetFloat(string key) => values.TryGetValue(key, out var v) ? v : 0;
	public static void SetFloat(string key, float value) => values[key] = value;
}

public static class Debug {
	public static void Log(object message) => Console.WriteLine(message);
	public static void DrawLine(Vector3 start, Vector3 end) { }
}
}

namespace UnityStandardAssets.CrossPlatformInput {

public static class CrossPlatformInputManager {
	internal static Dictionary<string, float> axes = new Dictionary<string, float>();
	public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0;
	public static void SetAxis(string name, float value) => axes[name] = value;
}
}
