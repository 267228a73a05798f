/*
 * Awake starts the asynchronous load of the BeginAnimation scene through StartLoading. LoadScene
 * loads the same scene but holds activation back until loading is nearly done, then allows it.
 */
using UnityEngine;
using System.Collections;

public class LoadingController : MonoBehaviour {
   
    private AsyncOperation _preload;

    void Awake() {
        StartCoroutine("StartLoading");
    }

    void Start()
    {
        
    }

	// Update is called once per frame
	void Update () {
	
	}

    void StartLoading()
    {
        _preload = Application.LoadLevelAsync("BeginAnimation");        
    }

   

    IEnumerator LoadScene () {

            _preload = Application.LoadLevelAsync("BeginAnimation");
            _preload.allowSceneActivation = false;
            // While allowSceneActivation is false, progress stops at 0.9, so the loop waits for
            // that value rather than for 1.
            while (_preload.progress < 0.9f) {
                yield return new WaitForEndOfFrame();
            }
            _preload.allowSceneActivation = true;
            Debug.Log ("Complete!");
        }
}
