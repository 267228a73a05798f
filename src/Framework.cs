using UnityEngine;

/// <summary>
/// Destroys its own object about 0.33 s of real time after Start. Real time ignores timeScale, so
/// this still happens while the game is paused.
/// </summary>
public class Framework : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        this.startTime = Time.realtimeSinceStartup;
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (Time.realtimeSinceStartup - this.startTime > 0.33f)
        {
            Destroy(this.gameObject);
        }
	}
    private float startTime;
}
