/*
 * Shakes the camera around where it started for gap seconds, using two fast sine waves of 0.1
 * amplitude on x and y. It then puts the camera back.
 */
using UnityEngine;
using System.Collections;

public class CameraShake : MonoBehaviour
{
	private float timer;
	
	public CameraShake()
	{
	}
	
	public IEnumerator Shake(float gap)
	{
		timer = Time.time;
		
		var originPos = transform.position;
		
		while(Time.time - timer <= gap)
		{
			var pos = Vector3.zero;
			
			pos.x = originPos.x + Mathf.Sin(Time.time * 120) * 0.1f;
			pos.y = originPos.y + Mathf.Sin(Time.time * 150) * 0.1f;
			
			// Z is set to a fixed -10 and is not taken from originPos.
			pos.z = -10;
			
			camera.transform.position = pos;
			
			yield return 0;
		}
		
		camera.ResetProjectionMatrix();
		camera.transform.position = originPos;
	}
}
