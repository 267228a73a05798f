/*
 * Fills the view horizontally with copies of RepeatPrefab placed edge to edge to the right and
 * then to the left of this object. Copies are added until they pass the view's half-width plus 2
 * units, and they are parented to this object. OnDestroy destroys every copy it made.
 */
using UnityEngine;
using System.Collections.Generic;
public class RainAutoAdjustWidthByRepeat : MonoBehaviour {

	private float screenLeftBound;
	private float screenRightBound;
	private float currentLeftBound;
	private float currentRightBound;
	public GameObject RepeatPrefab;
	private List<GameObject> leftPrefabs=new List<GameObject>();
	private List<GameObject> rightPrefabs=new List<GameObject>();
	// Use this for initialization
	void Start () {
		float centerX=this.gameObject.transform.position.x;
		float halfWidth=this.gameObject.renderer.bounds.size.x*0.5f;
		// The bounds are measured from world x=0, not from this object; orthographicSize 5 and
		// aspect 1.6 give ±10.
		screenRightBound=Camera.main.orthographicSize*Camera.main.aspect+2f;
		screenLeftBound=-screenRightBound;
		currentRightBound=centerX+halfWidth;
		// Each copy is centred half its width past the current edge, then the edge moves on by its
		// full width. For a 6-wide object at 0 and 4-wide copies, copies land at 5 and 9, and the
		// loop stops when the edge reaches 11.
		while(currentRightBound<screenRightBound){
			GameObject go=(GameObject)Instantiate(RepeatPrefab);
			go.transform.parent=this.transform;
			float x=currentRightBound+go.gameObject.renderer.bounds.size.x*0.5f;
			currentRightBound=currentRightBound+go.gameObject.renderer.bounds.size.x;
			Vector3 post=new Vector3(x,this.gameObject.transform.position.y,this.gameObject.transform.position.z);
			go.transform.position=post;
			rightPrefabs.Add(go);
		}
		currentLeftBound=centerX-halfWidth;
		while(currentLeftBound>screenLeftBound){
			GameObject go=(GameObject)Instantiate(RepeatPrefab);
			go.transform.parent=this.transform;
			float x=currentLeftBound-go.gameObject.renderer.bounds.size.x*0.5f;
			currentLeftBound=currentLeftBound-go.gameObject.renderer.bounds.size.x;	
			Vector3 post=new Vector3(x,this.gameObject.transform.position.y,this.gameObject.transform.position.z);
			go.transform.position=post;
			leftPrefabs.Add(go);
		}
	}

	/// <summary>
	/// Destroys the copies explicitly, in addition to destroying the parent.
	/// </summary>
	void OnDestroy(){
		foreach(GameObject go in rightPrefabs){
			Destroy(go);
		}
		foreach(GameObject go in leftPrefabs){
			Destroy(go);
		}
	}
}
