// Stand-in for the Unity engine, not the engine itself: objects, components, messages, coroutines and
// the frame loop, with only what the game's scripts and the host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public class Object {
	public virtual string name { get; set; }
	internal bool destroyed;

	/// <summary>
	/// Only this conversion notices destruction: == null stays false for a destroyed object here,
	/// while Unity's overloaded == treats it as null.
	/// </summary>
	public static implicit operator bool(Object o) => o != null && !(o is Component c ? c.gameObject : o).destroyed;

	/// <summary>Copies the whole hierarchy; references into the original lead to the copy's parts.</summary>
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
		var map = new Dictionary<Object, Object>();
		// Only a GameObject can be copied here; a component throws InvalidCastException, where
		// Unity copies its object and returns the copied component.
		var copy = Clone(((GameObject)original).transform, null, map);
		// Only public fields carry over, arrays as remapped copies and other values shared; Unity
		// also copies private fields marked SerializeField.
		foreach (var pair in map.Where(p => p.Key is Component).ToList())
			foreach (var f in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
		copy.name = original.name + "(Clone)";
		copy.transform.position = position;
		copy.transform.rotation = rotation;
		foreach (var t in copy.transform.Tree()) Engine.Wake(t.gameObject);
		return copy;
	}

	static GameObject Clone(Transform t, Transform parent, Dictionary<Object, Object> map) {
		var g = new GameObject(t.name) { tag = t.tag, self = t.gameObject.self };
		g.transform.parent = parent;
		map[t.gameObject] = g;
		map[t] = g.transform;
		foreach (var c in t.gameObject.comps.Where(c => !(c is Transform))) {
			var c2 = (Component)Activator.CreateInstance(c.GetType(), true);
			c2.go = g;
			g.comps.Add(c2);
			if (c is Behaviour b) ((Behaviour)c2).en = b.en;
			map[c] = c2;
		}
		foreach (var child in t.children.ToList()) Clone(child, g.transform, map);
		return g;
	}

	static object Remap(object v, Dictionary<Object, Object> map) {
		if (v is Object o) return map.TryGetValue(o, out var n) ? n : o;
		if (!(v is Array a)) return v;
		a = (Array)a.Clone();
		for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
		return a;
	}

	/// <summary>
	/// A component throws InvalidCastException here, where Unity removes just that component.
	/// </summary>
	public static void Destroy(Object o) => Engine.doomed.Add((GameObject)o);
	public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
	public static T[] FindObjectsOfType<T>() where T : Object =>
		Engine.all.Where(g => g.InScene && g.activeInHierarchy).SelectMany(g => g.comps).OfType<T>().ToArray();
}

public class GameObject : Object {
	public string tag = "Untagged";
	/// <summary>Stand-in only: a prefab is kept out of the scene until Instantiate copies it in.</summary>
	public bool isPrefab;
	internal bool self = true;
	internal List<Component> comps = new List<Component>();
	public Transform transform { get; }

	public GameObject(string name) {
		this.name = name;
		transform = new Transform { go = this };
		comps.Add(transform);
		Engine.all.Add(this);
	}

	internal bool InScene => !destroyed && !transform.root.gameObject.isPrefab;
	public bool activeSelf => self;
	public bool activeInHierarchy => self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
	public bool active { get => self; set => SetActive(value); }

	public void SetActive(bool value) {
		var tree = transform.Tree().Select(t => t.gameObject).ToList();
		var was = tree.Select(g => g.activeInHierarchy).ToList();
		self = value;
		for (int i = 0; i < tree.Count; i++)
			if (tree[i].activeInHierarchy != was[i]) { if (was[i]) Engine.Sleep(tree[i]); else Engine.Wake(tree[i]); }
	}

	public void SetActiveRecursively(bool value) {
		foreach (var t in transform.Tree()) t.gameObject.SetActive(value);
	}

	public T AddComponent<T>() where T : Component, new() {
		var c = new T { go = this };
		comps.Add(c);
		if (c is Behaviour b && InScene && activeInHierarchy) Engine.Awaken(b);
		return c;
	}

	public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
	public Component GetComponent(string type) => comps.FirstOrDefault(c => c.GetType().Name == type);
	public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
	/// <summary>
	/// Inactive children are included here; Unity leaves them out unless includeInactive is true.
	/// </summary>
	public T[] GetComponentsInChildren<T>() => transform.Tree().SelectMany(t => t.gameObject.comps.OfType<T>()).ToArray();

	public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
	public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
		bool received = false;
		foreach (var b in comps.OfType<MonoBehaviour>().ToList()) received |= Engine.Call(b, methodName, value);
		if (!received && options == SendMessageOptions.RequireReceiver) Debug.Log("SendMessage " + methodName + " has no receiver!");
	}

	/// <summary>
	/// options is ignored and no missing receiver is ever logged, unlike Unity with
	/// RequireReceiver.
	/// </summary>
	public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) {
		for (var t = transform; t != null; t = t.parent) t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
	}

	public static GameObject FindGameObjectWithTag(string tag) =>
		FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.tag == tag);
}

