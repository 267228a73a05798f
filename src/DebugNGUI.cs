using UnityEngine;

public class DebugNGUI : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Logs the local position once at start, in NGUI's local units.
        Debug.Log("pos:" + transform.localPosition);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
