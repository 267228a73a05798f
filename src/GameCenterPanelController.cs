/*
 * Opens the ad panel on every third game over when the iOS paid flag is on. LoadAdsItems shows the
 * loading overlay and fetches missions from the ad SDK. If any missions exist, it runs the
 * caller's action, posts the refresh notification and reloads the table. A failed fetch shows
 * ErrorContainer instead. Awake points the static instance at the most recently woken panel.
 * playTimes is static, so the count carries over between panels.
 */
using System;
using DORVARA;
using DORVARA.AdSDK;
using UnityEngine;

public class GameCenterPanelController:MonoBehaviour
{
	public DORVARATableViewController tableViewController;
	
	public GameObject ErrorContainer;
	
	private System.Action CloseCallBack;
	
	public static GameCenterPanelController instance = null;
	
	private static int playTimes = 0;
	 
	void Awake()
	{ 
		instance = this;
	}
	
	// Use this for initialization
	void Start ()
	{
		
	}

	public void GameOver()
	{
        if(ProjectConfig.UseIOSPaidVersion)
        {
            playTimes++;
            Debug.Log("ad playTime:" + playTimes);
            // The count goes 1, 2, 3, so the third, sixth, ninth and later game overs open the
            // panel.
            if(playTimes % 3 == 0)
            {
                ShowGameCenterPanel();
            }
        }
	}
	
	public void GameOver(float delay)
	{
		TaskUtil.Instance.Execute(()=>{
			GameOver();
		},delay,true);
	}
	
	public void GameOver(System.Action action)
	{
        GameOver();
        // When this game over does not open the panel (no iOS paid flag, or not a third play) the
        // callback runs at once. It is also stored, so closing the panel later runs it again.
        if((!ProjectConfig.UseIOSPaidVersion || playTimes % 3 != 0) && action != null)
        {
            action.Invoke();
        }
		this.CloseCallBack = action;
	}
	
	public void LoadAdsItems()
	{
		LoadAdsItems(null);
	}
	
	/// <summary>
	/// 加载服务器广告项目
	/// </summary>
	public void LoadAdsItems(System.Action action)
	{
        var adsSDK = AdSDK.Instance;
		ShowLoading();
        adsSDK.FetchUserIntallationStatusFromLocal(missions=>{
            tableViewController.gameObject.SetActive(true);
            // With no missions, action is skipped, so the panel stays closed and the table keeps
            // its old data.
            if(missions.Count <= 0)
            {
                CloseLoading();
                return;
            }
			if(action != null)
				action.Invoke();
            NotificationCenter.DefaultCenter.PostNotification(this,GameAdsManager.NOTIFICATION_REFLESH_GAMECENTER_BTN);
            CloseLoading();
			tableViewController.IsInStartDelayReload = false;
			tableViewController.dataSource.SetData(missions);
			if(tableViewController)
				tableViewController.Reload();
			else
				Debug.LogWarning("tableViewController is nil");
		},msg=>{
			ErrorContainer.SetActive(true);
			tableViewController.gameObject.SetActive(false);
			CloseLoading();
			Debug.LogWarning("load ads mission failed:" + msg);
		});
	}
	
	public void ShowLoading()
	{
		WindowManager.Instance.ShowLoading();
	}
	
	public void CloseLoading()
	{
		WindowManager.Instance.CloseLoading();
	}
	
	public void ShowGameCenterPanel()
	{
		LoadAdsItems(()=>{
			gameObject.SetActive(true);
		});
	}
	
	public void CloseGameCenterPanel()
	{
		// Runs the callback stored by GameOver(Action), if there is one. It stays stored, so each
		// later close runs it again.
		if(CloseCallBack != null)
		{
			CloseCallBack.Invoke();
		}
		gameObject.SetActive(false);
	}
	
	public void ReTryLoadAdsItems()
	{
		ErrorContainer.SetActive(false);
		LoadAdsItems();
	}
}
