// The start: does the engine's part. It builds the two scenes in code, as their scene files would hold
// them (art is a blank placeholder), loads the menu, then steps the frames for each typed command.
using System;
using System.Globalization;
using UnityEngine;

public static class Program {

	public static void Main() {
		Register();
		Application.LoadLevel(0);
		Engine.Step();
		string line;
		while (!Application.quit && (line = Console.ReadLine()) != null) {
			Run(line);
		}
	}

	public static void Register() {
		Engine.scenes[0] = BuildMenu;
		Engine.scenes[1] = BuildGame;
	}

	// One typed command: "tap X Y" (screen pixels), "left", "right", "back" or "wait N" (frames).
	public static void Run(string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string command = words.Length > 0 ? words[0] : "";
		if (command == "tap") {
			Engine.Tap(Number(words, 1), Number(words, 2));
		} else if (command == "left" || command == "right") {
			Engine.Key(command);
		} else if (command == "back") {
			Engine.Key("escape");
		} else if (command == "wait") {
			Engine.Wait((int)Number(words, 1));
		} else {
			Console.WriteLine("commands: tap X Y, left, right, back, wait N");
			return;
		}
		Status();
	}

	static float Number(string[] words, int i) {
		float value;
		return i < words.Length && float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 1f;
	}

	// The renderer's line after each command: where the bird is and where each wall's gap is.
	static void Status() {
		GameObject bird = GameObject.FindGameObjectWithTag("Player");
		if (bird == null) {
			return;
		}
		string line = "bird " + Point(bird.transform.localPosition) + "  gaps";
		foreach (GameObject wall in GameObject.FindGameObjectsWithTag("WallFull")) {
			line += " " + Point(wall.transform.localPosition);
		}
		Console.WriteLine(line);
	}

	static string Point(Vector3 p) {
		return string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0})", p.x, p.y);
	}

	static GameObject Make(string name, Transform parent, float x, float y, string tag = "Untagged") {
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	static GameObject Box(string name, Transform parent, float x, float y, float width, float height, string tag = "Untagged") {
		GameObject go = Make(name, parent, x, y, tag);
		go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
		return go;
	}

	static GameObject Text(string name, Transform parent, float x, float y, string text) {
		GameObject go = Make(name, parent, x, y);
		go.AddComponent<TextMesh>().text = text;
		return go;
	}

	static void Sound(GameObject go, string clip) {
		go.AddComponent<AudioSource>().clip = clip;
	}

	// The camera at (0, 0, -120), half as high as START_Y: walls spawn at its top edge.
	static Camera MakeCamera() {
		GameObject go = Make("camera", null, 0f, 0f, "MainCamera");
		go.transform.localPosition = new Vector3(0f, 0f, -120f);
		Camera camera = go.AddComponent<Camera>();
		camera.orthographicSize = Utils.START_Y;
		return camera;
	}

	static void BuildMenu() {
		MakeCamera();
		GameObject menu = Make("menu", null, 0f, 0f);
		Sound(menu, "click");
		MenuController controller = menu.AddComponent<MenuController>();
		controller.start = Box("start", null, 0f, 0f, 24f, 12f);
		controller.rate = Box("rate", null, -30f, -40f, 24f, 12f);
		controller.other = Box("other", null, 30f, -40f, 24f, 12f);
	}

	static void BuildGame() {
		GameObject bird = Box("bird", null, 0f, -40f, 8f, 8f, "Player");
		// A tap lifts the bird about 49 and it falls back in about a second.
		Rigidbody2D body = bird.AddComponent<Rigidbody2D>();
		body.mass = 200f;
		body.gravityScale = 10f;
		foreach (string clip in new string[] { "wing", "hit", "gameover", "score" }) {
			Sound(bird, clip);
		}
		BirdController controller = bird.AddComponent<BirdController>();
		controller.camera = MakeCamera();
		controller.guide = Make("guide", null, 0f, 20f);
		controller.cloud = Make("cloud", null, 0f, 0f);
		controller.scoreText = Text("score", null, 0f, 90f, "0");
		// The floor's top is at BIRD_MIN_Y.
		Box("floor", null, 0f, Utils.BIRD_MIN_Y - 15f, 200f, 30f, "BackgroundBottom");
		// Each wall: two pieces that leave a gap 40 wide round the root's x.
		controller.wallPrefabs = new GameObject[5];
		controller.tilePrefabs = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			GameObject wall = Make("wall" + i, null, 0f, 0f, "WallFull");
			wall.AddComponent<WallController>();
			Box("wall", wall.transform, -60f, 0f, 80f, 6f, "Wall");
			Box("wall", wall.transform, 60f, 0f, 80f, 6f, "Wall");
			controller.wallPrefabs[i] = Engine.Prefab(wall);
			controller.tilePrefabs[i] = Engine.Prefab(Make("tile" + i, null, 0f, 0f, "Obs"));
		}
		controller.medals = new Sprite[4];
		string[] medals = { "bronze", "silver", "gold", "platinum" };
		for (int i = 0; i < 4; i++) {
			controller.medals[i] = new Sprite { name = medals[i] };
		}
		GameObject box = Make("gameOverBox", null, 0f, Utils.GAME_OVER_BOX_Y);
		Sound(box, "click");
		GameOverController buttons = box.AddComponent<GameOverController>();
		buttons.retry = Box("retry", box.transform, -30f, -40f, 24f, 12f);
		buttons.rate = Box("rate", box.transform, 30f, -40f, 24f, 12f);
		buttons.menu = Box("menu", box.transform, 0f, -65f, 24f, 12f);
		controller.boxScoreText = Text("boxScore", box.transform, 20f, 20f, "0");
		controller.boxBestText = Text("boxBest", box.transform, 20f, 5f, "0");
		controller.newIcon = Make("new", box.transform, 40f, 5f);
		controller.newIcon.SetActive(false);
		controller.medal = Make("medal", box.transform, -25f, 12f);
		controller.medal.AddComponent<SpriteRenderer>();
		controller.medal.SetActive(false);
		controller.gameOverBox = box;
		box.SetActive(false);
	}
}
