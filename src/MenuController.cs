using UnityEngine;

public class MenuController : MonoBehaviour {

	public GameObject start;
	public GameObject rate;
	public GameObject other;
	private Vector3 startPos;
	private Vector3 ratePos;
	private Vector3 otherPos;
	private GameObject selectedObj;
	private AudioSource clickSound;

	// Use this for initialization
	void Start () {
		startPos = start.transform.localPosition;
		ratePos = rate.transform.localPosition;
		otherPos = other.transform.localPosition;
		clickSound = GetComponent<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update () {

		// Back on the menu exits the app; in the game scenes it returns here instead.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.Quit();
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
			start.transform.localPosition = startPos;
			rate.transform.localPosition = ratePos;
			other.transform.localPosition = otherPos;
			Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			RaycastHit2D[] hits = Physics2D.RaycastAll(mousePosition,Vector2.zero);
			foreach (RaycastHit2D hit in hits) {
				if(hit.collider != null){
					if(hit.collider.gameObject==start && selectedObj==start){
						// Start
						onStartClick();
						return;
					}else if(hit.collider.gameObject==rate && selectedObj==rate){
						onRateClick();
						return;
					}else if(hit.collider.gameObject==other && selectedObj==other){
						// Developer
						onOtherClick();
						return;
					}
				}
			}
		}
	
	}

	/// <summary>
	/// On the start click.
	/// </summary>
	private void onStartClick(){
		clickSound.Play ();
		// Scene 1 is the game scene.
		Application.LoadLevel(1);
	}
	/// <summary>
	/// On the rate click.
	/// </summary>
	private void onRateClick(){
		clickSound.Play ();
		RateUtils.Rate ();
	}
	/// <summary>
	/// On the other click.
	/// </summary>
	private void onOtherClick(){
		clickSound.Play ();
		RateUtils.OtherGames ();
	}

}
