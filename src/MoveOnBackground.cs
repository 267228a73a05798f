/*
 * Moves an object horizontally from just off one screen edge to just off the other at MovingSpeed,
 * and with IsLoop jumps back to the start. If neither direction flag is set, the object is neither
 * repositioned nor moved.
 */
using UnityEngine;

public class MoveOnBackground : MonoBehaviour {

	public float MovingSpeed;
	public bool IsLoop;

	public bool FromLeftToRightOnScreen;
	public bool FromRigthToLeftOnScreen;

	private float originalX;
	private float destX;
	// Use this for initialization
	void Start () {
		// Half the view width; orthographicSize 5 and aspect 1.6 give 8, so a 2-wide object runs
		// from -9 to 9.
		float cameraToScreenWidth=Camera.main.orthographicSize*Camera.main.aspect;
		if(FromLeftToRightOnScreen){
			originalX=-cameraToScreenWidth-this.gameObject.renderer.bounds.size.x*0.5f;
			destX=cameraToScreenWidth+this.gameObject.renderer.bounds.size.x*0.5f;
		}else if(FromRigthToLeftOnScreen){
			originalX=cameraToScreenWidth+this.gameObject.renderer.bounds.size.x*0.5f;
			destX=-cameraToScreenWidth-this.gameObject.renderer.bounds.size.x*0.5f;
		}
		RestPosition();
	}
	
	// Update is called once per frame
	void Update () {
		if(FromLeftToRightOnScreen){
			MoveToRight();
		}else if(FromRigthToLeftOnScreen){
			MoveToLeft();
		}
	}

	private void RestPosition(){
		Vector3 originalPos=new Vector3(originalX,this.transform.position.y,this.transform.position.z);
		this.transform.position=originalPos;
	}


	private void MoveToRight(){
		// Translate uses local space by default, so a rotated object moves along its own x axis.
		if(this.transform.position.x<destX){
			this.transform.Translate(Vector3.right*MovingSpeed*Time.deltaTime);
		}else if(IsLoop){
			RestPosition();
		}
	}


	private void MoveToLeft(){
		if(this.transform.position.x>destX){
			// Without IsLoop the object stays past the edge.
			this.transform.Translate(-1*Vector3.right*MovingSpeed*Time.deltaTime);
		}else if(IsLoop){
			RestPosition();
		}
	}
}
