/*
 * Loads one travel-mode background per level, or an infinite background for level 0, and slides it
 * vertically so its offset from the camera shrinks as the player's height approaches the maximum
 * height. InitBackgroundManager must run first. The public UpdateBackgroundPosition turns progress
 * into a target position, a direction and a speed, and the private overload then moves the
 * background one step per call while the camera is moving and the background still covers that
 * screen edge. In endless mode no movement is set up, and the public update only logs an error.
 */
using UnityEngine;

public class BackgroundManagerController : MonoBehaviour {

	//background moveup and down variable
	private float cameraOriginalY;
	/// <summary>
	/// Each time progress increases, predictPercent grows by predictStep times predictFactor and
	/// the factor rises by 1, giving steps of 0.005, 0.01, 0.015 and so on.
	/// </summary>
	private float predictStep=0.005f;
	private float predictFactor=1;
	private GameObject background;
	private bool hasInit=false;
	private float currentDistance;
	private float originalDistance;
	private float maxCameraMoveRange;
	private float maxGameHeight;
	private float lastCameraY;
	private bool startMove; 
	private int level;
	private float currentBackgroundPositionY;
	private float previousPercentage;
	private float predictPercent;
	private float moveSpeed;
	private float currentCameraY;
	private float previousCameraY;
	private bool moveUp;
	private bool moveDown;

	void Start () {
		cameraOriginalY = Camera.main.transform.position.y;
		previousCameraY = cameraOriginalY;
		lastCameraY = cameraOriginalY;
	}
	


	public void InitBackgroundManager(int gameLevel,float maxHeight=0){
		if(gameLevel<0){
			Debug.LogError("Invalid Game Level! Game Level has not to be smaller than 0.");
			return;
		}
		if(maxHeight<0){
			Debug.LogError("Invalid Max Height! Max height has to be larger than 0.");
			return;
		}
		this.level=gameLevel;
		this.background=LoadBackground(gameLevel);
		if(level!=GlobalDefine.ENDLESS_MODE_CHAPTER_ID){
			this.maxGameHeight=maxHeight;
			// The background's starting offset above the camera.
			this.originalDistance=background.transform.position.y-cameraOriginalY;
			this.currentDistance=originalDistance;
			BackgroundController backgroundScript=background.GetComponent<BackgroundController>();
			float bgHeight=backgroundScript.BgHeight;
			float bgTopY=background.transform.position.y+bgHeight*0.5f;
			// How far the camera may rise before its top edge reaches the background's top; for
			// example background y=20, height 60, orthographicSize 5 and camera at 0 give
			// 50-5-0=45.
			this.maxCameraMoveRange=bgTopY-Camera.main.orthographicSize-cameraOriginalY;
		}
		this.hasInit=true;
	}

	public void UpdateBackgroundPosition(float currentHeight,float cameraMoveTarget,float cameraMoveSpeed){

		if(this.hasInit&&level!=GlobalDefine.ENDLESS_MODE_CHAPTER_ID){
			// Progress is a fraction of the maximum height, capped at 1.
			float percentage=currentHeight/maxGameHeight;
			if(percentage>=1){
				percentage=1;
			}
			if(percentage>previousPercentage){
				startMove=true;
				predictPercent=predictPercent+predictStep*predictFactor;
				predictFactor=predictFactor+1;
				// After three increases predictPercent is 0.005+0.01+0.015=0.03, so with real
				// progress 0.5 only 0.03 is used and the background catches up gradually.
				float value=predictPercent>percentage?percentage:predictPercent;
				currentDistance=originalDistance-maxCameraMoveRange*value;
				currentBackgroundPositionY=cameraMoveTarget+currentDistance;
				currentCameraY=cameraMoveTarget;
				float difference=currentCameraY-previousCameraY;			
				// If the camera target has not changed, moveTime is zero and the speed of the last
				// move is kept.
				float moveTime=difference/cameraMoveSpeed;			
				if(moveTime!=0){
					// The speed lets the background close its gap in the time the camera needs: a
					// 0.4 camera move at 3 takes about 0.133 s, so a 0.2 gap gives 1.5 per second.
					moveSpeed=Mathf.Abs((currentBackgroundPositionY-background.transform.position.y)/moveTime);
				}
				
				// If the positions are equal, the previous direction flags are kept.
				if(background.transform.position.y>currentBackgroundPositionY){
					moveUp=false;
					moveDown=true;
				}else if(background.transform.position.y<currentBackgroundPositionY){
					moveUp=true;
					moveDown=false;
				}
				previousCameraY=currentCameraY;
			}
			previousPercentage=percentage;
			// The movement step runs on every call, even when progress has not increased.
			UpdateBackgroundPosition();
		}else{			
			Debug.LogError("BackgoundManagerController has to be initialized firstly in Travel Mode !");
		}
		

	}

