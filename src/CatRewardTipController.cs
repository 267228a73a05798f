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

        // An earlier close timer is stopped first, so each tip stays up its full two seconds.
        StopAllCoroutines();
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
