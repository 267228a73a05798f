/*
 * Shows the victory panel: it activates the object, raises the mask, replays every tween on
 * finishSprite from its start and plays the particle fireworks. Close plays those tweens backward
 * and deactivates the panel after a delay.
 */
using UnityEngine;

/// <summary>
/// 游戏结束胜利后显示的portal动画界面.
/// </summary>
public class GameFinishPanelController : MonoBehaviour
{
    public GameObject finishSprite;
    public ParticleSystem particleSys;

    public void Show()
    {
        gameObject.SetActive(true);
        MaskUtil.Instance.ShowMask();

        UITweener[] uITweens = finishSprite.GetComponents<UITweener>();
        foreach (var tween in uITweens)
        {
            // Rewinding before PlayForward makes a repeated Show start the animation from the
            // beginning, not from where the last one stopped.
            tween.ResetToBeginning();
            tween.PlayForward();
        }

        ShowFireworks();
    }

    private void ShowFireworks()
    {
        particleSys.Play();
    }

    public void Close()
    {
        UITweener[] uITweens = finishSprite.GetComponents<UITweener>();
        foreach (var tween in uITweens)
        {
            tween.PlayReverse();
        }
        // Deactivation is deferred 0.5 seconds so the reversed tweens can be seen while they run.
        TaskUtil.Instance.Execute(delegate
        {
            gameObject.SetActive(false);
        }, 0.5f, true);
    }
}
