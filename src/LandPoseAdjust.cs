/*
 * Rotates its object back to upright at adjustSpeed degrees per second and then disables itself;
 * Start disables it, so it stays idle until enabled again.
 */
using UnityEngine;

public class LandPoseAdjust : MonoBehaviour {

    public float adjustSpeed = 1f;
    private Transform tr;
    void Start () {
	    enabled = false;
        tr = transform;
	}
	
	// Update is called once per frame
	void Update () {
        Quaternion targetRot = Quaternion.RotateTowards(tr.rotation, Quaternion.identity, adjustSpeed * Time.deltaTime);
        tr.rotation = targetRot;
        if (targetRot == Quaternion.identity) {
            enabled = false;
        }
	}
}
