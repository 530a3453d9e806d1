/*
 * Runs one round of a climbing game. Each key press or new touch cancels the bird's motion and
 * pushes it up and to one side. While the bird climbs above y 0 it is held at 0 and the walls,
 * obstacle tiles and bottom background scroll down instead, so new walls spawn higher up and each
 * wall passed adds a point. A collision or a fall below BIRD_MIN_Y sets Utils.isOver. After that,
 * Update spins the bird, shows the game-over box once with the saved best score and a medal,
 * shakes the camera and pans it down.
 */
using UnityEngine;
using System.Collections;

public class BirdController : MonoBehaviour {
	public GameObject guide;
	public GameObject gameOverBox;
	public GameObject cloud;
	public GameObject scoreText;
	public GameObject boxScoreText;
	public GameObject boxBestText;
	public GameObject newIcon;
	public GameObject medal;
	public Sprite[] medals;
	public GameObject[] wallPrefabs;
	public GameObject[] tilePrefabs;
	/// <summary>
	/// Bird position from the last frame in which it was above 0, used to measure how far it
	/// climbed.
	/// </summary>
	private Vector3 prePos;
	/// <summary>
	/// Newest wall; the next one is placed WALL_DISTANCE above it.
	/// </summary>
	private GameObject preWall;
	/// <summary>
	/// X of the next wall, drawn one wall ahead so spawnObs can aim its tiles toward it.
	/// </summary>
	private float randomX;
	private GameObject wallPrefab;
	private GameObject tilePrefab;
	private int score;
	private bool isnew;
	private bool hasShowOver;
	private AudioSource wingSound;
	private AudioSource hitSound;
	private AudioSource gameOverSound;
	private AudioSource scoreSound;
	private static string pre_key = "com.minigame.wingup.highscore";
	/// <summary>
	/// One background color per theme index n, shared with wallPrefabs and tilePrefabs, so this and
	/// tilePrefabs need at least wallPrefabs.Length entries.
	/// </summary>
	private static Color[] COLORS = new Color[] {
			new Color(18f/255f,90f/255f,161f/255f),
			new Color(128f/255f,123f/255f,83f/255f),
			new Color(25f/255f,146f/255f,116f/255f),
			new Color(80f/255f,70f/255f,156f/255f),
			new Color(32f/255f,131f/255f,98f/255f)
		};
	private AndroidJavaObject jo;
	public Camera camera;

	void Awake() {
		// Java-side object that cameraDown asks whether an interstitial ad is loaded and tells to
		// show it.
		jo = new AndroidJavaObject("com.minigame.up.PlayAds");
	}

	// Use this for initialization
	void Start () {
	
		score = 0;
		hasShowOver=false;
		randomX = Utils.getRandomWallX();
		isnew = false;
		Utils.isOver = false;
		prePos = Vector3.zero;
		// Keeps the bird still until the first input.
		this.rigidbody2D.Sleep();
		// The four AudioSources on this object must be in the order wing, hit, game over, score.
		AudioSource[] sounds = this.GetComponents<AudioSource> ();
		wingSound = sounds [0];
		hitSound = sounds [1];
		gameOverSound = sounds [2];
		scoreSound = sounds [3];
		int n = Random.Range(0,wallPrefabs.Length);
		wallPrefab = wallPrefabs [n];
		tilePrefab = tilePrefabs [n];
		camera.backgroundColor=COLORS[n];
	}

	/// <summary>
	/// Update is called every frame, if the MonoBehaviour is enabled.
	/// </summary>
	void Update () {

		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.LoadLevel (0);
			return;		
		}
	
		if (transform.localPosition.y <= -400f) {
			Destroy (gameObject);
			return;		
		}

