/*
 * Game-over panel. Show plays the crow and fail sounds, makes the panel visible, and calls
 * GameAdsManager for game over and the banner. Retry opens the tip panel when there is no power.
 * Otherwise it closes the banner, resets the chapter achievement info, and restarts through
 * GameLogicManager.
 */
using UnityEngine;

public class FailPanelController : MonoBehaviour
{

    public AudioClip crowAudioClip;

    public AudioClip failAudioClip;

    public GameObject CrowSprite;

    public TipPanelController tipPanelController;

    public void Show()
    {
        NGUITools.PlaySound(crowAudioClip);
        NGUITools.PlaySound(failAudioClip);
        this.gameObject.SetActive(true);
        GameAdsManager.GameOver();

        GameAdsManager.ShowBannerAdsWithPosition();
    }

    public void HindenCrow()
    {
        CrowSprite.SetActive(false);
    }

    public void BackToMenu()
    {  
        GameAdsManager.ShowBannerAdsWithPosition();
        GameLogicManager.Instance.GoBack();
    }

    public void Retry()
    {
        if (PowerManager.Instance.IsHavePower == false)
        {
            tipPanelController.SHowTipPanel();
        }
        else
        {
            GameAdsManager.CloseBannerAds();
            ChapterManager.GetInstance().ResetAchievementInfo();
            GameLogicManager.Instance.ReTry();
        }
    }
}
