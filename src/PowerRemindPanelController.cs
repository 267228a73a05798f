using UnityEngine;

/// <summary>
/// Confirmation panel. Continue closes the banner ad, resets achievement progress, restarts the
/// mission and hides both the pause panel and itself. Cancel only hides itself.
/// </summary>
public class PowerRemindPanelController : MonoBehaviour
{
	public PausePanelController pausePanelController;

	public void Open ()
	{
		gameObject.SetActive (true);
	}
	
	public void Cancel ()
	{
		gameObject.SetActive (false);
	}

	public void Continue ()
	{
		GameAdsManager.CloseBannerAds ();
		ChapterManager.GetInstance ().ResetAchievementInfo ();
		GameLogicManager.Instance.ReTry ();
		pausePanelController.gameObject.SetActive (false);
		gameObject.SetActive (false);
	}

}
