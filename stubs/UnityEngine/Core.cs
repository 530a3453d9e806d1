// Plain stand-in for the Unity engine (not Unity itself): objects, components and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;

		// A destroyed object equals null, as in Unity.
		public static bool operator ==(Object a, Object b) {
			return Gone(a) ? Gone(b) : (object)a == (object)b;
		}
		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}
		public override bool Equals(object o) {
			return base.Equals(o);
		}
		public override int GetHashCode() {
			return base.GetHashCode();
		}
		static bool Gone(Object o) {
			return (object)o == null || o.destroyed;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject go = ((GameObject)original).Clone(null);
			go.transform.localPosition = position;
			go.transform.localEulerAngles = rotation.eulerAngles;
			return go;
		}

		// The scripts destroy only game objects.
		public static void Destroy(Object obj) {
			if (obj is GameObject) {
				((GameObject)obj).Remove();
			}
		}

		public static T FindObjectOfType<T>() where T : Component {
			foreach (GameObject go in Engine.live) {
				T c = go.GetComponent<T>();
				if (c != null && go.activeInHierarchy) {
					return c;
				}
			}
			return null;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			Engine.live.Add(this);
		}

		public bool activeSelf {
			get { return active; }
		}
		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public void SetActive(bool value) {
			if (value != active) {
				Engine.Log((value ? "show " : "hide ") + name);
			}
			active = value;
		}

		public Collider2D collider2D {
			get { return GetComponent<Collider2D>(); }
		}
		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			Engine.Send(c, "Awake");
			return c;
		}
		public T GetComponent<T>() where T : Component {
			return GetComponents<T>().FirstOrDefault();
		}
		public T[] GetComponents<T>() where T : Component {
			return components.OfType<T>().ToArray();
		}

		// Only live, active scene objects: never prefabs.
		public static GameObject FindGameObjectWithTag(string tag) {
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Engine.live.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}

		// A live copy with its children and components.
		internal GameObject Clone(Transform parent) {
			GameObject go = new GameObject(name);
			go.tag = tag;
			go.active = active;
			go.transform.parent = parent;
			go.transform.localPosition = transform.localPosition;
			go.transform.localEulerAngles = transform.localEulerAngles;
			foreach (Component c in components) {
				Component copy = c.Copy();
				copy.gameObject = go;
				go.components.Add(copy);
				Engine.Send(copy, "Awake");
			}
			foreach (Transform child in transform.children) {
				child.gameObject.Clone(go.transform);
			}
			return go;
		}

		internal void Remove() {
			destroyed = true;
			Engine.live.Remove(this);
			foreach (Component c in components) {
				c.destroyed = true;
			}
			foreach (Transform child in transform.children.ToArray()) {
				child.gameObject.Remove();
			}
			transform.parent = null;
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}
		public Rigidbody2D rigidbody2D {
			get { return GetComponent<Rigidbody2D>(); }
		}
		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}
		public T[] GetComponents<T>() where T : Component {
			return gameObject.GetComponents<T>();
		}
		internal Component Copy() {
			return (Component)MemberwiseClone();
		}
	}

	// Positions add up from the parents; rotation only turns the sprite (nothing rotated is moved).
	public class Transform : Component {
		public Vector3 localPosition;
		public Vector3 localEulerAngles;
		internal List<Transform> children = new List<Transform>();
		Transform _parent;

		public Transform parent {
			get { return _parent; }
			set {
				if (_parent != null) {
					_parent.children.Remove(this);
				}
				_parent = value;
				if (value != null) {
					value.children.Add(this);
				}
			}
		}
		public Vector3 position {
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
		}
		public Quaternion rotation {
			get { return new Quaternion(localEulerAngles); }
		}
		public void Translate(Vector3 v) {
			localPosition = localPosition + v;
		}
		public void Translate(float x, float y, float z) {
			Translate(new Vector3(x, y, z));
		}
		public void Rotate(float x, float y, float z) {
			localEulerAngles = localEulerAngles + new Vector3(x, y, z);
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;

		public void StartCoroutine(IEnumerator routine) {
			Engine.StartRoutine(this, routine);
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	// The engine's part that the start and the tests drive: scenes, frames, input and the printed output.
	public static class Engine {
		public static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		internal static List<GameObject> live = new List<GameObject>();
		internal static int pendingLevel = -1;
		static List<Routine> routines = new List<Routine>();
		static bool building;

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public float wake;
		}

		// The renderer: one line for each change a player would see or hear.
		public static void Log(string line) {
			if (!building) {
				Console.WriteLine(line);
			}
		}

		// Takes an object and its children out of the scene, to serve as a prefab.
		public static GameObject Prefab(GameObject go) {
			live.Remove(go);
			foreach (Transform child in go.transform.children) {
				Prefab(child.gameObject);
			}
			return go;
		}

		// One frame: Start, physics, Update, coroutines, then a level load that was asked for.
		public static void Step() {
			Time.time += Time.deltaTime;
			Run(false);
			Physics2D.Step(Time.deltaTime);
			Run(true);
			foreach (Routine r in routines.ToArray()) {
				if (r.owner == null) {
					routines.Remove(r);
				} else if (Time.time >= r.wake) {
					Resume(r);
				}
			}
			if (pendingLevel >= 0) {
				Load(pendingLevel);
			}
		}

		// Start before a behaviour's first frame, then Update each frame, for active objects.
		static void Run(bool update) {
			foreach (GameObject go in live.ToArray()) {
				foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>()) {
					if (go.destroyed || !go.activeInHierarchy) {
						break;
					}
					if (!b.started) {
						b.started = true;
						Send(b, "Start");
					}
					if (update) {
						Send(b, "Update");
					}
				}
			}
		}

		static void Load(int level) {
			pendingLevel = -1;
			foreach (GameObject go in live.ToArray()) {
				go.Remove();
			}
			routines.Clear();
			Application.loadedLevel = level;
			building = true;
			scenes[level]();
			building = false;
			Log("scene " + level + " loaded");
		}

		// A touch at a screen point for one frame, as a phone gives it: pressed, or released.
		public static void Touch(float x, float y, bool down) {
			Input.touch = new Touch { position = new Vector2(x, y), phase = down ? TouchPhase.Began : TouchPhase.Ended };
			Input.touchCount = 1;
			Input.mousePosition = new Vector3(x, y, 0f);
			Input.mouseDown = down;
			Input.mouseUp = !down;
			Step();
			Input.touchCount = 0;
			Input.mouseDown = Input.mouseUp = false;
		}
		public static void Tap(float x, float y) {
			Touch(x, y, true);
			Touch(x, y, false);
		}
		// A key held for one frame.
		public static void Key(string name) {
			Input.keys.Add(name);
			Step();
			Input.keys.Clear();
		}
		public static void Wait(int frames) {
			for (int i = 0; i < frames; i++) {
				Step();
			}
		}

		internal static void StartRoutine(MonoBehaviour owner, IEnumerator body) {
			Routine r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Resume(r);
		}
		static void Resume(Routine r) {
			if (!r.body.MoveNext()) {
				routines.Remove(r);
				return;
			}
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			// Anything else waits for the next frame.
			r.wake = Time.time + (wait == null ? Time.deltaTime / 2f : wait.seconds);
		}

		// Calls a script's message (Awake, Start, Update, OnCollisionEnter2D) where it has one.
		internal static void Send(Component c, string message, params object[] args) {
			MethodInfo m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null) {
				m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
		}
		internal static void SendAll(GameObject go, string message, object arg) {
			foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>()) {
				Send(b, message, arg);
			}
		}
	}
}
