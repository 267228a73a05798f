/*
 * Shows a shrinking combo timer bar and the current combo count. FirstShow slides the bar in, and
 * when that tween finishes it starts the counter from a full bar. From then on Update drains
 * fillAmount over fullTime seconds. When the bar empties, CloseProcessBar hides it, stops counting
 * and posts a combo-over notification. SetComboCount updates the label and recomputes fullTime
 * from the count, so the bar drains faster as combos grow.
 */
using UnityEngine;

public class ComboProgressBarController : MonoBehaviour {

    public UISprite processBar;
    public UILabel comboCountLabel;

    /// <summary>
    /// Seconds for a full drain; replaced by GetFullTime on each SetComboCount call.
    /// </summary>
    private float fullTime = 5.0f;

    public int baseWidth = 280;

    public float baseSpeed = Mathf.PI * 2;

    private float usedTime = 0;

    private Transform tr;

    public bool isCounterStarted;

    public GameObject comboFlash;

    private bool hasAppeared;

    private TweenPosition tweenPosition;

    public TweenScale starTweenScale;

    void HideComboFlash() {
        comboFlash.SetActive(false);
    }

    void Awake() {
        Instance = this;
    }

    void Start() {
        NotificationCenter.DefaultCenter.AddObserver(this, "GameOverNotificationHandler");
    }

    void GameOverNotificationHandler() {
        HideComboFlash();
    }

    void Update() {

        if (isCounterStarted)
        {

            this.usedTime += Time.deltaTime;

            // Remaining fraction, e.g. after 2 of 5 seconds the fill is 0.6; at zero or below the
            // bar closes.
            var time = 1 - this.usedTime / this.fullTime;
            if (time > 0)
            {
                processBar.fillAmount = time;
            }
            else
            {
                CloseProcessBar();
            }
        }
    }

    public void FinishProgressImmediately()
    {
        // The fill is zeroed first so the bar reads empty before it is hidden.
        processBar.fillAmount = 0;
        CloseProcessBar();
    }

    /// <summary>
    /// 重置进度条
    /// </summary>
    public void ResetBar()
    {
        processBar.fillAmount = 1;
        this.usedTime = 0;
        
        this.gameObject.SetActive(true);

    }

    /// <summary>
    /// 第一次显示
    /// </summary>
    public void FirstShow()
    {
        comboFlash.SetActive(true);

        Debug.Log("First Show");

        this.gameObject.SetActive(true);

        if (tweenPosition == null)
        {
            tweenPosition = this.gameObject.GetComponent<TweenPosition>();
        }
        

        // Rewinding lets the slide-in replay each time FirstShow runs.
        tweenPosition.ResetToBeginning();

        //wait until the animation is over
        tweenPosition.SetOnFinished(() => { 

            this.isCounterStarted = true; 
        
            // Calling ResetBar inside the finish callback starts the drain from full only after
            // the slide-in ends.
            this.ResetBar();
           
        });

        tweenPosition.PlayForward();
    }

    public void CloseProcessBar()
    {
      
        // The notification goes out before the counting flag clears and the object is deactivated.
        NotificationCenter.DefaultCenter.PostNotification(this,"ComboProgressOverNotificationHandler");

        this.isCounterStarted = false;

        this.gameObject.SetActive(false);
        comboFlash.SetActive(false);
    }

    public bool IsOnProgress()
    {
        // Visibility doubles as the in-progress flag, because CloseProcessBar hides the object.
        return this.gameObject.activeSelf;
    }

    public void StartStarShadeAnimation()
    {
        
    }

    public void SetComboCount(int count)
    {
        // The star pulse plays only from the second combo on.
        if (count > 1)
        {
            starTweenScale.ResetToBeginning();
            starTweenScale.PlayForward();
        }

        this.comboCountLabel.text = "" + count;

        this.fullTime = GetFullTime(count);
    }

    /// <summary>
    /// 获取进度条时间
    /// </summary>
    private float GetFullTime(int comboCount)
    {
        float base_time = 0;
        // Time shrinks as the count grows: a count of 5 gives lerp(1.5π, 2π, 0.5) = 1.75π ≈ 5.50,
        // a count of 15 gives lerp(π, 1.5π, 0.5) = 1.25π ≈ 3.93, and above 20 it is fixed at 0.75π
        // ≈ 2.36.
        if (comboCount <= 10)
        {
            base_time = Mathf.Lerp(Mathf.PI * 1.5f, Mathf.PI * 2, 1 - comboCount / 10f);
        }
        else if (comboCount <= 20)
        {
            base_time = Mathf.Lerp(Mathf.PI, Mathf.PI * 1.5f, 1 - (comboCount - 10) / 10f);
        }
        else
        {
            base_time = Mathf.PI * 1.5f * 0.5f;
        }
        bool IsBuyComboContinuous = ItemStatusMannager.Instance.IsBuyComboContinuous;

        // The bought item stretches the time by half, and the result is then divided by 1.2; e.g.
        // a count of 5 with the item gives 1.75π × 1.5 / 1.2 ≈ 6.87 seconds.
        if (IsBuyComboContinuous)
        {
            base_time = 1.5f * base_time;
        }

        return base_time / 1.2f;

    }


    public static ComboProgressBarController Instance { get; private set; }

}
