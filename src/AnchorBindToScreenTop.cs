using UnityEngine;

public class AnchorBindToScreenTop : MonoBehaviour {

  public Transform cameraTransform;

  private Transform tr;

  private float deltaYFromCamera;

	// Use this for initialization
	void Start () {
    tr = transform;

    // Taken once at start, as the screen top's height above the camera, so the offset does not
    // follow later screen or camera size changes.
    Vector3 screenHeightInWorld = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height, 0));
    deltaYFromCamera = screenHeightInWorld.y - Camera.main.transform.position.y;
	}

  private Vector3 CalculateCurrentPosition() {
    return new Vector3(0, deltaYFromCamera + cameraTransform.position.y, 0);
  }
	
	// Update is called once per frame
	void LateUpdate () {
    tr.position = CalculateCurrentPosition();
	}

  [ContextMenu("ResetProducerPosition")]
  private void ResetProducerPosition() {
    tr = transform;
    tr.position = CalculateCurrentPosition();
  }

  void OnDrawGizmos() {
    Gizmos.DrawIcon(transform.position, "Anchor.png");
  }
}
