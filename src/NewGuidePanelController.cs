/*
 * Shows one guide page at a time over the screen mask. NextClicked hides the current page, and on
 * pages 1–3 it also makes one cat jump before running the caller's callback. The panel and mask
 * stay up between pages and come down only when page 3 or 4 closes.
 */
using UnityEngine;

public class NewGuidePanelController : MonoBehaviour {

    public const int GOOD_LUCK_PAGE_INDEX = 4;

    public GameObject[] guidePageGameObjects;

    int guideIndex = 0;

    System.Action callback;

    bool canLetCatJump;

    public void ShowGuide(int index, System.Action cb) {
        MaskUtil.Instance.ShowMask();
        guideIndex = index;
        this.gameObject.SetActive(true);
        callback = cb;

        canLetCatJump = true;
        if (index < guidePageGameObjects.Length) {
            GameObject page = guidePageGameObjects[index];
            page.SetActive(true);
        }
        else {
            Debug.LogError("invalid index");
        }
    }

    public void NextClicked() {
        // canLetCatJump is set again by each ShowGuide, so a repeated click on the same page jumps
        // no second cat.
        if (guideIndex < GOOD_LUCK_PAGE_INDEX && guideIndex > 0 && canLetCatJump) {
            // Jump to show guide
            GameLogicManager.Instance.JumpACatAndPrepareNext();
            canLetCatJump = false;
        }
        Close();
        if (callback != null) {
            callback();
        }
    }

    public void Close() {
        GameObject page = guidePageGameObjects[guideIndex];
        page.SetActive(false);
        if (guideIndex == 3 || guideIndex == GOOD_LUCK_PAGE_INDEX) {
            MaskUtil.Instance.CloseMask();
            this.gameObject.SetActive(false);
        }      
    }
}
