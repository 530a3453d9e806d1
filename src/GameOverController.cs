using UnityEngine;

public class GameOverController : MonoBehaviour {

	public GameObject retry;
	public GameObject rate;
	public GameObject menu;
	private Vector3 retryPos;
	private Vector3 ratePos;
	private Vector3 menuPos;
	private GameObject selectedObj;
	private AudioSource clickSound;

	// Use this for initialization
	void Start () {
		retryPos = retry.transform.localPosition;
		ratePos = rate.transform.localPosition;
		menuPos = menu.transform.localPosition;
		clickSound = GetComponent<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update () {

		// Back returns to scene 0, the menu.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.LoadLevel (0);
			return;		
		}

		// Pressing nudges the first hit collider by (0.5, -0.5) to look pressed and remembers it
		// as the selection; a press on no collider clears it.
		if (Input.GetMouseButtonDown(0))
		{
			selectedObj = null;
			Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			RaycastHit2D[] hits = Physics2D.RaycastAll(mousePosition,Vector2.zero);
			foreach (RaycastHit2D hit in hits) {
				if(hit.collider != null){
					hit.collider.gameObject.transform.Translate(0.5f,-0.5f,0f);
					selectedObj = hit.collider.gameObject;
					return;
				}
			}
		}
		else if (Input.GetMouseButtonUp(0)) {
			retry.transform.localPosition = retryPos;
			rate.transform.localPosition = ratePos;
			menu.transform.localPosition = menuPos;
			Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			RaycastHit2D[] hits = Physics2D.RaycastAll(mousePosition,Vector2.zero);
			foreach (RaycastHit2D hit in hits) {
				if(hit.collider != null){
					if(hit.collider.gameObject==retry && selectedObj==retry){
						onRetryClick();
						return;
					}else if(hit.collider.gameObject==rate && selectedObj==rate){
						onRateClick();
						return;
					}else if(hit.collider.gameObject==menu && selectedObj==menu){
						onMenuClick();
						return;
					}
				}
			}
		}
	
	}

	/// <summary>
	/// On the retry click.
	/// </summary>
	private void onRetryClick(){
		clickSound.Play ();
		// Reloading the current scene restarts the game and its Start setup.
		Application.LoadLevel(Application.loadedLevel);
	}
	/// <summary>
	/// On the rate click.
	/// </summary>
	private void onRateClick(){
		clickSound.Play ();
		RateUtils.Rate ();
	}
	/// <summary>
	/// On the menu click.
	/// </summary>
	private void onMenuClick(){
		clickSound.Play ();
		Application.LoadLevel(0);
	}

}
