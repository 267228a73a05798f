using UnityEngine;

public class ActRotatorExample : MonoBehaviour {

	[Range(1f,100f)]
	public float  speed = 5f ;
	// Update is called once per frame
	void Update () {
		// Turns speed degrees per second about each axis, independent of frame rate.
		transform.Rotate ( speed*Time.deltaTime , speed*Time.deltaTime , speed*Time.deltaTime);
	}
}
