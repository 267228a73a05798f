/*
 * Each frame, sets one axis of the object's position from the camera's displacement since Start
 * divided by Offset, moving with the camera when FollowCamera is set and against it otherwise. It
 * registers with NotificationCenter under "ResetPosition", the name of the method that restores
 * the starting position.
 */
using UnityEngine;

public class Parallax : MonoBehaviour {

	
	public static string PARALLAX_NOTIFICATION_RESET="ResetPosition";
	
	private Vector3 originalPosition;
	private Vector3 originalParallaxPosition;
	private float xDistance;
	private float yDistance;
	
	/// <summary>
	/// Integer divisor: the larger it is, the smaller the motion. With Offset 4, a camera rise of 8
	/// moves the object 2 up when following, or 2 down otherwise.
	/// </summary>
	public int Offset;
	public bool FollowCamera;
	public bool IsHorizontal;
	
	// Use this for initialization
	void Start () {
		
		originalPosition = Camera.main.transform.position;
		originalParallaxPosition =this.gameObject.transform.position;
		xDistance = Mathf.Abs(this.transform.position.x - Camera.main.transform.position.x);
		yDistance = Mathf.Abs(this.transform.position.y - Camera.main.transform.position.y);

		NotificationCenter.DefaultCenter.AddObserver(this, Parallax.PARALLAX_NOTIFICATION_RESET);
		
	}
	
	// Update is called once per frame
	void Update () {		
		if(IsHorizontal){
			HorizontalParallax();		
		}else{
			VerticalParallax();	
		}
	}
	
	void VerticalParallax() {		
		Vector3 pos = gameObject.transform.position;		
		if (FollowCamera) {			
			// The fixed term is the object's starting position, so it stays in place until the
			// camera moves.
			pos.y = (Camera.main.transform.position.y - originalPosition.y)/Offset +originalParallaxPosition.y;
			transform.position = pos;			
		}
		else {			
			// In this mode the object moves opposite to the camera from its starting place.
			pos.y = (originalPosition.y - Camera.main.transform.position.y)/Offset + originalParallaxPosition.y;
			transform.position = pos;
		}
		
	}
	
	void HorizontalParallax() {	
		
		Vector3 pos = this.transform.position;		
		if (FollowCamera) {
			pos.x = (Camera.main.transform.position.x - originalPosition.x)/Offset + originalParallaxPosition.x;
			transform.position = pos;			
		}
		else {			
			pos.x = (originalPosition.x - Camera.main.transform.position.x)/Offset + originalParallaxPosition.x;
			transform.position = pos;
		}
		
	}


	/// <summary>
	/// Only the object is reset; the camera origin keeps its Start value, so the next Update
	/// recomputes the position from the camera.
	/// </summary>
	public void ResetPosition(){
		this.gameObject.transform.position=originalParallaxPosition;
	}
}
