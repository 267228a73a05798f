using UnityEngine;

public class DebugForJudgeDeltaX : MonoBehaviour {

    public GameObject o1;
    public GameObject o2;

    /// <summary>
    /// Static copies let other code reach the two objects assigned in the inspector without holding
    /// a reference. They stay null until Start runs.
    /// </summary>
    public static GameObject oo1;
    public static GameObject oo2;
    // Use this for initialization
    void Start () 
    {
        oo1 = o1;
        oo2 = o2;
    }

    // Update is called once per frame
    void Update () 
    {
	
	}
}
