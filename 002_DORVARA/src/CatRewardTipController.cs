using UnityEngine;
using System.Collections;

public class CatRewardTipController : MonoBehaviour
{
    public UILabel rewardCountLabel;
    public GameObject rewardTipContainer;

    public void ShowRewardTip(int count)
    {
        // The label shows the reward count after a fixed prefix.
        rewardCountLabel.text = "奖励x" + count;
        rewardTipContainer.SetActive(true);

        // Each call starts its own close timer, so an earlier timer can hide a tip shown later.
        StartCoroutine(CloseDelay(2.0f));
    }

    IEnumerator CloseDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        CloseTip();
    }

    public void CloseTip()
    {
        rewardTipContainer.SetActive(false);
    }
}
