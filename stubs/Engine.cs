// Stand-in for the Unity engine: the members that src/ calls and the start needs to build scenes and run frames.
global using Vector3 = System.Numerics.Vector3;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using static System.Reflection.BindingFlags;

namespace UnityEngine;

public static class Vector3Members {
	extension(Vector3) {
		public static Vector3 zero => default;
		public static Vector3 forward => Vector3.UnitZ;
		public static Vector3 left => -Vector3.UnitX;
		public static Vector3 up => Vector3.UnitY;
	}
}

public record struct Color(float r, float g, float b);
public struct Quaternion { public static Quaternion identity; }
public record struct Ray(Vector3 origin, Vector3 direction);
public struct RaycastHit { }
public record WaitForSeconds(float seconds);
public class Material { public Color color; }

public static class Random {
	/// <summary>
	/// The fixed seed 1 gives the same sequence on every run, unlike Unity's Random, which is
	/// seeded differently at each launch.
	/// </summary>
	static System.Random random = new(1);
	public static int Range(int min, int max) => random.Next(min, max);
	public static Color ColorHSV() => new(random.NextSingle(), random.NextSingle(), random.NextSingle());
}

public static class Time { public static float deltaTime, time; }

public static class Input { internal static bool tap; public static bool GetMouseButtonDown(int button) => tap; }

public static class PlayerPrefs {
	/// <summary>
	/// Values are kept only in memory for the process, unlike Unity's PlayerPrefs, which persists
	/// them.
	/// </summary>
	static Dictionary<string, int> values = new();
	public static int GetInt(string key) => values.GetValueOrDefault(key);
	public static void SetInt(string key, int value) => values[key] = value;
}

public class Object {
	public string name;
	internal bool destroyed;

	static bool Gone(Object o) => o is null || o.destroyed || o is Component c && c.gameObject.destroyed;
	public static bool operator ==(Object a, Object b) => ReferenceEquals(Gone(a) ? null : a, Gone(b) ? null : b);
	public static bool operator !=(Object a, Object b) => !(a == b);

	internal static List<T> All<T>() => GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();
	public static T FindObjectOfType<T>() where T : Object => All<T>().FirstOrDefault();

	/// <summary>
	/// The object leaves the scene at once, together with its children, unlike Unity, which
	/// destroys it after the current frame's updates.
	/// </summary>
	public static void Destroy(GameObject gameObject) => gameObject.Prefab().destroyed = true;

	public static GameObject Instantiate(GameObject original) => Instantiate(original, original.transform.position, default);

	/// <summary>
	/// The rotation argument is ignored here, unlike Unity, which applies it to the copy.
	/// </summary>
	public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
		var copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
		copy.transform.position = original.transform.position;
		foreach (var c in original.components.Skip(1))
			copy.Add((Component)c.MemberwiseClone());
		foreach (var child in original.transform.children)
			Instantiate(child.gameObject).transform.parent = copy.transform;
		copy.transform.position = position;
		return copy;
	}
}

public class GameObject : Object {
	internal static List<GameObject> scene = new();
	internal List<Component> components = new();
	public string tag = "Untagged";
	public bool activeSelf = true;
	public Transform transform;

	public GameObject(string name) {
		this.name = name;
		transform = AddComponent<Transform>();
		scene.Add(this);
	}

	public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
	public void SetActive(bool value) => activeSelf = value;
	public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
	public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

	internal Component Add(Component component) {
		component.gameObject = this;
		components.Add(component);
		return component;
	}

	public static GameObject FindGameObjectWithTag(string tag) => scene.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

	public GameObject Prefab() {
		scene.Remove(this);
		transform.children.ForEach(child => child.gameObject.Prefab());
		return this;
	}
}

public class Component : Object {
	public GameObject gameObject;
	public Transform transform => gameObject.transform;
	public string tag => gameObject.tag;
	public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component { public bool enabled = true; internal bool started; }

public class MonoBehaviour : Behaviour {
	public void StartCoroutine(IEnumerator routine) => Application.Resume(routine);
	public void InvokeRepeating(string method, float time, float rate) => StartCoroutine(Repeat(method, time, rate));

