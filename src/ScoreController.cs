/*
 * Holds the running score and height for a level. Start picks the standard or the endless gauge
 * and routes all later height updates to it. InitWithMaxHeight sets the target height, and a
 * negative value means endless play on a 1000 scale. Height completion is never reported while
 * GlobalGameManager is in endless mode.
 */
using UnityEngine;

public class ScoreController : MonoBehaviour {

    public UILabel scoreLabel;
    public HeightPointerController heightPointerController;
    public HeightPointerController heightPointerControllerForEndlessMode;

    int score;
    float height;

    bool isEndlessMode;

    float maxHeight = 1000;

    // Use this for initialization
    void Start() {
        if (GlobalGameManager.Instance.IsEndlessMode) {
            heightPointerControllerForEndlessMode.gameObject.SetActive(true);
            heightPointerController.gameObject.SetActive(false);

            // After this swap both fields refer to the endless gauge, so SetHeight and Reset run
            // its overrides.
            heightPointerController = heightPointerControllerForEndlessMode;
        }
        else {
            heightPointerControllerForEndlessMode.gameObject.SetActive(false);
            heightPointerController.gameObject.SetActive(true);
        }
    }

    public void InitWithMaxHeight(float h) {
        scoreLabel.text = "0";
        if (h < 0) {
            isEndlessMode = true;
            maxHeight = 1000;
        }
        else {
            this.maxHeight = h;
        }
        heightPointerController.Reset();
    }

    public void IncreaseHeight(float h) {
        height += h;
        heightPointerController.SetHeight(height, maxHeight);
    }

    public void IncreaseScore(int s) {
        score += s;
        // N0 adds group separators; for example, 12345 shows as 12,345 under an English culture.
        scoreLabel.text = score.ToString("N0");

        UITweener tweener = scoreLabel.gameObject.GetComponent<UITweener>();

        tweener.ResetToBeginning();
        tweener.PlayForward();
    }

    public int GetTotalScore() {
        return score;
    }

    public float GetTotalHeight() {
        return height;
    }

    public bool isHeightCompleted() {
        if (GlobalGameManager.Instance.IsEndlessMode) {
            return false;
        }

        return (height >= maxHeight);
	}
}
