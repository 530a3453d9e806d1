/*
 * Drives the game through the start's typed commands and the engine's frames, then checks the
 * printed renderer lines, object positions and saved prefs. Each test gets a fresh instance whose
 * constructor captures the console, points PlayerPrefs at a new temporary file and resets shared
 * statics. Tests run one at a time because the engine, the console and those statics belong to the
 * whole process. Load builds a scene and finds the bird. Begin, Rise, Crash and Play move the bird
 * by hand, and Retry taps the box's retry button and picks up the new bird.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// What the game does, through the scripts in src/, in the scenes the start builds, with the start's typed commands
// at the README's screen points.
public class GameTests {
	/// <summary>
	/// Every Engine.Log line lands here, so Count can check what a player would have seen or heard.
	/// </summary>
	StringWriter output = new StringWriter();
	/// <summary>
	/// Null in the menu scene. After a scene reload it equals null, because a destroyed object
	/// compares equal to null.
	/// </summary>
	BirdController bird;

	public GameTests() {
		Console.SetOut(output);
		// A new file per test, so a best score saved by one test never reaches another.
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid());
		// The interstitial count is static and outlives scene loads, so it must be reset here.
		Utils.showAdsCount = 0;
		Application.quit = false;
		Program.Register();
	}

	/// <summary>
	/// The level only loads at the end of a frame, so one Step is needed before the bird can be
	/// found.
	/// </summary>
	void Load(int level) {
		Application.LoadLevel(level);
		Engine.Step();
		bird = UnityEngine.Object.FindObjectOfType<BirdController>();
	}

	/// <summary>
	/// Trim strips the '\r' that WriteLine may leave before '\n'.
	/// </summary>
	int Count(string line) {
		return output.ToString().Split('\n').Count(l => l.Trim() == line);
	}

	// The first tap, then the bird held still so that the test moves it.
	void Begin() {
		Program.Run("tap 360 640");
		// Sleep stops gravity, so the test alone moves the bird. A new contact wakes it again.
		bird.rigidbody2D.Sleep();
	}

	// The bird put at height y: a rise from 0 scrolls the world by 2y.
	void Rise(float y) {
		bird.transform.localPosition = new Vector3(0f, y, 0f);
		Engine.Step();
	}

	void Crash(string tag) {
		// Putting the bird on the tagged object's world position makes the two boxes overlap in
		// the next physics step.
		bird.transform.localPosition = GameObject.FindGameObjectWithTag(tag).transform.position;
		Engine.Step();
	}

	// A game that passes the given number of walls, crashes and brings the camera down to the box.
	void Play(int walls) {
		Begin();
		for (int i = 0; i < walls; i++) {
			// The walls are 105 apart, so a rise of 52.5 scrolls the world past exactly one wall.
			Rise(52.5f);
		}
		Crash("Wall");
		// 200 frames of 0.02 s give 4 s for the crash, the fall and the camera's move down to the
		// box.
		Engine.Wait(200);
	}

	// Retry on the box: scene 1 anew.
	void Retry() {
		// The camera ends at GAME_OVER_BOX_Y and retry sits at (-30, -40) inside the box, so the
		// menu's screen point for rate hits retry here.
		Program.Run("tap 187 409");
		bird = UnityEngine.Object.FindObjectOfType<BirdController>();
	}

	[Fact]
	public void MenuStartsRatesOpensOtherGamesAndQuits() {
		Load(0);
		MenuController menu = UnityEngine.Object.FindObjectOfType<MenuController>();
		// START_Y is 111 here: a wall spawned at START_Y sits at 107 after a scroll of 4. With
		// half-height 111 and half-width 111 × 720 / 1280 ≈ 62.4, pixel (187, 409) maps to about
		// (-30, -40), the rate button, and (533, 409) maps to (30, -40).
		Program.Run("tap 187 409");
		Program.Run("tap 533 409");
		Assert.Equal(1, Count("open " + RateUtils.RateUrl));
		Assert.Equal(1, Count("open " + RateUtils.OtherGamesUrl));

		// The press lands on start at (0, 0) and nudges it. The release lands elsewhere, so the
		// button springs back and nothing opens.
		Engine.Touch(360, 640, true);
		Assert.Equal(new Vector3(0.5f, -0.5f, 0f), menu.start.transform.localPosition);
		Engine.Touch(187, 409, false);
		Assert.Equal(Vector3.zero, menu.start.transform.localPosition);
		Assert.Equal(1, Count("open " + RateUtils.RateUrl));
		Assert.Equal(0, Application.loadedLevel);

		Program.Run("tap 360 640");
		Assert.Equal(1, Application.loadedLevel);
		Load(0);
		Program.Run("back");
		Assert.True(Application.quit);
	}

	[Fact]
	public void FirstTapSpawnsWallAndTapsOrKeysTurnAndLiftTheBird() {
		Load(1);
		Engine.Wait(10);
		Assert.Equal(-40f, bird.transform.localPosition.y);

		Program.Run("tap 600 640");
		Assert.False(bird.guide.activeSelf);
		GameObject wall = Assert.Single(GameObject.FindGameObjectsWithTag("WallFull"));
		Assert.Equal(Utils.START_Y, wall.transform.localPosition.y);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Obs").Length);
		Assert.Equal(Vector3.zero, bird.transform.localEulerAngles);
		Assert.True(bird.rigidbody2D.velocity.x > 0f && bird.rigidbody2D.velocity.y > 0f);

		Program.Run("tap 100 640");
		Assert.Equal(180f, bird.transform.localEulerAngles.y);
		Assert.True(bird.rigidbody2D.velocity.x < 0f && bird.rigidbody2D.velocity.y > 0f);
		Program.Run("right");
		Assert.Equal(Vector3.zero, bird.transform.localEulerAngles);
		Program.Run("left");
		Program.Run("wait 1");
		Assert.Equal(180f, bird.transform.localEulerAngles.y);
		Assert.True(bird.rigidbody2D.velocity.x < 0f && bird.rigidbody2D.velocity.y > 0f);
		Assert.Single(GameObject.FindGameObjectsWithTag("WallFull"));

		bird.transform.localPosition = new Vector3(80f, -40f, 0f);
		Engine.Step();
		Assert.Equal(Utils.MAX_X, bird.transform.localPosition.x);
		bird.transform.localPosition = new Vector3(-80f, -40f, 0f);
		Engine.Step();
		Assert.Equal(-Utils.MAX_X, bird.transform.localPosition.x);
	}

	[Fact]
	public void RiseScrollsWorldByTwiceAndPassedWallScoresOnce() {
		Load(1);
		Begin();
		GameObject first = GameObject.FindGameObjectWithTag("WallFull");
		GameObject tile = GameObject.FindGameObjectWithTag("Obs");
		GameObject floor = GameObject.FindGameObjectWithTag("BackgroundBottom");
		float tileY = tile.transform.localPosition.y;

		// The bird is reset to 0 and the world scrolls by 4.
		Rise(2f);
		Assert.Equal(0f, bird.transform.localPosition.y);
		Assert.Equal(107f, first.transform.localPosition.y);
		Assert.Equal(tileY - 4f, tile.transform.localPosition.y, 3);
		Assert.Equal(Utils.BIRD_MIN_Y - 19f, floor.transform.localPosition.y, 3);
		Assert.Single(GameObject.FindGameObjectsWithTag("WallFull"));

		Rise(1f);
		GameObject[] walls = GameObject.FindGameObjectsWithTag("WallFull");
		Assert.Equal(2, walls.Length);
		// The first wall has reached 105, and the next one spawns 105 above it.
		Assert.Equal(210f, walls[1].transform.localPosition.y);

		Rise(60f);
		Rise(1f);
		Assert.Equal("1", bird.scoreText.GetComponent<TextMesh>().text);
		Assert.Equal(1, Count("sound score"));
	}

	[Fact]
	public void FallCrashesAndCameraFollowsBirdDownToTheBox() {
		Load(1);
		Program.Run("tap 360 640");
		Program.Run("wait 250");
		Assert.Equal(1, Count("sound hit"));
		// A plain reference check would miss this: only the overloaded == treats a destroyed bird
		// as null.
		Assert.True(bird == null);
		Assert.Null(GameObject.FindGameObjectWithTag("BackgroundBottom"));
		Assert.Equal(Utils.GAME_OVER_BOX_Y, Camera.main.transform.localPosition.y);
		Assert.Equal(1, Count("sound gameover"));
		Assert.Equal(1, Count("show gameOverBox"));
		Assert.Equal(1, Count("text boxScore: 0"));
	}

	[Theory]
	[InlineData("Wall")]
	[InlineData("BackgroundBottom")]
	public void TouchingWallOrFloorEndsTheRun(string tag) {
		Load(1);
		Begin();
		Crash(tag);
		Assert.True(Utils.isOver);
		Assert.False(bird.gameObject.collider2D.enabled);
		Assert.Equal(1, Count("sound hit"));
	}

	[Fact]
	public void BestScoreIsKeptAndNewShowsOnlyWhenBeaten() {
		Load(1);
		Play(3);
		Assert.Equal("3", bird.boxScoreText.GetComponent<TextMesh>().text);
		Assert.Equal("3", bird.boxBestText.GetComponent<TextMesh>().text);
		Assert.False(bird.newIcon.activeSelf);

		Retry();
		Play(5);
		Assert.Equal("5", bird.boxScoreText.GetComponent<TextMesh>().text);
		Assert.True(bird.newIcon.activeSelf);

		Retry();
		Play(2);
		Assert.Equal("5", bird.boxBestText.GetComponent<TextMesh>().text);
		Assert.False(bird.newIcon.activeSelf);
		Assert.Equal(5, PlayerPrefs.GetInt("com.minigame.wingup.highscore"));
	}

	[Theory]
	[InlineData(4, null)]
	[InlineData(5, "bronze")]
	[InlineData(11, "silver")]
	[InlineData(16, "gold")]
	[InlineData(51, "platinum")]
	public void MedalFollowsTheScoreBand(int walls, string medal) {
		Load(1);
		Play(walls);
		Assert.Equal(medal != null, bird.medal.activeSelf);
		if (medal != null) {
			Assert.Equal(medal, bird.medal.GetComponent<SpriteRenderer>().sprite.name);
		}
	}

	[Fact]
	public void BoxRetriesRatesGoesToMenuAndBackLeaves() {
		Load(1);
		Play(1);
		Program.Run("tap 533 409");
		Assert.Equal(1, Count("open " + RateUtils.RateUrl));
		Program.Run("tap 187 409");
		Assert.Equal(2, Count("scene 1 loaded"));
		// One frame runs in the reloaded scene before isOver is read.
		Engine.Step();
		Assert.False(Utils.isOver);

		Load(1);
		Play(1);
		// (360, 265) maps to (0, -65) relative to the camera, which is the box's menu button.
		Program.Run("tap 360 265");
		Assert.Equal(0, Application.loadedLevel);

		Load(1);
		Play(1);
		Program.Run("back");
		Assert.Equal(0, Application.loadedLevel);

		Load(1);
		Program.Run("back");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void InterstitialShowsOnTheFourthGameOverAcrossRetries() {
		Load(1);
		for (int game = 1; game <= 4; game++) {
			Play(0);
			Assert.Equal(game == 4 ? 1 : 0, Count("ad: interstitial shown"));
			Retry();
		}
	}

	[Fact]
	public void WallBelowMinusStartYIsRemoved() {
		Load(1);
		Begin();
		GameObject first = GameObject.FindGameObjectWithTag("WallFull");
		// The two rises scroll 222, twice START_Y, carrying the first wall from 111 to -111. The
		// final 0.5 rise scrolls 1 more and removes it.
		Rise(55.5f);
		Rise(55.5f);
		Assert.Equal(-Utils.START_Y, first.transform.localPosition.y);
		Assert.False(first == null);
		Rise(0.5f);
		Assert.True(first == null);
	}
}
