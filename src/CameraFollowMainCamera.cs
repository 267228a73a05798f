/*
 * Keeps this object at the main camera's position, set in LateUpdate after that frame's movement.
 */
using UnityEngine;

public class CameraFollowMainCamera : MonoBehaviour {

  private Transform tr;

	// Use this for initialization
	void Start () {
    tr = transform;
	}

  void LateUpdate() {
    tr.position = Camera.main.transform.position;
  }
	
}
