using UnityEngine;

public class SimpleRotateAround : MonoBehaviour {
	public GameObject Target;
	public float RotateSpeed=5.0f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The rotation axis points back into the screen, so a positive RotateSpeed turns clockwise
		// as seen from the camera.
		transform.RotateAround(Target.transform.position,Vector3.back,RotateSpeed*Time.deltaTime);
	}
}
