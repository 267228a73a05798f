/*
 * Drives decorative tweens on a button. The light tween plays at start and then again every five
 * seconds of frame time; the star and halo tweens play only when PlayStars or PlayHalo is called.
 * Every play enables the tween and rewinds it first, so it runs from its start.
 */
using UnityEngine;

public class ButtonAnimationController : MonoBehaviour {

    public TweenScale[] Stars;

    public TweenRotation Light;

    public TweenAlpha Halo;

    private float _interval = 0f;

    void Start()
    {
        PlayLight();
    }

    void Update()
    {
        _interval += Time.deltaTime;
        // The timer is reset to zero rather than reduced by 5, so any overshoot is dropped.
        if (_interval >= 5)
        {
            PlayLight();
            _interval = 0f;
        }
    }

    public void PlayStars()
    {

        foreach (var star in Stars)
        {
            star.enabled = true;
            star.ResetToBeginning();
            star.PlayForward();
        }
    }

    public void PlayLight()
    {
        Light.enabled = true;
        Light.ResetToBeginning();
        Light.PlayForward();

    }

    public void PlayHalo()
    {
        Halo.enabled = true;
        Halo.ResetToBeginning();
        Halo.PlayForward();
    }

}
