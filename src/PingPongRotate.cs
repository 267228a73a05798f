using UnityEngine;


public class PingPongRotate : MonoBehaviour
{
	public float swingSpeed = 2;
	public float maxSwingAngle = 30;
	/// <summary>
	/// Public so the inspector can set the starting phase. Wrapping subtracts 2π, so the swing
	/// stays continuous.
	/// </summary>
	public float totalFac;
	
	private Transform tr;
	
	// Use this for initialization
	void Start ()
	{
		tr = transform;
		SetSwingAngle(0);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Cos starts at 1, so on the first frame the angle jumps straight to maxSwingAngle degrees
		// about z.
		SetSwingAngle(Mathf.Cos(totalFac) * maxSwingAngle);
		totalFac += Time.deltaTime * swingSpeed;
		
		if(totalFac > Mathf.PI * 2)
			totalFac -= Mathf.PI * 2;
	}
	
	/// <summary>
	/// Reset is also an editor callback, where tr may not have been set yet, so it uses transform.
	/// </summary>
	void Reset()
	{
		transform.rotation = Quaternion.identity;
	}
	
	void SetSwingAngle(float angle)
	{
		tr.rotation = Quaternion.Euler(0, 0, angle);
	}
}
