/*
 * Runs the level-complete panel. Show turns it on and plays the victory sound. UpdateUIWithRecord
 * saves the chapter as finished with its stars, sets the next-chapter button, and then fills the
 * message, the photo and three star sprites. LoadNextLevel raises the chapter id before loading
 * TravelMode, so the id is already the next chapter when that scene starts.
 */
using UnityEngine;
using DORVARA;


public class SuccessPanelController : MonoBehaviour
{
    public UILabel MessageLabel;
    public UISprite Photo;
    public UISprite Star_1;
    public UISprite Star_2;
    public UISprite Star_3;

    public GameObject nextChapterButton;
    public Transform shareButton;
    public Transform backButton;

    public AudioClip victoryAudioClip;

    void Start()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            GoBackToMenu();
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);

        NGUITools.PlaySound(victoryAudioClip);
    }

    public void UpdateUIWithRecord(int starNum, string msg, string name)
    {
        Debug.Log("star:" + starNum);
        Debug.Log("msg:" + msg);
        Debug.Log("name:" + name);
        GlobalGameManager.Instance.SetFinishedChapterNum();
        GlobalGameManager.Instance.SetChapterStars(GlobalGameManager.Instance.CurrentChapterId, starNum);
        UpdateButtonState();

        MessageLabel.text = msg;
        Photo.spriteName = name;
        // Counts outside 0 to 3 fall through to default and leave the star sprites unchanged.
        switch (starNum)
        {
            case 0:
                {
                    Star_1.spriteName = "StarEmpty";
                    Star_2.spriteName = "StarEmpty";
                    Star_3.spriteName = "StarEmpty";
                }
                break;
            case 1:
                {
                    Star_1.spriteName = "StarFull";
                    Star_2.spriteName = "StarEmpty";
                    Star_3.spriteName = "StarEmpty";
                }
                break;
            case 2:
                {
                    Star_1.spriteName = "StarFull";
                    Star_2.spriteName = "StarFull";
                    Star_3.spriteName = "StarEmpty";
                }
                break;
            case 3:
                {
                    Star_1.spriteName = "StarFull";
                    Star_2.spriteName = "StarFull";
                    Star_3.spriteName = "StarFull";
                }
                break;
            default:
                break;
        }
    }

    public void UpdateButtonState()
    {
        // The finished count and the current id must both equal CHAPTER_TOTAL_NUM. With 10
        // chapters, this case means chapter 10 is shown after all ten are done. The next button is
        // then hidden, and share and back move 0.15 to the right to fill the gap.
        if (GlobalGameManager.Instance.GetFinishedChapterNum() ==
            ChapterController.CHAPTER_TOTAL_NUM
            && GlobalGameManager.Instance.CurrentChapterId == ChapterController.CHAPTER_TOTAL_NUM)
        {
            nextChapterButton.SetActive(false);
            shareButton.position = new Vector3(shareButton.position.x + 0.15f, shareButton.position.y, shareButton.position.z);
            backButton.position = new Vector3(backButton.position.x + 0.15f, backButton.position.y, backButton.position.z);
        }
        else
        {
            // The left shift runs only when the button was hidden, which undoes the earlier right
            // shift. Calling this again while the button is showing leaves the buttons where they
            // are.
            if (!nextChapterButton.activeSelf)
            {
                nextChapterButton.SetActive(true);

                shareButton.position = new Vector3(shareButton.position.x - 0.15f, shareButton.position.y, shareButton.position.z);
                backButton.position = new Vector3(backButton.position.x - 0.15f, backButton.position.y, backButton.position.z);
            }
        }
    }

    public void LoadNextLevel()
    {
        GlobalGameManager.Instance.CurrentChapterId++;
        Application.LoadLevel("TravelMode");
    }

    public void ShareToWX()
    {
        MessageShare.ShareStagePassMessage(GlobalGameManager.Instance.CurrentChapterId);
    }

    public void GoBackToMenu()
    {
        GameLogicManager.Instance.GoBack();
    }

}