		// moving
		if (Utils.isOver) {
			if (transform.localPosition.x > Utils.MAX_X) {
				transform.localPosition = new Vector3 (Utils.MAX_X, transform.localPosition.y, transform.localPosition.z);
			}
			if (transform.localPosition.x < -Utils.MAX_X) {
				transform.localPosition = new Vector3 (-Utils.MAX_X, transform.localPosition.y, transform.localPosition.z);
			}
			transform.Rotate (0f, 0f, -Time.deltaTime * 400f);
			showGameOverBox ();
			cameraDown ();
			return;
		}
		//done game over
		if (transform.localPosition.y <= Utils.BIRD_MIN_Y) {
			// dead at bottom background
			hitSound.Play ();
			// Turning off the collider lets the bird fall through everything and stops further
			// collision events.
			gameObject.collider2D.enabled=false;
			Utils.isOver = true;
			return;
		}
		// GetKey is true every frame the key is held. Sleep clears the current velocity, so each
		// frame applies a fresh force of (250000, 980000).
		if (Input.GetKey ("right")) {
			if (guide.activeSelf) {
				guide.SetActive (false);
				// The first input hides the guide and spawns the first wall at START_Y, since
				// preWall is still null.
				preWall=spawnWall();
			}
			transform.localEulerAngles = Vector3.zero;
			wingSound.Play();
			rigidbody2D.Sleep();
			rigidbody2D.AddForce(new Vector2(250f,980f)*1000f);
		}
		if (Input.GetKey ("left")) {
			if (guide.activeSelf) {
				guide.SetActive (false);
				preWall=spawnWall();
			}
			transform.localEulerAngles = new Vector3 (0f,180f,0f);
			wingSound.Play();
			rigidbody2D.Sleep();
			rigidbody2D.AddForce(new Vector2(-250f,980f)*1000f);
		}
		if (Input.touchCount>0) {
			if (Input.GetTouch (0).phase == TouchPhase.Began) {
				if (guide.activeSelf) {
					guide.SetActive (false);
					preWall=spawnWall();
				}
				Vector2 pos = Input.GetTouch(0).position;
				// A touch on the right half goes right. For example, width 720 gives halfWidth
				// 360, so x 400 gives signal 1 and x 200 gives -1.
				float halfWidth = Screen.width/2;
				int signal = pos.x>=halfWidth?1:-1;
				if(signal==1){
					transform.localEulerAngles = Vector3.zero;
				}else{
					transform.localEulerAngles = new Vector3 (0f,180f,0f);
				}
				wingSound.Play();
				rigidbody2D.Sleep();
				rigidbody2D.AddForce(new Vector2(250f*signal,980f)*1000f);
			}
		}
		if (transform.localPosition.y > 0) {
			// The world scrolls at twice the climb. For example, a bird at 3 with prePos.y 0 moves
			// every wall down by 6, then snaps back to 0.
			float del_y=transform.localPosition.y-prePos.y;
			if(del_y>0){
				updateWalls(del_y*2f);
				if(preWall!=null){
					// Once the newest wall has dropped to 105 or lower, the next one is spawned
					// 105 above it.
					if(preWall.transform.localPosition.y<=Utils.WALL_DISTANCE){
						preWall=spawnWall();
					}
				}
				transform.localPosition = new Vector3 (transform.localPosition.x, 0f, transform.localPosition.z);
			}
			prePos=transform.localPosition;
		}
		// Keeps the bird within ±53 horizontally.
		if (transform.localPosition.x > Utils.MAX_X) {
			transform.localPosition = new Vector3 (Utils.MAX_X, transform.localPosition.y, transform.localPosition.z);
		}
		if (transform.localPosition.x < -Utils.MAX_X) {
			transform.localPosition = new Vector3 (-Utils.MAX_X, transform.localPosition.y, transform.localPosition.z);
		}
	
	}

	/// <summary>
	/// Raises the collision2 d event.
	/// </summary>
	/// <param name="other">Other.</param>
	void OnCollisionEnter2D(Collision2D other){
		// dead
		if (other.gameObject.tag == "Wall" || other.gameObject.tag=="BackgroundBottom") {
			// Uses the same death path as falling below BIRD_MIN_Y in Update.
			hitSound.Play();
			gameObject.collider2D.enabled=false;
			Utils.isOver = true;
		}
	}

	/// <summary>
	/// Inits the game over box.
	/// </summary>
	private void initGameOverBox(){
		// Runs after updateBestScore, so the best score already includes this round.
		int hscore = PlayerPrefs.GetInt (pre_key);
		boxScoreText.GetComponent<TextMesh> ().text = string.Empty+score;
		boxBestText.GetComponent<TextMesh> ().text = string.Empty+hscore;
		if (isnew) {
			newIcon.SetActive(true);
		}
		// Score 0–4 shows no medal, 5–10 shows medals[0], 11–15 shows [1], 16–50 shows [2], and
		// above 50 shows [3]. For example, 12 shows medals[1]; medals needs four entries.
		if (score < 5) {
			medal.SetActive(false);		
		} else if (score <= 10) {
			medal.SetActive(true);		
			medal.GetComponent<SpriteRenderer>().sprite=medals[0];
		} else if(score <= 15){
			medal.SetActive(true);		
			medal.GetComponent<SpriteRenderer>().sprite=medals[1];
		} else if(score <= 50){
			medal.SetActive(true);		
			medal.GetComponent<SpriteRenderer>().sprite=medals[2];
		} else{
			medal.SetActive(true);		
			medal.GetComponent<SpriteRenderer>().sprite=medals[3];
		}
	}

	/// <summary>
	/// Shows the game over box.
	/// </summary>
	private void showGameOverBox(){
		// Update calls this every frame after death; the activeSelf check makes the body run once
		// per round.
		if (!gameOverBox.activeSelf) {
			Destroy(GameObject.FindGameObjectWithTag("BackgroundBottom"));
			updateBestScore();
			initGameOverBox();
			gameOverBox.SetActive(true);
			shake();		
			// Counts finished rounds. cameraDown shows an ad and resets the count once it reaches
			// SHOW_ADS_COUNT (4).
			Utils.showAdsCount ++;
		}
	}

	/// <summary>
	/// Updates the walls.
	/// </summary>
	/// <param name="del_y">Del y.</param>
	private void updateWalls(float del_y){
		GameObject[] walls = GameObject.FindGameObjectsWithTag ("WallFull");
		GameObject[] obss = GameObject.FindGameObjectsWithTag ("Obs");
		GameObject background = GameObject.FindGameObjectWithTag ("BackgroundBottom");
		foreach (GameObject wall in walls) {
			wall.transform.Translate(new Vector3(0,-del_y,0));
			WallController wallController=wall.GetComponent<WallController>();
			// hasAddScore gives one point per wall, awarded once the wall's y is at or below the
			// bird's y.
			if(wallController!=null && !wallController.hasAddScore){
				if(wall.transform.localPosition.y <= this.transform.localPosition.y){
					wallController.hasAddScore = true;
					scoreSound.Play();
					score ++;
					updateScoreText();
				}
			}
		}
		//update obs
		foreach (GameObject obs in obss) {
			obs.transform.Translate(new Vector3(0,-del_y,0));		
		}
		if (background != null) {
			background.transform.Translate(new Vector3(0,-del_y,0));		
		}
	}

	/// <summary>
	/// Updates the best score.
	/// </summary>
	private void updateBestScore(){
		// The first saved score is stored without being marked as new.
		if (!PlayerPrefs.HasKey (pre_key)) {
			PlayerPrefs.SetInt(pre_key,score);
			return;		
		}
		float hscore = PlayerPrefs.GetInt (pre_key);
		if (score > hscore) {
			isnew=true;
			PlayerPrefs.SetInt(pre_key,score);		
		}
	}

	/// <summary>
	/// Updates the score text.
	/// </summary>
	private void updateScoreText(){
		scoreText.GetComponent<TextMesh> ().text = string.Empty+score;
	}

	/// <summary>
	/// Spawns the wall.
	/// </summary>
	private GameObject spawnWall(){
		GameObject wall=null;
		// The first wall goes at y 111 and each later one 105 above the previous, with z -1
		// drawing it in front.
		if (this.preWall == null) {
			Vector3 pos=new Vector3(randomX,Utils.START_Y,-1f);//-1f depth
			wall=(GameObject)Instantiate(wallPrefab,pos,wallPrefab.transform.rotation);
		} else {
			Vector3 pos=new Vector3(randomX,preWall.transform.localPosition.y+Utils.WALL_DISTANCE,-1f);//-1f depth
			wall=(GameObject)Instantiate(wallPrefab,pos,wallPrefab.transform.rotation);
		}
		// Drawn now so spawnObs can use it as the next wall's x.
		randomX=Utils.getRandomWallX();
		spawnObs (wall);
		return wall;
	}
	private void spawnObs(GameObject wall){
		// Tiles go between this wall and where the next wall will be; randomPos returns them with
		// z 0.
		Vector3 pos2 =new Vector3(randomX, wall.transform.localPosition.y+Utils.WALL_DISTANCE, -2f);
		Vector3[] positions=Utils.randomPos(wall.transform.localPosition,pos2);
		foreach (Vector3 pos in positions) {
			Instantiate(tilePrefab,pos,tilePrefab.transform.rotation);		
		}
	}


	/// <summary>
	/// Waits 0.5 s, then keeps the camera and cloud at a fixed offset from the falling bird until
	/// the camera is at or below -200. It then pins the camera at -200 and plays the game-over
	/// sound once.
	/// </summary>
	IEnumerator showOverBoxSchedule(){		
		yield return new WaitForSeconds(0.5f);
		float del_y=camera.transform.localPosition.y-this.transform.localPosition.y;
		while (camera.transform.localPosition.y > Utils.GAME_OVER_BOX_Y) {
			camera.transform.localPosition = new Vector3 (0, transform.localPosition.y + del_y, -120f);
			cloud.transform.localPosition=new Vector3 (0, transform.localPosition.y + del_y,0);
			yield return Time.time;
		}
		camera.transform.localPosition=new Vector3 (camera.transform.localPosition.x, Utils.GAME_OVER_BOX_Y, camera.transform.localPosition.z);
		if (!hasShowOver) {
			hasShowOver=true;
			gameOverSound.Play ();		
		}
	}

	/// <summary>
	/// Cameras the down.
	/// </summary>
	private void cameraDown(){
		StartCoroutine (showOverBoxSchedule());
		// The ad is shown only if one has finished loading; otherwise this count of four rounds is
		// skipped.
		if (Utils.showAdsCount >= Utils.SHOW_ADS_COUNT) {
			Utils.showAdsCount=0;
			if(jo.Call<bool>("isInterstitialLoaded")){
				jo.Call("displayInterstitial");		
			}		
		}
	}


	/// <summary>
	/// Ten full sine cycles, starting 2.5 wide and halving each cycle: 2.5, 1.25, 0.625 and so on.
	/// </summary>
	private float startingShakeDistance = 2.5f;
	private float decreasePercentage = 0.5f;
	private float shakeSpeed = 150.0f;
	private int numberOfShakes = 10; 

	IEnumerator cameraShake(){
		float hitTime = Time.time;
		float originalPosition = camera.transform.localPosition.x;
		int shake = numberOfShakes;
		float shakeDistance = startingShakeDistance;
		while(shake > 0) {
			// One cycle ends when the timer passes 2π, after about 2π/150 ≈ 0.042 s; the clock
			// then restarts and the amplitude halves.
			float timer = (Time.time - hitTime) * shakeSpeed;
			float x = originalPosition + (Mathf.Sin(timer) * shakeDistance);
			camera.transform.localPosition = new Vector3(x, camera.transform.localPosition.y, camera.transform.localPosition.z);
			if(timer > Mathf.PI * 2) {
				hitTime = Time.time; 
				shakeDistance *= decreasePercentage;	
				shake--;
			}
			yield return Time.time;
		}
		// Restores the camera's x from before the shake.
		camera.transform.localPosition = new Vector3(originalPosition, camera.transform.localPosition.y, camera.transform.localPosition.z);
	}
	/// <summary>
	/// Shake this instance.
	/// </summary>
	private void shake(){
		StartCoroutine (cameraShake ());
	}

}
