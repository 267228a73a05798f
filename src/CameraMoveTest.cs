using UnityEngine;

/// <summary>
/// Moves the camera up toward a target that accumulates over calls; the camera never moves down.
/// </summary>
public class CameraMoveTest : MonoBehaviour {

	// Use this for initialization
	private float destY;
	private float moveSpeed;
	void Start () {
		destY=this.transform.position.y;
		moveSpeed=0;
	}
	
	// Update is called once per frame
	void Update () {
		if(this.transform.position.y<destY){
			this.transform.Translate(Vector3.up*moveSpeed*Time.deltaTime);
		}
	}

	public void MoveCameraTest(float distant,float speed){
		destY=destY+distant;
		moveSpeed=speed;
	}
}
