/*
 * Shows the distance run, or the distance left, and moves a marker along a progress bar. Start
 * reads the chapter, level and stage from GameData and looks up that stage's completion distance
 * in LevelController. FixedUpdate then reads PlayerController.runDistance each physics step to
 * update the label and the marker.
 */
using UnityEngine;

public class DistanceIndicator : MonoBehaviour {

	public GameObject gameData;
	public GameObject levelController;
	public GameObject objPlayer;
	public GameObject indicatorPoint;
	public GameObject indicatorBar;
	public GameObject indicatorLabel;
	public bool isEndless;
	public int chapter;
	public int level;
	public int stage;
	public float levelDist;
	public float currDist;
	public float pointPos;
	
	private void Awake() {
		gameData = GameObject.FindGameObjectWithTag ("Game Data");
	}

	// Use this for initialization
	private void Start () {
		isEndless = gameData.GetComponent<GameData>().isEndless;
		chapter = gameData.GetComponent<GameData>().chapter;
		level = gameData.GetComponent<GameData>().level;
		stage = gameData.GetComponent<GameData>().stage;
		
		// Five stages per level are flattened into one column and the chapter picks the row. For
		// example, level 2, stage 3 gives column 8.
		levelDist = levelController.GetComponent<LevelController>().completionDistance[chapter,(level-1)*5+stage];
		
		// A zero distance hides the marker and the bar, and FixedUpdate then skips positioning the
		// marker.
		if(levelDist == 0) {
			indicatorPoint.gameObject.SetActiveRecursively(false);
			indicatorBar.gameObject.SetActiveRecursively(false);
		}
	}
	
	private void FixedUpdate () {
		currDist = objPlayer.GetComponent<PlayerController>().runDistance;
		if(isEndless) {
			// Run distance is halved for display, so a runDistance of 250 shows as 125.0m.
			indicatorLabel.GetComponent<tk2dTextMesh>().text = (currDist/2).ToString("f1")+"m";
		} else {
			// The remaining distance is clamped at zero once the player passes the goal.
			float remain = (levelDist - currDist)/2;
			if(remain < 0) {
				remain = 0;
			}
			indicatorLabel.GetComponent<tk2dTextMesh>().text = remain.ToString("f1")+"m";
		}
		indicatorLabel.GetComponent<tk2dTextMesh>().Commit();
		
		if(levelDist > 0) {
			// The marker climbs from 0 to 200 local units. For example, 150 of 300 gives 100, and
			// the value is capped at 200 past the goal.
			pointPos = currDist/levelDist*200;
			if(pointPos > 200) {
				pointPos = 200;
			}
			indicatorPoint.transform.localPosition = new Vector3(indicatorPoint.transform.localPosition.x,pointPos,0);
		}
	}
}