	private void UpdateBackgroundPosition(){

		if(this.hasInit){
			// Moves only while the camera has moved since the last call; lastCameraY is updated
			// even when not initialized.
			if(lastCameraY!=Camera.main.transform.position.y){
				if(moveUp){
					if(background.transform.position.y<currentBackgroundPositionY&&IsInScreenButtom()&&startMove){
						background.transform.Translate(Vector3.up*moveSpeed*Time.deltaTime);
					}
				}
				
				if(moveDown){
					if(background.transform.position.y>currentBackgroundPositionY&&IsInScreenTop()&&startMove){
						background.transform.Translate(Vector3.down*moveSpeed*Time.deltaTime);
					}
				}
			}
		}
		
		
		lastCameraY=Camera.main.transform.position.y;

	}

	/// <summary>
	/// True while the camera's bottom edge is at or above the background's bottom; otherwise it
	/// clears startMove, which halts all movement until progress increases again.
	/// </summary>
	private bool IsInScreenButtom(){
		float cameraButtomY=Camera.main.transform.position.y-Camera.main.orthographicSize;
		GameObject bgGameObject = (background.transform.FindChild("Bg")).gameObject;
		float bgHeight = bgGameObject.renderer.bounds.size.y;
		float bgButtom=background.transform.position.y-bgHeight*0.5f;
		if(cameraButtomY>=bgButtom){
			return true;
		}else{
			startMove=false;
			return false;
		}
	}

	/// <summary>
	/// Same check for the top edge, clearing startMove once the camera's top passes the
	/// background's top.
	/// </summary>
	private bool IsInScreenTop(){
		float cameraTopY=Camera.main.transform.position.y+Camera.main.orthographicSize;
		GameObject bgGameObject = (background.transform.FindChild("Bg")).gameObject;
		float bgHeight = bgGameObject.renderer.bounds.size.y;
		float bgTopY=background.transform.position.y+bgHeight*0.5f;
		if(cameraTopY<=bgTopY){
			return true;
		}else{
			startMove=false;
			return false;
		}
	}

	private GameObject LoadBackground(int level){
		string[] bgNames={
			"Level1_Pisa",
			"Level2_Temple",
			"Level3_Freedom",
			"Level4_Pyramid",
			"Level5_Hospital",
			"Level6_EiffelTower",
			"Level7_EmpireBuilding",
			"Level8_Taibei101",
			"Level9_Corcovado",
			"Level10_DubaiBuilding",

			"Level11_MedicalCenter",
			
			"Level12_Fujiyama",
			
			"Level13_Moon"};

		

		// Level 13 gives index 12; any higher level also gives 12; level 0 gives -1.
		int index;
		if(level>bgNames.Length){
			//max level
			index=bgNames.Length-1;
		}else{
			//level=0 gives index -1 for InfinteMode
			index=level-1;
		}
		print("Background index: "+index);
		if(index==-1){
			string bgName="InfiniteBackground";
			GameObject bg = Resources.Load<GameObject>("Backgrounds/"+ bgName);
			return (GameObject) Instantiate( bg );
		}

		string bgFileName=bgNames[index];
		print("Background name"+bgFileName);
		// An empty entry falls back to the first background.
		if(string.IsNullOrEmpty(bgFileName)){
			//fall back to the first background
			bgFileName=bgNames[0];
		}
		GameObject background = Resources.Load<GameObject>("Backgrounds/TravelMode/"+ bgFileName);
		return (GameObject) Instantiate( background );
	}
}
