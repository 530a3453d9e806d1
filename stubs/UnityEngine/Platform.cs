// Plain stand-in for the Unity engine (not Unity itself): input, screen, camera, what is seen and heard,
// PlayerPrefs, Application and the Java bridge.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public enum KeyCode { Escape }

	public enum TouchPhase { Began, Ended }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	// Fed for one frame at a time by Engine.Touch and Engine.Key.
	public static class Input {
		public static int touchCount;
		public static Vector3 mousePosition;
		internal static Touch touch;
		internal static bool mouseDown, mouseUp;
		internal static HashSet<string> keys = new HashSet<string>();

		public static Touch GetTouch(int index) {
			return touch;
		}
		public static bool GetKey(string name) {
			return keys.Contains(name);
		}
		public static bool GetKeyDown(KeyCode key) {
			return keys.Contains(key.ToString().ToLower());
		}
		public static bool GetMouseButtonDown(int button) {
			return mouseDown;
		}
		public static bool GetMouseButtonUp(int button) {
			return mouseUp;
		}
	}

	public static class Screen {
		public static int width = 720;
		public static int height = 1280;
	}

	// Orthographic: orthographicSize is half the view's height.
	public class Camera : Component {
		public float orthographicSize = 5f;
		public Color backgroundColor;

		public static Camera main {
			get {
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}
		// Screen pixels, (0, 0) at the bottom left.
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			float h = orthographicSize, w = h * Screen.width / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x * 2f / Screen.width - 1f) * w, c.y + (p.y * 2f / Screen.height - 1f) * h, c.z + p.z);
		}
	}

	// Art is a blank placeholder with a name.
	public class Sprite : Object {
	}

	public class SpriteRenderer : Component {
		Sprite _sprite;

		public Sprite sprite {
			get { return _sprite; }
			set {
				_sprite = value;
				Engine.Log("sprite " + gameObject.name + ": " + value.name);
			}
		}
	}

	public class TextMesh : Component {
		string _text;

		public string text {
			get { return _text; }
			set {
				_text = value;
				Engine.Log("text " + gameObject.name + ": " + value);
			}
		}
	}

	public class AudioSource : Component {
		// The sound's name.
		public string clip;

		public void Play() {
			Engine.Log("sound " + clip);
		}
	}

	// Kept in a small file of key=value lines, so that it outlives the program.
	public static class PlayerPrefs {
		public static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

		static Dictionary<string, string> Read() {
			Dictionary<string, string> prefs = new Dictionary<string, string>();
			if (File.Exists(path)) {
				foreach (string line in File.ReadAllLines(path)) {
					int i = line.IndexOf('=');
					prefs[line.Substring(0, i)] = line.Substring(i + 1);
				}
			}
			return prefs;
		}
		public static bool HasKey(string key) {
			return Read().ContainsKey(key);
		}
		public static int GetInt(string key) {
			string value;
			return Read().TryGetValue(key, out value) ? int.Parse(value) : 0;
		}
		public static void SetInt(string key, int value) {
			Dictionary<string, string> prefs = Read();
			prefs[key] = value.ToString();
			File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Application {
		public static int loadedLevel;
		// Set by Quit; the start ends when it is.
		public static bool quit;

		// The scene is built at the end of the frame.
		public static void LoadLevel(int level) {
			Engine.pendingLevel = level;
		}
		public static void Quit() {
			quit = true;
			Engine.Log("quit");
		}
		// No browser here: the link is printed.
		public static void OpenURL(string url) {
			Engine.Log("open " + url);
		}
	}

	// Stand-in for the Java bridge: the class named is one of this program's own (stubs/), called by name.
	public class AndroidJavaObject {
		object target;

		public AndroidJavaObject(string className, params object[] args) {
			target = Activator.CreateInstance(Type.GetType(className, true), args);
		}
		public void Call(string method, params object[] args) {
			Call<object>(method, args);
		}
		public T Call<T>(string method, params object[] args) {
			return (T)target.GetType().GetMethod(method).Invoke(target, args);
		}
	}
}
