/*
 * Holds static state and tuning values shared by the controllers. isOver marks a finished round
 * and showAdsCount counts rounds toward an ad; being static, both outlive scene reloads.
 */
using UnityEngine;

[System.Serializable]
public class Utils {

	public static bool isOver;
	public static int showAdsCount;
	public static float START_Y=111f;
	public static float WALL_DISTANCE = 105f;
	public static float GAME_OVER_BOX_Y = -200f;
	public static float MAX_X = 53f;
	public static float BIRD_MIN_Y = -95f;
	public static int SHOW_ADS_COUNT = 4;

	public static float getRandomWallX(){
		return Random.Range (-23f, 23f);
	}

	/// <summary>
	/// Randoms the position.
	/// </summary>
	/// <returns>The position.</returns>
	/// <param name="pos1">Position1.</param>
	/// <param name="pos2">Position2.</param>
	public static Vector3[] randomPos(Vector3 pos1, Vector3 pos2){
		float RADIUS = 17f;
		float x1 = pos1.x;
		float y1 = pos1.y;
		float x2 = pos2.x;
		float y2 = pos2.y;
		// Tiles sit at one quarter and three quarters of the way between the walls, with x
		// jittered by ±17. For example, (0,111) to (20,216) gives y 137.25 with x in [-12,22] and
		// y 189.75 with x in [-2,32].
		float dy = (y2 - y1) / 4;
		float dx = (x2 - x1) / 4;
		float x_o1 = Random.Range(dx*1+x1-RADIUS,dx*1+x1+RADIUS);
		float x_o2 = Random.Range(dx*3+x1-RADIUS,dx*3+x1+RADIUS);
		return new Vector3[] {new Vector3 (x_o1, dy * 1 + y1, 0f),new Vector3 (x_o2, dy * 3 + y1, 0f)};
	}
}
