/*
 * Runs the bonus panel. ShowBonus raises the screen mask, restarts the grouped tweens, plays the
 * spotlight and enables the particles after a delay. During play, ShowBonusNumber and
 * UpdateProgressBar refresh the counter, fireworks and timer bar. CloseBonus plays the exit as a
 * timed sequence, hiding the panel and mask before running the callback, while CloseImmediately
 * hides everything at once.
 */
using UnityEngine;
using System.Collections.Generic;
public class NewBonusPanelController : MonoBehaviour {
    public GameObject ParticleObject;
	public ParticleSystem SpotlightBaselineParticle;
    public UILabel bonusNumberLabel;
    public TweenScale labelTweenScale;
    public CatRewarder catRewarder;

    public TweenScale[] TweenScales;
    public TweenAlpha[] TweenAlphas;
    public TweenPosition[] TweenPositions;

    private List<Object> tweenList;

    public GameObject BonusTweens;

    private TweenScale BonusTweenScale;

    public TweenAlpha RadiatorLightTweenAlpha;
    public TweenPosition ProgressTweenPosition;

    public GameObject fireworkPrefab;

    public UISprite timeProgressBar;

    public TweenAnimationManager tweenAnimationManager;

    public bool isShowing = false;

	// Use this for initialization
	void Start () {
	    if (tweenList == null) {
	        InitTweenList();
	    }
	}

    public void ShowBonus() {
        isShowing = true;
        if (tweenList == null) {
            InitTweenList();
        }

        MaskUtil.Instance.ShowMask();
        TweenAnimationReset();
        System.Action func = delegate {
            if (isShowing) {
                this.ParticleObject.SetActive(true);
            }
        };
        // The particles turn on 0.6 seconds after the panel opens, so they start after the reset
        // tweens rather than with them; a panel closed by then keeps them off.
        TaskUtil.Instance.Execute(func, 0.6f, false);
        this.gameObject.SetActive(true);

		// 开启背景光
    	SpotlightBaselineParticle.Play(); 


    }

    public void UpdateProgressBar(float left, float total) {
        // Shows the remaining fraction. For example, 3 left of 10 fills 0.3 of the bar.
        timeProgressBar.fillAmount = left / total;
    }

    public void ShowBonusNumber(int num) {
        bonusNumberLabel.gameObject.SetActive(true);
        bonusNumberLabel.text = "x" + num;
        labelTweenScale.ResetToBeginning();
        labelTweenScale.PlayForward();
        ShowFirework();
    }

    void ShowFirework() {
        GameObject go = NGUITools.AddChild(this.gameObject, fireworkPrefab);

        // Each call adds another firework child at a random spot within ±100 horizontally and ±50
        // vertically of the panel centre.
        go.transform.localPosition = new Vector3(Random.Range(-100f, 100f), Random.Range(-50f, 50f), 0);
    }

    public void CloseBonus(System.Action callback = null) {
        isShowing = false;
        ProgressTweenPosition.PlayReverse();
        System.Action func1 = delegate {
            RadiatorLightTweenAlpha.enabled = true;
            RadiatorLightTweenAlpha.PlayForward();
        };
        System.Action func2 = delegate {
            BonusTweenScale.enabled = true;
            BonusTweenScale.PlayForward();
        };
        System.Action func3 = delegate {
            // Rewinding and disabling these tweens leaves them ready for the next ShowBonus.
            // Playing ProgressTweenPosition forward undoes the reverse started when closing began.
            RadiatorLightTweenAlpha.ResetToBeginning();
            RadiatorLightTweenAlpha.enabled = false;
            BonusTweenScale.ResetToBeginning();
            BonusTweenScale.enabled = false;
            ProgressTweenPosition.PlayForward();
            this.gameObject.SetActive(false);
            this.ParticleObject.SetActive(false);
            MaskUtil.Instance.CloseMask();
        };

        System.Action func4 = delegate {
            bonusNumberLabel.gameObject.SetActive(false);
            if (callback != null) {
                callback();
            }
        };

        // All delays count from this call. The progress bar slides back now, the light fades at
        // 0.3 s and the bonus scales at 0.4 s. Everything resets and hides at 0.7 s, and at 1 s
        // the number label hides and the callback runs.
        TaskUtil.Instance.Execute(func1, 0.3f, false);
        TaskUtil.Instance.Execute(func2, 0.4f, false);
        TaskUtil.Instance.Execute(func3, 0.7f, false);
        TaskUtil.Instance.Execute(func4, 1f, false);
    }

    public void CloseImmediately() {
        isShowing = false;
        this.gameObject.SetActive(false);
        this.ParticleObject.SetActive(false);
        MaskUtil.Instance.CloseMask();
    }

    void TweenAnimationReset() {
        tweenAnimationManager.TweenAnimationResetAndPlay();
        Debug.Log(" tweenList count is 0 ,Unable to reset ");
    }

    void InitTweenList() {
        timeProgressBar.fillAmount = 1;

        TweenScale[] tweenScales = BonusTweens.GetComponents<TweenScale>();
        // With fewer than three TweenScale components the first one is used; otherwise the third
        // (index 2) is used.
        if (tweenScales.Length < 3) {
            BonusTweenScale = tweenScales[0];
        }
        else {
            BonusTweenScale = tweenScales[2];
        }

        // A new manager is built each time this runs, replacing any earlier one along with its
        // registered tweens.
        tweenAnimationManager = new TweenAnimationManager();
        tweenAnimationManager.AddTween(TweenScales);
        tweenAnimationManager.AddTween(TweenAlphas);
        tweenAnimationManager.AddTween(TweenPositions);
    }
}
