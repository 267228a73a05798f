/*
 * Pause menu: showing it brings up a banner ad, and its buttons resume, go home, open the guide or
 * retry. A retry goes straight through when power is unlimited or the user has at most one power
 * left; with more, it opens the power reminder panel instead.
 */
using UnityEngine;

public class PausePanelController : MonoBehaviour {

    public GameObject Container;

    public GuidePanelController guidePanelController;

    public TipPanelController tipPanelController;

    public PowerRemindPanelController powerRemindPanelController;

    public void Show() {
        GameAdsManager.GameOver();
        GameAdsManager.ShowBannerAdsWithPosition();
        this.gameObject.SetActive(true);
    }

    public void GoHome() {
        GameLogicManager.Instance.GoBack();
    }

    public void Retry() {
        // Check power left
        // 无限力量包不要重玩提醒
        if (PowerManager.Instance.IsInfinitePower) {
            GameAdsManager.CloseBannerAds();
            ChapterManager.GetInstance().ResetAchievementInfo();
            GameLogicManager.Instance.ReTry();
        }
        else {
            // For example, UserPower 2 opens the reminder, while UserPower 1 or 0 retries at once,
            // closing the banner and resetting achievement info.
            if (GlobalGameManager.Instance.UserPower > 1) {
                powerRemindPanelController.Open();
            }
            else {
                GameAdsManager.CloseBannerAds();
                ChapterManager.GetInstance().ResetAchievementInfo();
                GameLogicManager.Instance.ReTry();
            }
        }
    }

    public void Continue() {
        GameAdsManager.CloseBannerAds();
        GameLogicManager.Instance.ResumeGame();
        this.gameObject.SetActive(false);
    }

    public void Close() {
        Continue();
    }

    public void ShowGuidePanel() {
        guidePanelController.EnterByPause();
        this.gameObject.SetActive(false);
    }
}
