using UnityEngine;

public class WallController : MonoBehaviour {

	private bool _hasAddScore;
	// Update is called once per frame
	void Update () {
		// The removal height mirrors the spawn height START_Y, so walls are deleted once they are
		// as far below as they started above.
		if (transform.localPosition.y < -Utils.START_Y) {
			Destroy(gameObject);
		}
	}
	public bool hasAddScore {
		get{ return _hasAddScore; }
		set{ _hasAddScore = value; }
	}
}
