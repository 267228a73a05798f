/*
 * Moves an object in a straight line at MovingSpeed using Lerp over elapsed time, and with IsLoop
 * restarts from the beginning. The edge flags run from just off one screen edge to just off the
 * other; with neither flag set, it runs from the current position to (ToX, ToY).
 */
using UnityEngine;

public class SimplePositionAnimation : MonoBehaviour {
	public float ToX;
	public float ToY;
	public float MovingSpeed;
	public bool IsLoop;
	
	public bool FromLeftToRightOnScreen;
	public bool FromRigthToLeftOnScreen;
	
	private Vector3 originalPosition;
	private Vector3 toPosition;
	private float moveDistance;
	private float startTime;
	// Use this for initialization
	void Start () {
		startTime=Time.time;
		// Half the view width, used to put the ends just outside the screen.
		float cameraToScreenWidth=Camera.main.orthographicSize*Camera.main.aspect;
		if(FromLeftToRightOnScreen){
			originalPosition.x=-cameraToScreenWidth-this.gameObject.renderer.bounds.size.x*0.5f;
			originalPosition.y=this.transform.position.y;
			originalPosition.z=this.transform.position.z;
			this.transform.position=originalPosition;
			toPosition.x=cameraToScreenWidth+this.gameObject.renderer.bounds.size.x*0.5f;
			toPosition.y=this.transform.position.y;
			toPosition.z=this.transform.position.z;
		}else if(FromRigthToLeftOnScreen){
			originalPosition.x=cameraToScreenWidth+this.gameObject.renderer.bounds.size.x*0.5f;
			originalPosition.y=this.transform.position.y;
			originalPosition.z=this.transform.position.z;
			this.transform.position=originalPosition;
			toPosition.x=-cameraToScreenWidth-this.gameObject.renderer.bounds.size.x*0.5f;
			toPosition.y=this.transform.position.y;
			toPosition.z=this.transform.position.z;
		}else{
			// z is kept from the current position, so only x and y come from ToX and ToY.
			originalPosition=transform.position;
			toPosition.z=this.transform.position.z;
			toPosition.x=ToX;
			toPosition.y=ToY;
		}
		// Used to turn distance travelled into a fraction; a distance of 10 at speed 2 takes 5
		// seconds.
		moveDistance=Vector3.Distance(originalPosition,toPosition);
	}
	
	// Update is called once per frame
	void Update () {
		float distance=(Time.time-startTime)*MovingSpeed;
		// Lerp clamps values above 1, so without IsLoop the object stays at the end.
		float value=distance/moveDistance;
		this.transform.position=Vector3.Lerp(originalPosition,toPosition,value);
		// The restart resets the clock so that every loop takes the same time.
		if(IsLoop&&value>=1){
			//rest uniformly loop time
			startTime=Time.time;
			this.transform.position=originalPosition;
		}
	}
}
