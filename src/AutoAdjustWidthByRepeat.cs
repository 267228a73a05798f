/*
 * At Start, lines up copies of RepeatPrefab to the right and left of this object until the row
 * reaches the camera's half-width plus ScreenOffset on each side. Each copy overlaps its neighbour
 * by OffSet. The copies are kept in two lists, and OnDestroy destroys them.
 */
using UnityEngine;
using System.Collections.Generic;

public class AutoAdjustWidthByRepeat : MonoBehaviour
{
	public bool RepeatRight = true;
	public bool RepeatLeft = true;
	
	public GameObject RepeatPrefab;
	public float OffSet = 0.0f;
	public float ScreenOffset = 0.0f;
	
	private float screenLeftBound;
	private float screenRightBound;
	private float currentLeftBound;
	private float currentRightBound;
	
	List<GameObject> leftPrefabs = new List<GameObject>();
	List<GameObject> rightPrefabs = new List<GameObject>();
	
	void Start ()
	{
		float xPos = this.gameObject.transform.position.x;
		float originOffset = this.gameObject.renderer.bounds.size.x * 0.5f;
		
		// The bounds are symmetric around world x 0, not around the camera's x. A positive
		// ScreenOffset extends the row past the visible edge.
		screenRightBound = Camera.main.orthographicSize * Camera.main.aspect + ScreenOffset;
		screenLeftBound = -screenRightBound;
		
		currentRightBound = xPos + originOffset;
		// Each pass moves the edge by the copy's width minus OffSet. That amount must be positive
		// or the loop never ends.
		while (currentRightBound < screenRightBound && RepeatRight)
		{
			GameObject prefab = (GameObject)GameObject.Instantiate(RepeatPrefab);
			// Each copy is a child of this object, so it moves with it after placement.
			prefab.transform.parent = this.transform;
			float newXPos = currentRightBound + prefab.gameObject.renderer.bounds.size.x * 0.5f - this.OffSet;
			// Example: this object at x 0 with width 2 puts the edge at 1. A copy 2 wide with
			// OffSet 0.1 is centered at 1 + 1 - 0.1 = 1.9, and the edge moves to 1 + 2 - 0.1 =
			// 2.9.
			currentRightBound = currentRightBound + prefab.gameObject.renderer.bounds.size.x - this.OffSet;
			Vector3 newPosition = new Vector3(newXPos, this.gameObject.transform.position.y, this.gameObject.transform.position.z);
			prefab.transform.position = newPosition;
			rightPrefabs.Add(prefab);
		}
		
		currentLeftBound = xPos - originOffset;
		while (currentLeftBound > screenLeftBound && RepeatLeft)
		{
			GameObject prefab = (GameObject)GameObject.Instantiate(RepeatPrefab);
			prefab.transform.parent = this.transform;
			float newXPos = currentLeftBound - prefab.gameObject.renderer.bounds.size.x * 0.5f + this.OffSet;
			// The left side mirrors the right: each copy moves the edge left by its width minus
			// OffSet, until the edge is at or past -screenRightBound.
			currentLeftBound = currentLeftBound - prefab.gameObject.renderer.bounds.size.x + this.OffSet;
			Vector3 newPosition = new Vector3(newXPos, this.gameObject.transform.position.y, this.gameObject.transform.position.z);
			prefab.transform.position = newPosition;
			leftPrefabs.Add(prefab);
		}
	}

    /// <summary>
    /// Destroys every copy made in Start, on both sides.
    /// </summary>
    void OnDestroy()
    {
        foreach (GameObject prefab in rightPrefabs)
        {
            GameObject.Destroy(prefab);
        }

        foreach (GameObject prefab in leftPrefabs)
        {
            GameObject.Destroy(prefab);
        }
    }
}
