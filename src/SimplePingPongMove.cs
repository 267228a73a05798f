/*
 * Moves the object back and forth between its start and start plus Range at Speed, using
 * Mathf.PingPong on time. When both flags are set, both axes move in the same phase.
 */
using UnityEngine;

public class SimplePingPongMove : MonoBehaviour {

	public float Range;
	public float Speed;
	public bool Horizontal;
	public bool Vetical;

	private float originalX;
	private float originalY;
	// Use this for initialization
	void Start () {
		originalX=this.transform.position.x;
		originalY=this.transform.position.y;
	}
	
	// Update is called once per frame
	void Update () {
		if(Horizontal){
			// Speed 2 and Range 3: at t=1 the offset is 2; at t=2, PingPong(4,3) is 2 on the way
			// back.
			this.transform.position=new Vector3(originalX+Mathf.PingPong(Time.time*Speed,Range),this.transform.position.y,this.transform.position.z);
		}
		if(Vetical){
			this.transform.position=new Vector3(this.transform.position.x,originalY+Mathf.PingPong(Time.time*Speed,Range),this.transform.position.z);
		}
	}
}
