using UnityEngine;


public class PingPongMove : MonoBehaviour
{
	public float wid = 2;
	public float s = 1;
	
	private Transform tr;
	private Vector3 oPos;
	
	private float totalFac = 0;
	
	// Use this for initialization
	void Start ()
	{
		tr = transform;
		oPos = tr.position;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Sways along x by up to ±wid around the start position. With s = 1, one full cycle takes
		// about 2π seconds.
		float offset = Mathf.Sin(totalFac) * wid;
		
		totalFac += Time.deltaTime * s;
		
		tr.position = oPos + new Vector3(offset, 0, 0);
		
		// Subtracting 2π keeps the overshoot, so the sway runs on without a jump each cycle.
		if(totalFac > Mathf.PI * 2)
			totalFac -= Mathf.PI * 2;
	}
}
