/*
 * Animates one life heart. Broke shakes the heart sideways for shakeTime seconds, then switches
 * the sprite to empty and plays the tweens that split apart the left and right halves. EmptyIt and
 * Reset change the sprite with no animation. ResetWithAnimation also plays a sound and a scale
 * pop. Start caches the transform, the sprite and the TweenScale, so the other methods depend on
 * Start having run first.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 桃心控制器，实现了桃心的动画.
/// </summary>
public class LifeHeartController : MonoBehaviour
{
    public GameObject brokenHeartContainerTr;
    UISprite heartSprite = null;
    public GameObject leftBrokenHeart = null;
    public GameObject rightBrokenHeart = null;
    TweenScale totalHeartScale = null;
    Transform tr = null;
    public AudioClip heartResetAudioClip;
    float timer = 0.0f;

    public float shakeTime = 0.5f;
    public float shakeSpeed = 60f;
    public float shakeWidth = 3.0f;

    void Start()
    {
        this.tr = this.transform;
        heartSprite = this.GetComponent<UISprite>();
        totalHeartScale = this.GetComponent<TweenScale>();
    }

    //开始破碎动画.
    public void Broke()
    {
        // The shake runs as a coroutine, and BreakHeart is called only after it ends, so the
        // halves split only once the shaking stops.
        StartCoroutine(StartShake(shakeTime));
    }

    //直接变空（只是图片变空了，没有动画，并没有破碎）
    public void EmptyIt()
    {
        heartSprite.spriteName = "HealthEmpty";
        brokenHeartContainerTr.SetActive(false);
    }

    // break heart with animation by tween.
    private void BreakHeart()
    {
        heartSprite.spriteName = "HealthEmpty";
        brokenHeartContainerTr.SetActive(true);
        UITweener[] uITweens = leftBrokenHeart.GetComponents<UITweener>();
        //分开的左边部分桃心
        foreach (UITweener tween in uITweens)
        {
            tween.PlayForward();
        }

        uITweens = rightBrokenHeart.GetComponents<UITweener>();
        //分开的右边部分桃心
        foreach (UITweener tween in uITweens)
        {
            tween.PlayForward();
        }
    }

    public IEnumerator StartShake(float gap)
    {
        // Real time is used, so the shake still advances and finishes when Time.timeScale is zero.
        timer = Time.realtimeSinceStartup;
        var originPos = tr.localPosition;
        while ((Time.realtimeSinceStartup - timer) <= gap)
        {
            // Starting from zero resets y to 0 and fixes z at -10 during the shake; only x follows
            // the original position. With shakeSpeed 60 and shakeWidth 3, x swings up to 3 units
            // either side, about 9.5 cycles per second.
            Vector3 pos = Vector3.zero;
            pos.x = originPos.x + Mathf.Sin(Time.realtimeSinceStartup * shakeSpeed) * shakeWidth;
            pos.z = -10;
            tr.localPosition = pos;
            yield return 0;
        }
        // The original position is restored before the halves split, so the broken heart sits
        // where it started.
        tr.localPosition = originPos;
        BreakHeart();
    }

    //直接恢复（只是图片变了，没有动画）
    [ContextMenu("Reset")]
    public void Reset()
    {
        // Rewinding both halves lets a later Broke play the split from its start.
        UITweener[] uITweens = rightBrokenHeart.GetComponents<UITweener>();
        foreach (UITweener tween in uITweens)
        {
            tween.ResetToBeginning();
        }

        uITweens = leftBrokenHeart.GetComponents<UITweener>();
        foreach (UITweener tween in uITweens)
        {
            tween.ResetToBeginning();
        }
        heartSprite.spriteName = "HealthFull";
        brokenHeartContainerTr.SetActive(false);
    }

    //恢复且播放动画（恢复效果）
    public void ResetWithAnimation()
    {
        NGUITools.PlaySound(heartResetAudioClip);
        UITweener[] uITweens = rightBrokenHeart.GetComponents<UITweener>();
        foreach (UITweener tween in uITweens)
        {
            tween.ResetToBeginning();
        }
        uITweens = leftBrokenHeart.GetComponents<UITweener>();
        foreach (UITweener tween in uITweens)
        {
            tween.ResetToBeginning();
        }
        heartSprite.spriteName = "HealthFull";
        brokenHeartContainerTr.SetActive(false);
        // The scale tween is rewound and then played forward, so it pops every time even after
        // earlier resets.
        totalHeartScale.ResetToBeginning();
        totalHeartScale.PlayForward();
    }

    [ContextMenu("ShowLost")]
    public void ShowLost()
    {
        Broke();
    }
}
