/*
 * A scene component that exposes a static instance and shows or hides an assigned loading panel.
 */
using UnityEngine;

public class WindowManager : MonoBehaviour {
	
	public GameObject loadingPanel;//加载中窗口
	
	private static WindowManager windowManager;

	public static WindowManager Instance
	{
		get{
            if (windowManager == null) {
				Debug.LogWarning("WindowManager has not initialized yet.");
			}
			return windowManager;
		}
	}
	
	// Use this for initialization
	void Start () {
		// The instance is set in Start rather than Awake, so earlier callers get null along with a
		// warning. If several copies exist, the last one started wins.
		windowManager = this;
	}
    
	public void ShowLoading(){
		// When no panel is assigned, both calls do nothing.
		if(loadingPanel != null){
			loadingPanel.SetActive(true);
		}

	}
	
	public void CloseLoading(){
		if(loadingPanel != null){
			loadingPanel.SetActive(false);
		}
	}
	
}
