/*
 * Endless-mode height gauge that grows the bar's pixel height instead of its fill. Four height
 * milestones each trigger a one-time star tween and a short-lived label showing the milestone.
 * targetLevel moves through the milestones in order, so each SetHeight call checks only the next
 * unmet one. Reset restores the bar but leaves targetLevel and the completed flags as they were.
 */
using UnityEngine;

public class HeightPointerControllerForEndlessMode : HeightPointerController {

    /// <summary>
    /// Milestone heights in metres. They are matched by index to targetsCompleted and to stars, so
    /// stars needs an entry for each of the four.
    /// </summary>
    private float[] targets = new float[] { 100, 200, 400, 800 };
    public float fullPercentHeight = 296;
    public float zeroPercentHeight = 24;

    private bool[] targetsCompleted = new bool[4];

    public GameObject labelPrefab;

    public UISprite[] stars;

    int targetLevel = 0;

    public override void SetHeight(float curr, float total) {
        float percent = curr / total;
        Debug.Log("percent:" + percent);
        if (percent > 1) {
            percent = 1;
        }

        SetPercent(percent);

        heightLabel.text = curr.ToString("#.0") + "M";

        // At most one milestone is passed per call. Jumping from 90 to 250 marks 100 now and 200
        // on the next call.
        if (targetLevel < targets.Length) {
            float currTarget = targets[targetLevel];
            if (curr >= currTarget && !targetsCompleted[targetLevel]) {
                ShowStarAnimation(targetLevel);
                targetsCompleted[targetLevel] = true;
                targetLevel++;
            }
        }
    }

    public void ShowStarAnimation(int lv) {
        float target = targets[lv];

        UISprite uis = stars[lv];

        UITweener tweener = uis.GetComponent<UITweener>();
        tweener.ResetToBeginning();
        tweener.PlayForward();

        Vector3 pos = tweener.gameObject.transform.localPosition;

        GameObject labelObj = NGUITools.AddChild(this.gameObject, labelPrefab);
        // The label sits 40 units left of its star and destroys itself when the first tween found
        // on it finishes.
        labelObj.transform.localPosition = new Vector3(pos.x - 40, pos.y, pos.z);
        labelObj.GetComponent<UILabel>().text = target.ToString("#");
        // Tween the color and scale.

        UITweener tweener2 = labelObj.GetComponent<UITweener>();
        tweener2.SetOnFinished(new EventDelegate(() => {
            Debug.Log("Finished");
            Destroy(labelObj);
        }));

        UITweener[] tweens = labelObj.GetComponents<UITweener>();

        foreach (UITweener tweener1 in tweens) {
            tweener1.PlayForward();
        }
    }

    [ContextMenu("ShowStarAnimation1")]
    public void ShowStarAnimation1() {
        ShowStarAnimation(0);
    }

    public override void Reset() {
        SetPercent(0);
    }

    public void SetPercent(float p) {
        // Maps the 0–1 fraction onto pixel height. For example, 0.5 gives 24 + 0.5 × 272 = 160.
        float newHeight = Mathf.Lerp(zeroPercentHeight, fullPercentHeight, p);
        int intHeight = Mathf.FloorToInt(newHeight);

        progressBar.height = intHeight;
    }

    [ContextMenu("Set 0%")]
    public void ZeroPercent() {
        SetPercent(0);
    }

    [ContextMenu("Set 10%")]
    public void Percent10() {
        SetPercent(0.1f);
    }

    [ContextMenu("Set 20%")]
    public void Percent20() {
        SetPercent(0.2f);
    }

    [ContextMenu("Set 40%")]
    public void Percent40() {
        SetPercent(0.4f);
    }

    [ContextMenu("Set 80%")]
    public void Percent80() {
        SetPercent(0.8f);
    }

    [ContextMenu("Set 100%")]
    public void FullPercent() {
        SetPercent(1);
    }
}