public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

public class Component : Object {
	internal GameObject go;
	public GameObject gameObject => go;
	public Transform transform => go.transform;
	public string tag => go.tag;
	public override string name { get => go.name; set => go.name = value; }
	public T GetComponent<T>() => go.GetComponent<T>();
	public Component GetComponent(string type) => go.GetComponent(type);
	public T[] GetComponents<T>() => go.GetComponents<T>();
	public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
	public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) => go.SendMessageUpwards(methodName, value, options);
}

public class Behaviour : Component {
	internal bool en = true, awoken, started;
	public bool enabled {
		get => en;
		set {
			if (en == value) return;
			en = value;
			if (go.InScene && go.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable", null);
		}
	}
}

public class MonoBehaviour : Behaviour {
	public void StartCoroutine(string methodName) => Engine.Step(new Engine.Routine { owner = this, steps = (IEnumerator)Engine.Find(GetType(), methodName).Invoke(this, null) });
}

public class HideInInspector : Attribute { }

public class WaitForSeconds {
	internal float seconds;
	public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public class WaitForEndOfFrame { }

public static class Time {
	public static float deltaTime { get; internal set; }
	public static float time { get; internal set; }
}

/// <summary>Stand-in only: the engine's frame loop, which the host drives.</summary>
public static class Engine {
	internal class Routine { public MonoBehaviour owner; public IEnumerator steps; public float wake; }
	internal static List<GameObject> all = new List<GameObject>(), doomed = new List<GameObject>();
	static List<Routine> routines = new List<Routine>();
	static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

	/// <summary>Empties the scene and the engine's state, as a fresh start of the game.</summary>
	public static void Reset() {
		all.Clear(); doomed.Clear(); routines.Clear();
		Time.time = 0;
		Input.Clear();
		Application.isMobilePlatform = false;
		UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.axes.Clear();
		PlayerPrefs.values.Clear();
	}

	/// <summary>Runs one frame: Start, physics, Update, coroutines, then the frame's removals.</summary>
	public static void Frame(float deltaTime) {
		Time.deltaTime = deltaTime;
		Time.time += deltaTime;
		var live = Object.FindObjectsOfType<Behaviour>();
		foreach (var b in live) if (b.en && !b.started) { b.started = true; Call(b, "Start", null); }
		Physics.Step(deltaTime);
		foreach (var b in live) if (b.en && b.go.InScene && b.go.activeInHierarchy) Call(b, "Update", null);
		foreach (var r in routines.ToList()) {
			if (!r.owner.go.InScene || !r.owner.go.activeInHierarchy) routines.Remove(r);
			else if (Time.time >= r.wake - 1e-4f) Step(r);
		}
		Input.Clear();
		foreach (var g in doomed.ToList()) {
			foreach (var t in g.transform.Tree()) {
				if (t.gameObject.InScene && t.gameObject.activeInHierarchy) Sleep(t.gameObject);
				// OnDestroy is never called here, as Unity does for the scripts of a destroyed
				// object that has been active.
				t.gameObject.destroyed = true;
				all.Remove(t.gameObject);
			}
			g.transform.parent = null;
		}
		doomed.Clear();
	}

	internal static void Step(Routine r) {
		bool more = false;
		try { more = r.steps.MoveNext(); } catch (Exception e) { Debug.Log("Exception: " + e); }
		routines.Remove(r);
		if (!more) return;
		// Any yield but WaitForSeconds waits zero seconds, so a routine started in Start or Update
		// resumes after that same frame's Updates; Unity resumes yield null in the next frame.
		r.wake = Time.time + ((r.steps.Current as WaitForSeconds)?.seconds ?? 0);
		routines.Add(r);
	}

	internal static void Wake(GameObject g) {
		if (g.InScene && g.activeInHierarchy) foreach (var b in g.comps.OfType<Behaviour>().ToList()) Awaken(b);
	}

	internal static void Awaken(Behaviour b) {
		if (!b.awoken) { b.awoken = true; Call(b, "Awake", null); }
		if (b.en) Call(b, "OnEnable", null);
	}

	internal static void Sleep(GameObject g) {
		foreach (var b in g.comps.OfType<Behaviour>().Where(b => b.en).ToList()) Call(b, "OnDisable", null);
	}

	internal static MethodInfo Find(Type type, string name) {
		if (methods.TryGetValue((type, name), out var m)) return m;
		for (var t = type; m == null && t != null; t = t.BaseType)
			m = t.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
		return methods[(type, name)] = m;
	}

	/// <summary>Calls a script's method by name, private ones too, as Unity's messages do; errors are logged.</summary>
	internal static bool Call(Behaviour target, string name, object value) {
		var m = Find(target.GetType(), name);
		if (m == null) return false;
		try {
			m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value });
		} catch (TargetInvocationException e) { Debug.Log("Exception: " + e.InnerException); }
		return true;
	}
}
}
