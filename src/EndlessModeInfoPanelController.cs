/*
 * Opens the endless-mode info panel with its scale and alpha tweens, sets IsEndlessMode on
 * GlobalGameManager, and fills in the best height, score and max combo. The first-time picture is
 * hidden once a height above zero has been recorded. Achievement icons are lit for achievements 1
 * to 4 of the current chapter.
 */
using UnityEngine;

public class EndlessModeInfoPanelController : MonoBehaviour {

    public UILabel scoreLable;

    public UILabel maxComboLable;

    public UILabel highestLable;

    public GameObject firstSawPic;

    public AchieveIconController[] achieveIconController;

    public TweenScale tweenscale;

    public TweenAlpha tweenalpha;

    public void ShowPanel() {
        this.gameObject.SetActive(true);

        tweenscale.ResetToBeginning();

        tweenscale.PlayForward();

        tweenalpha.ResetToBeginning();

        tweenalpha.PlayForward();

        GlobalGameManager.Instance.IsEndlessMode = true;

        ShowInfo();
    }

    void ShowInfo() {

        this.highestLable.text = GlobalGameManager.Instance.GetHighestHeight().ToString () + "米";
        
        this.scoreLable.text = GlobalGameManager.Instance.GetHighestScore().ToString ();
        
        this.maxComboLable.text = GlobalGameManager.Instance.GetMaxCombo ().ToString ();

        if (GlobalGameManager.Instance.GetHighestHeight () > 0) {          
            
            firstSawPic.SetActive(false);
        }

        // The icon array is indexed from 0 and achievement ids start at 1, so icon i shows
        // achievement i+1. The array therefore needs at least 4 entries.
        for (int i = 0; i < 4; i++) {

            if (ChapterManager.GetInstance().isAchievementDone(GlobalGameManager.Instance.CurrentChapterId, i+1)) {

                achieveIconController[i].ShowFinishedAchievement(i+1);
            }
        }
    }

    public void GoToPlay() {
        // Without power the panel closes, but the go-endless notification is posted either way.
        if (PowerManager.Instance.IsHavePower == false) {
            this.gameObject.SetActive(false);
        }

        NotificationCenter.DefaultCenter.PostNotification(this, MenuController.NOTIFICATION_GO_ENDLESSMODE_BTN);
    }

    public void ClosePanel() {
        this.gameObject.SetActive(false);
    }
}
