/*
 * Keeps a vertical stack of front background pieces around the camera, checked in FixedUpdate.
 * Each check destroys pieces that are more than one screen below the camera and adds one piece on
 * top when none starts above the screen. Heights are read from each piece's
 * FrontBackgroundController rather than from renderer bounds, and new pieces are placed at z=10.
 */
using UnityEngine;
using System.Collections.Generic;

public class FrontBackgroundGenerator : MonoBehaviour {
	
	public List<GameObject> CurrentFrontBackgrounds;
	
	private float screenHeight;
	private string[] availableBackgroundNames;
	private int bgIndex=0;
	
	void Start () {
			// Full visible height; the prints only log screen and view sizes.
			screenHeight = 2 * Camera.main.orthographicSize;
			print("Screen width "+Screen.width);
			print("Screen heigth "+Screen.height);
			print("Screen heigth by camera "+screenHeight);
			availableBackgroundNames = new string[] { 
				"Level1_Front"
			};
	}
	
	void Update () {
	}
	
	
	void FixedUpdate () {
		GenerateBackgroundIfRequired();
	}
	
	
	
	public void GenerateBackgroundIfRequired() {
		
		List<GameObject> obsoleteBackgrounds = new List<GameObject>();
		bool shouldAddNewBg = true;
		
		float cameraPositionY = Camera.main.transform.position.y;
		

		// Example with camera y=0 and screenHeight=10: a piece is destroyed once its top is below
		// -10, and a piece is added unless one starts above 10.
		float screenDestroyY = cameraPositionY - screenHeight ;
		float screenSpawnY = cameraPositionY + screenHeight;
		
		
		// With an empty list, the first piece gets its bottom at y=0.
		float highestEndY = 0;
		
		
		foreach (GameObject sky in CurrentFrontBackgrounds) {
			
			FrontBackgroundController bgController = sky.GetComponent<FrontBackgroundController>();
			
			float skyHeight = bgController.BackgroundHeight;
			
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
		
		
		// Removal is kept out of the first loop because changing the list while enumerating it
		// would throw.
		foreach ( GameObject sky in obsoleteBackgrounds ) {
			CurrentFrontBackgrounds.Remove ( sky );
			Destroy ( sky );
		}
		
		
		if ( shouldAddNewBg ) {
			AddBg ( highestEndY );
		}
		
	}
	
	
	
	private void AddBg( float highestEndY ) {
		
		string bgName = availableBackgroundNames [bgIndex];
		GameObject bg = Resources.Load<GameObject>("Backgrounds/"+ bgName);
		GameObject skyGameObject = (GameObject) Instantiate( bg );
		
		
		FrontBackgroundController bgController=skyGameObject.GetComponent<FrontBackgroundController>();
		float skyHeight = bgController.BackgroundHeight;
		// The bottom meets the previous top; highestEndY=10 and height 6 give a centre at 13.
		float skyPositionY = highestEndY + skyHeight * 0.5f;
		
		// x comes from the prefab, but z is always set to 10.
		skyGameObject.transform.position = new Vector3( skyGameObject.transform.position.x, skyPositionY,10 );
		
		CurrentFrontBackgrounds.Add( skyGameObject );
		
		// With one name in the list, the index stays 0 and the same piece repeats.
		if(bgIndex+1<availableBackgroundNames.Length){
			bgIndex++;
		}
	}
}
