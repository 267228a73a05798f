/*
 * Shows the tip and restarts, all together, every tween found on the listed objects, skipping
 * objects that have none. The optional callback runs one second later through TaskUtil.
 */
using System;
using UnityEngine;

public class StartClickTipController : MonoBehaviour {

    public GameObject[] tweenerObjects;

    public void ShowTip(System.Action callback) {
        this.gameObject.SetActive(true);

        TweenAnimationManager tweenAnimationManager = new TweenAnimationManager();
        foreach (GameObject tweenerObject in tweenerObjects) {
            UITweener[] uiTweeners = tweenerObject.GetComponents<UITweener>();

            if (uiTweeners != null && uiTweeners.Length > 0) {
                tweenAnimationManager.AddTween(uiTweeners);
            }
        }

        tweenAnimationManager.TweenAnimationResetAndPlay();

        // The callback is null-checked, so the parameterless ShowTip just plays the animation.
        TaskUtil.Instance.Execute(delegate {
            if (callback != null)
                callback();
        }, 1, true);
    }

    public void ShowTip() {
        ShowTip(null);
    }
}
