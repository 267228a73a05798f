/*
 * Drives a test run: it initializes the background manager and music for GameLevel, then every 0.1
 * s adds CatLenght to the height and asks the camera's CameraMoveTest to rise 0.4 at 3 units per
 * second until GameHeight is reached.
 */
using UnityEngine;

public class BackgroundManagerTestScript : MonoBehaviour {
	public GameObject BackgroundManager;
	public int GameLevel=5;
	public float GameHeight=220f;
	public float CatLenght=2.75f;
	public BackgroundMusicManager musicManager;
	
	private BackgroundManagerController backgroundManagerController;
	private float currentHeight;
	private float previousTime;
	private CameraMoveTest cameraTest;
	private float targetCameraY;
	
	// Use this for initialization
	void Start () {
		backgroundManagerController=BackgroundManager.GetComponent<BackgroundManagerController>();
		backgroundManagerController.InitBackgroundManager(GameLevel,GameHeight);
		this.musicManager.InitBackgroundMusic(GameLevel);
		currentHeight=0;
		targetCameraY=Camera.main.transform.position.y;
		cameraTest=Camera.main.GetComponent<CameraMoveTest>();
	}
	
	// Update is called once per frame
	void Update () {

		// With the defaults, 220 / 2.75 = 80 steps, so the camera rises 80 × 0.4 = 32 units.
		if(Time.time-previousTime>0.1f){
			if(currentHeight<GameHeight){
				currentHeight=currentHeight+CatLenght;
				cameraTest.MoveCameraTest(0.4f,3.0f);
				targetCameraY=targetCameraY+0.4f;				
				previousTime=Time.time;
			}
		


			
		}
	}
}
