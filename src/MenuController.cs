/*
 * Runs the main menu. Start sets up the ad SDK and banner, initializes achievements, registers for
 * three notifications and sets the endless-mode button's state. The ad callback shows the
 * game-center button only if the remote mission fetch returns at least one entry. Endless mode
 * unlocks at 10 achievements or with either of two purchases, and entering it also needs power;
 * otherwise a tip panel opens. The Test* methods act only when DORVARA.Config reports debug mode.
 */
using UnityEngine;
using System.Collections;

public class MenuController : MonoBehaviour
{
	public GameObject GameCenterBtn;
	public GameObject endlessModeBtn;
	public GameObject unlockDescription;
	public GameObject PowerContainer;
	public TipPanelController tipPanelController;
	public static string NOTIFICATION_REFLESH_ENDLESSMODE_BTN = "HandleRefleshEndlessModeBtn";
	public static string NOTIFICATION_GO_ENDLESSMODE_BTN = "GoToEndlessMode";

	void Start ()
	{
		DORVARAAdsInit ();
		// Achievements are initialized before the endless-mode check below, which reads their
		// success count.
		ChapterManager.GetInstance ().InitializeAchievement ();
		NotificationCenter.DefaultCenter.AddObserver (this, GameAdsManager.NOTIFICATION_REFLESH_GAMECENTER_BTN);
		NotificationCenter.DefaultCenter.AddObserver (this, NOTIFICATION_REFLESH_ENDLESSMODE_BTN);
		NotificationCenter.DefaultCenter.AddObserver (this, NOTIFICATION_GO_ENDLESSMODE_BTN);
		// Called directly so the button matches the current unlock state before any notification
		// arrives.
		HandleRefleshEndlessModeBtn ();
	}

	void DORVARAAdsInit ()
	{	
		// Shows the cached flag right away; the asynchronous fetch below may change it later.
		GameCenterBtn.SetActive (GameAdsManager.IsShowDORVARAAdsBtn);

		GameAdsManager.Init (() => {
			DORVARA.AdSDK.AdSDK instance = DORVARA.AdSDK.AdSDK.Instance;
			instance.GetAdMissionsFromRemoteButFilterInstalledApp (missions => {
				// Cleared first so an empty fetch hides the button.
				GameAdsManager.IsShowDORVARAAdsBtn = false;
				if (missions.Count <= 0) {
					// Null-checked because this callback runs later, after the fetch returns.
					if (GameCenterBtn != null)
						GameCenterBtn.SetActive (false);
					return;
				}

				GameAdsManager.IsShowDORVARAAdsBtn = true;
				if (GameCenterBtn != null)
					GameCenterBtn.SetActive (GameAdsManager.IsShowDORVARAAdsBtn);
			}, msg => {
				Debug.LogWarning ("load ads mission failed:" + msg);
			});
		});
		ShowBannerAd ();
	}

	public  void HandleRefleshEndlessModeBtn ()
	{
		// Any one condition unlocks the mode; for example, 9 achievements with no purchase leaves
		// it locked, and 10 unlocks it.
		if (ChapterManager.GetInstance ().GetSuccsedAhievementNumber () >= 10
			|| ItemStatusMannager.Instance.IsBuyAddUnlockStage
			|| ItemStatusMannager.Instance.IsBuyAddGiftPacks) {
		
			endlessModeBtn.GetComponent<UISprite> ().spriteName = "endless_btn";
			endlessModeBtn.GetComponent<UISprite> ().MakePixelPerfect ();
			endlessModeBtn.GetComponent<UIButton> ().isEnabled = true;
			endlessModeBtn.GetComponent<UIButton> ().normalSprite = "endless_btn";
			unlockDescription.SetActive (false);
		} else {
			// The locked state disables the button, swaps in the locked sprite and shows the
			// unlock hint.
			endlessModeBtn.GetComponent<UIButton> ().isEnabled = false;
			endlessModeBtn.GetComponent<UISprite> ().spriteName = "endlessUnlockBtn";
			endlessModeBtn.GetComponent<UISprite> ().MakePixelPerfect ();
			endlessModeBtn.GetComponent<UIButton> ().normalSprite = "endlessUnlockBtn";
			unlockDescription.SetActive (true);
		}
	}

	public void HandleRefleshGameCenterBtn ()
	{
		GameCenterBtn.SetActive (GameAdsManager.IsShowDORVARAAdsBtn);
	}

	public  void GoToTravelMode ()
	{
		GlobalGameManager.Instance.IsEndlessMode = false;
		Application.LoadLevel ("ChapterScene");
	}

	public  void GoToEndlessMode ()
	{
		if (PowerManager.Instance.IsHavePower) 
		{
			GlobalGameManager.Instance.IsEndlessMode = true;
            // The achievement event is registered before the scene load, while this scene is still
            // active.
            ChapterManager.GetInstance().RegisterEndlessModeAchievementEvent();
            Application.LoadLevel ("TravelMode"); 
        }
        else
        {
            // Without power the scene stays and the tip panel explains why.
            tipPanelController.SHowTipPanel();
        }
    }

	public void handleGoToTravelChallengeScene ()
	{
		Debug.Log ("GoToTravelChallengeScene");
		Application.LoadLevel ("TestScene");
	}

	void ShowBannerAd ()
	{
		GameAdsManager.ShowBannerAdsWithPosition ();
	}

	IEnumerator ShowPower ()
	{
		// Waits one second before activating the power container.
		yield return new WaitForSeconds (1f);	
		PowerContainer.SetActive (true);
	}
	
	public void ShareToWeiXin ()
	{
		MessageShare.ShareMessageWithCallBack ("前方高能！神经病能量将席卷全球！！", 
			() => 
			{
				// Runs only when the share reports success; failures are only logged.
				GlobalGameManager.Instance.WeiXinShare ();
			}, 
			msg => 
			{
				Debug.LogError (" share WeiXin: " + msg);
			});
	}

	public void ShowShopScene()
	{
		Application.LoadLevel ("ShopScene");
	}

    /// <summary>
    /// 测试分享加体力的按钮
    /// </summary>
    public void TestPillAdd()
    {
        if (DORVARA.Config.IsDebugMode())
            GlobalGameManager.Instance.WeiXinShare();
    }

    public void TestShowBigAd()
    {
		if (DORVARA.Config.IsDebugMode ())
			GameAdsManager.GameOver ();
    }

    public void TestPowerAdd()
    {
        if (DORVARA.Config.IsDebugMode())
        PowerManager.Instance.PowerAdd();
    }

    public void TestWeiXinShare()
    {
        // Opens the share tip only while power is below full.
        if (DORVARA.Config.IsDebugMode() && !PowerManager.Instance.IsFullPower)
            GlobalGameManager.Instance.LoadShareWeiXinTipPanelPrefab();
    }

    public void TestGotoBufferScene()
    {
        if (DORVARA.Config.IsDebugMode())
        {
            Application.LoadLevel("ShopScene");
        }
    }
}
