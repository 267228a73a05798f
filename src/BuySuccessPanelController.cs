/*
 * Shows the purchase-success panel with a scale-in tween, then, through TaskUtil after two
 * seconds, plays the tween backward and hides the panel.
 */
using UnityEngine;

public class BuySuccessPanelController : MonoBehaviour {

    public TweenScale ts;

    public void Show()
    {
        gameObject.SetActive(true);
        ts.ResetToBeginning();
        ts.PlayForward();
        TaskUtil.Instance.Execute(() =>
        {
            ts.PlayReverse();
            gameObject.SetActive(false);
        },2f, true);
    }

}