	IEnumerator Repeat(string method, float time, float rate) {
		yield return new WaitForSeconds(time);
		while (true) {
			Application.Call(this, method);
			yield return new WaitForSeconds(rate);
		}
	}
}

public class Transform : Component {
	Vector3 place;
	Transform above;
	internal List<Transform> children = new();

	public Vector3 position {
		get => place;
		set {
			children.ForEach(child => child.position += value - place);
			place = value;
		}
	}

	public Transform parent {
		get => above;
		set {
			above?.children.Remove(this);
			(above = value)?.children.Add(this);
		}
	}

	public int childCount => children.Count;
	public Transform GetChild(int index) => children[index];
	public void Translate(Vector3 translation) => position += translation;
}

public class Collider : Component { public Vector3 size = Vector3.One; }
public class Rigidbody : Component { public bool isKinematic; }
public class Camera : Component { }
/// <summary>
/// Only records the last trigger name and plays nothing, unlike Unity's Animator.
/// </summary>
public class Animator : Component { public string trigger; public void SetTrigger(string name) => trigger = name; }
public class AudioSource : Component { public int plays; public void Play() => plays++; }

public class ParticleSystem : Behaviour {
	float end;
	void Start() => end = Time.time + 1;
	/// <summary>
	/// Counts as playing for one second after Start, whatever its settings, unlike Unity, where
	/// duration and looping decide.
	/// </summary>
	public bool isPlaying => Time.time < end;
}

public static class Physics {
	internal static bool Within(Vector3 offset, Vector3 size) => Vector3.LessThanAll(Vector3.Abs(offset) * 2, size);

	// Hits a collider under the origin, not one that holds it.
	public static bool Raycast(Ray ray, out RaycastHit hit) {
		hit = default;
		// The ray's direction is ignored: any collider below the origin whose XZ footprint holds
		// it counts as a hit, unlike Unity, which casts along the direction.
		return Object.All<Collider>().Any(c => ray.origin.Y - c.transform.position.Y >= c.size.Y / 2 && Within((ray.origin - c.transform.position) * new Vector3(1, 0, 1), c.size));
	}
}

public static class Application {
	public static List<(string name, System.Action build)> levels = new();
	public static int loadedLevel;
	static int? requested;
	static List<(float time, IEnumerator routine)> waiting = new();
	static HashSet<(Collider, Collider)> contacts = new();

	public static void LoadLevel(string name) => requested = levels.FindIndex(level => level.name == name);
	public static void LoadLevel(int index) => requested = index;

	internal static void Call(object target, string method, params object[] args) => target.GetType().GetMethod(method, Instance | Public | NonPublic)?.Invoke(target, args);

	static void Send(IEnumerable<(Collider, Collider)> pairs, string message) {
		foreach (var (a, b) in pairs)
			if (a.gameObject.activeInHierarchy)
				a.gameObject.components.ForEach(c => Call(c, message, b));
	}

	internal static void Resume(IEnumerator routine) {
		if (routine.MoveNext())
			waiting.Add((Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0), routine));
	}

	public static void Frame(float deltaTime, bool tap = false) {
		Time.deltaTime = deltaTime;
		Time.time += deltaTime;
		Input.tap = tap;
		foreach (var b in Object.All<Behaviour>().Where(b => !b.started)) {
			b.started = true;
			Call(b, "Awake");
			Call(b, "Start");
		}
		var colliders = Object.All<Collider>();
		// Any two overlapping colliders on different objects raise trigger messages, unlike Unity,
		// which needs a trigger collider and a Rigidbody.
		var now = new HashSet<(Collider, Collider)>(from a in colliders from b in colliders where a.gameObject != b.gameObject && Physics.Within(a.transform.position - b.transform.position, a.size + b.size) select (a, b));
		Send(now.Except(contacts), "OnTriggerEnter");
		Send(contacts.Except(now), "OnTriggerExit");
		contacts = now;
		foreach (var b in Object.All<Behaviour>())
			if (b.started)
				Call(b, "Update");
		foreach (var w in waiting.ToList())
			if (w.time <= Time.time) {
				waiting.Remove(w);
				Resume(w.routine);
			}
		if (requested is int level) {
			requested = null;
			GameObject.scene.ToList().ForEach(Object.Destroy);
			waiting.Clear();
			contacts.Clear();
			loadedLevel = level;
			levels[level].build();
		}
	}
}
