/*
 * Keeps a vertical stack of background pieces around the main camera: each frame it destroys
 * pieces that have fallen far below the view and, if no piece yet starts above the screen, stacks
 * one more piece on top of the highest. Pieces are loaded from Resources in the order of a fixed
 * name list, and once the last name is reached that piece is repeated. ParallaxMove turns a camera
 * move into a speed and a target height for each piece, stored on the piece's BackgroundController
 * for VerticalParallax to move towards.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackgroundGenerator : MonoBehaviour {

	public List<GameObject> CurrentBackgrounds;

	private float screenHeight;
	private string[] availableBackgroundNames;
	private float offsetFactor=0.3f;
	private float previousCameraPositionY;
	private bool startMove;
	private int bgIndex=0;

	private float parallaxMoveSpeed;
	
	void Start () {
		// orthographicSize is half the view height, so this is the full visible height in world
		// units.
		screenHeight = 2 * Camera.main.orthographicSize;
	
		availableBackgroundNames = new string[] { 
			"Level2_Construction",
			"Level3_LowBuilding",
			"Level4_MiddleBuilding",
			"Level5_TopBuilding",
			"Level6_Sky",
			"Level7_Moon",
			"Level8_StarsSky",
			"Level9_Outspace",
			"Level10_OuterSpaceRepeat",
		};

		previousCameraPositionY = Camera.main.transform.position.y;
	}
	
	void Update () {
		GenerateBackgroundIfRequired();
	}



	public void GenerateBackgroundIfRequired() {

		List<GameObject> obsoleteBackgrounds = new List<GameObject>();
		bool shouldAddNewBg = true;

		float cameraPositionY = Camera.main.transform.position.y;

		// Example with camera y=10 and screenHeight=10: a piece is destroyed once its top is below
		// -10, and a new piece is needed unless one starts above 20.
		float screenDestroyY = cameraPositionY - screenHeight * 2;
		float screenSpawnY = cameraPositionY + screenHeight;


		// Starting at 0 means that with an empty list the first piece is placed with its bottom at
		// y=0.
		float highestEndY = 0;


		foreach (GameObject sky in CurrentBackgrounds) {

			// Height comes from the child named "Bg" and its renderer bounds, not from the root
			// object.
			Transform bgTransform = sky.transform.Find("Bg");
			GameObject bgGameObject = bgTransform.gameObject;

			float skyHeight = bgGameObject.renderer.bounds.size.y;


			float skyStartY = sky.transform.position.y - skyHeight * 0.5f;
			float skyEndY = skyStartY + skyHeight;

			if ( skyStartY > screenSpawnY ) {
				shouldAddNewBg = false;
			}		
			
			if ( skyEndY < screenDestroyY ) {
				obsoleteBackgrounds.Add (sky);
			}
			
			highestEndY = Mathf.Max ( highestEndY, skyEndY );

		}


		// Removal happens in a second loop because changing the list while enumerating it would
		// throw.
		foreach ( GameObject sky in obsoleteBackgrounds ) {
			CurrentBackgrounds.Remove ( sky );
			Destroy ( sky );
		}


		if ( shouldAddNewBg ) {
			// highestEndY also counts pieces removed above, and at most one piece is added per
			// frame.
			AddBg ( highestEndY );
		}

	}
	
	
	
	private void AddBg( float highestEndY ) {

		string bgName = availableBackgroundNames [bgIndex];
		GameObject bg = Resources.Load<GameObject>("Backgrounds/"+ bgName);
		GameObject skyGameObject = (GameObject) Instantiate( bg );


		GameObject bgGameObject = (skyGameObject.transform.FindChild("Bg")).gameObject;
		float skyHeight = bgGameObject.renderer.bounds.size.y;


		// The centre sits half a height above the previous top so the edges meet; for example
		// highestEndY=20 and height 8 give y=24.
		float skyPositionY = highestEndY + skyHeight * 0.5f;

	
		skyGameObject.transform.position = new Vector3( skyGameObject.transform.position.x, skyPositionY, skyGameObject.transform.position.z );
		
		CurrentBackgrounds.Add( skyGameObject );

		// The index stops at the last name, so the last background repeats from then on.
		if(bgIndex+1<availableBackgroundNames.Length){
			bgIndex++;
		}
	}


	/// <summary>
	/// Moves each piece up at parallaxMoveSpeed while it is below the target set by ParallaxMove,
	/// so it can overshoot by at most one frame's step.
	/// </summary>
	private void VerticalParallax(){
		foreach(GameObject bg in CurrentBackgrounds){
			BackgroundController bgController=bg.GetComponent<BackgroundController>();
			float targetPositionY=bgController.ParallaxMoveDestiantion;
			if(bg.transform.position.y<targetPositionY){
				bg.transform.Translate(Vector3.up*parallaxMoveSpeed*Time.deltaTime);
			}
		}
	}

	/// <summary>
	/// Pieces cover 0.3 of the camera distance in the same time the camera needs: a move of 10 at
	/// speed 5 takes 2 s, so pieces go 3 at 1.5 per second.
	/// </summary>
	public void ParallaxMove(float cameraMoveDistance,float cameraMoveSpeed){
		startMove=true;
		float distance=cameraMoveDistance*offsetFactor;
		float time=cameraMoveDistance/cameraMoveSpeed;
		parallaxMoveSpeed=distance/time;
		foreach(GameObject bg in CurrentBackgrounds){
			BackgroundController bgController=bg.GetComponent<BackgroundController>();
			bgController.ParallaxMoveDestiantion=bg.transform.position.y+distance;
		}
	}

}
