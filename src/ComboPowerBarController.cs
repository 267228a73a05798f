/*
 * Tracks accumulated combo power, draws it as an eased three-segment fill and switches the bonus
 * button's look as power crosses the thresholds. IncreasePower adds power, recomputes the target
 * fill and moves the button through Disabled, Touchable, TouchablePhase2 and Max. Update then
 * eases the shown fill toward that target each frame. ReleasePower spends everything once at least
 * 1500 power is stored: it reads the bonus time and score from the current power, empties the
 * meter and hands both to GameLogicManager.StartBonus.
 */
using UnityEngine;

/// <summary>
/// Combo power meter: power fills three segments, unlocks bonus button states and is spent as a
/// timed bonus.
/// </summary>
public class ComboPowerBarController : MonoBehaviour {

  private const float FLOAT_1_3 = 1f/3;

  /// <summary>
  /// currentPower is the raw total, targetPercent its 0..1 fill, and displayingPercent the value
  /// actually drawn, which lags behind the target.
  /// </summary>
  private float currentPower = 0f;
  private float displayingPercent = 0f;
  private float targetPercent = 0f;

  /// <summary>
  /// Each entry is the power needed for one segment beyond the previous ones: cumulative thresholds
  /// are 1500, 3600 and 10000, which equals maxPower.
  /// </summary>
  private float [] powerLevels = new float[]{0, 1500, 2100, 6400};
  /// <summary>
  /// Bonus seconds indexed by power level 0..3.
  /// </summary>
  private float [] powerBonusTime = new float[]{0, 1.5f, 3f, 5f};
  private float maxPower = 10000f;

  public UISprite powerBar;
  public UIButton bonusButton;
  public UISpriteAnimation buttonRotatingLight;
  public UISpriteAnimation buttonTouchableAnimation;
  public UISpriteAnimation spreadHaloAnimation;
  /// <summary>
  /// Both speeds are fill fractions per second, so the defaults take 10 seconds to fill an empty
  /// bar and 2 seconds to drain a full one.
  /// </summary>
  public float growSpeed = 0.1f;
  public float emptySpeed = 0.5f;

  public GameObject scoreIncreaseLabelPrefab;
  public ParticleSystem powerIncreaseParticle;

  public AudioClip powerIncreaseAudioClip;
  public AudioClip powerEmptyAudioClip;
  public AudioClip powerLevelUpAudioClip;
  public AudioClip powerNotEnoughAudioClip;

  public enum BonusButtonState {
    Disabled = 0,
    Touchable = 1,
    TouchablePhase2 = 2,
    Max =3
  }

  /// <summary>
  /// Tracking the current state lets IncreasePower apply each transition, and play its sound, only
  /// when the state actually changes.
  /// </summary>
  private BonusButtonState bonusButtonState = BonusButtonState.Disabled;

  // Use this for initialization
  void Start () {
    currentPower = 0f;
    displayingPercent = 0f;
    powerBar.fillAmount = 0f;

    // Forcing Disabled here makes the button's visuals match the field's initial value.
    SetBonusButtonState(BonusButtonState.Disabled);
  }
	
	// Update is called once per frame
	void Update () {
    // Each branch clamps at the target, so the value never overshoots and the other branch cannot
    // fire afterwards in the same frame.
    if(displayingPercent < targetPercent) {
      displayingPercent += Time.deltaTime * growSpeed;
      if(displayingPercent > targetPercent) {
        displayingPercent = targetPercent;
      }
    }

    if(displayingPercent > targetPercent) {
      displayingPercent -= Time.deltaTime * emptySpeed;
      if(displayingPercent < targetPercent) {
        displayingPercent = targetPercent;
      }
    }

    // The sprite shows only three quarters of its fill range at full power.
    powerBar.fillAmount = displayingPercent*3/4f;
	}

  /// <summary>
  /// Each completed level adds a third; example: 2000 power gives 1/3 + 500/2100/3 ≈ 0.413.
  /// </summary>
  private float GetPowerPercent(float power) {
    float moddingPower = power;
    float percent = 0f;
    // Index 0 is the zero baseline, so the walk starts at the first real segment.
    for(int i = 1; i < powerLevels.Length; i++) {

      float powerLevel = powerLevels[i];
      // A non-positive entry is skipped, which also keeps the partial-segment division below from
      // dividing by zero.
      if(powerLevel <= 0) {
        continue;
      }
      if(moddingPower >= powerLevel) {
        percent += FLOAT_1_3;
        moddingPower -= powerLevel;
      } else {
        percent += (moddingPower/powerLevel * FLOAT_1_3);
        break;
      }
    }
    
    // Power beyond the last cumulative threshold adds nothing, so 12000 still gives about 1;
    // callers clamp away float rounding above 1.
    return percent;
  }

  [ContextMenu("TestPercent")]
  private void TestGetPowerPercent() {
    Debug.Log("percent:" + GetPowerPercent(200));
    Debug.Log("percent:" + GetPowerPercent(400));
    Debug.Log("percent:" + GetPowerPercent(610));
    Debug.Log("percent:" + GetPowerPercent(2000));
  }


  [ContextMenu("TesetBonusTime")]
  private void TestGetBonusTime() {
    Debug.Log("bonusTime:" + GetBonusTime(1999));
    Debug.Log("bonusTime:" + GetBonusTime(2000));
    Debug.Log("bonusTime:" + GetBonusTime(2999));
    Debug.Log("bonusTime:" + GetBonusTime(5600));
    Debug.Log("bonusTime:" + GetBonusTime(9999));
    Debug.Log("bonusTime:" + GetBonusTime(10000));
  }

  /// <summary>
  /// Returns 0..3, which is used directly as an index into powerBonusTime.
  /// </summary>
  private int GetCurrentPowerLevel(float power) {
    int levelCount = powerLevels.Length;
    float accumPower = 0;
    for (int i=1; i<levelCount; i++) {
      accumPower += powerLevels [i];
      if (power < accumPower) {
        // Level is the count of cumulative thresholds reached; example: 3600 returns 2, and 10000
        // or more returns 3.
        return i - 1;
      }
    }

    return levelCount - 1;
  }

  /// <summary>
  /// Nothing checks whether the state is already set, so calling this again with the same state
  /// re-applies its visuals.
  /// </summary>
  public void SetBonusButtonState(BonusButtonState state) {
    Debug.Log("set state:" + state);
    bonusButtonState = state;
    switch(state) {
      case BonusButtonState.Disabled:
        DisableBonusButton();
        break;
      case BonusButtonState.Touchable:
        EnableBonusButton();
        break;
      case BonusButtonState.TouchablePhase2:
        EnableBonusButtonPhase2();
        break;
      case BonusButtonState.Max:
        ShowBonusButtonMax();
        break;
    }
  }

  public bool IsPowerEnoughToBonus() {
    // 1500 is the first cumulative threshold, the same level at which IncreasePower makes the
    // button Touchable.
    float minPower = powerLevels [1];
    return currentPower >= minPower;
  }

  /// <summary>
  /// Shows the touchable animation and hides the halo, but leaves the rotating light's active state
  /// as it was.
  /// </summary>
  public void EnableBonusButton() {
    buttonTouchableAnimation.gameObject.SetActive(true);
    spreadHaloAnimation.gameObject.SetActive(false);
    buttonRotatingLight.framesPerSecond = 18;
    bonusButton.enabled = true;
    UISprite uiSprite = bonusButton.gameObject.GetComponent<UISprite>();
    uiSprite.spriteName = "BonusButton";
    uiSprite.MakePixelPerfect();
    // Both the sprite and the button's normalSprite are set, keeping the two in step.
    bonusButton.gameObject.GetComponent<UIButton>().normalSprite = "BonusButton";
  }

  /// <summary>
  /// Unlike Touchable, this state also activates the looping rotating light and restarts it; it
  /// leaves the halo as it was.
  /// </summary>
  public void EnableBonusButtonPhase2() {
    buttonTouchableAnimation.gameObject.SetActive(true);
    bonusButton.enabled = true;
    UISprite uiSprite = bonusButton.gameObject.GetComponent<UISprite>();
    uiSprite.spriteName = "BonusButton";
    uiSprite.MakePixelPerfect();
    buttonRotatingLight.loop = true;
    buttonRotatingLight.gameObject.SetActive(true);
    buttonRotatingLight.framesPerSecond = 18;
    buttonRotatingLight.Reset();
    bonusButton.gameObject.GetComponent<UIButton>().normalSprite = "BonusButton";
  }

  /// <summary>
  /// The UIButton component stays enabled here; only the animations and sprites change.
  /// </summary>
  public void DisableBonusButton() {
    buttonRotatingLight.gameObject.SetActive(false);
    buttonTouchableAnimation.gameObject.SetActive(false);
    spreadHaloAnimation.gameObject.SetActive(false);
    buttonRotatingLight.framesPerSecond = 18;
    bonusButton.enabled = true;
    bonusButton.gameObject.GetComponent<UIButton>().normalSprite = "BonusButtonDisabled";
    UISprite uiSprite = bonusButton.gameObject.GetComponent<UISprite>();
    uiSprite.spriteName = "BonusButtonDisabled";
    uiSprite.MakePixelPerfect();
  }

  public float GetCurrentPower() {
    return currentPower;
  }

  /// <summary>
  /// Max swaps the touchable animation for the spreading halo and uses the highlighted sprite.
  /// </summary>
  public void ShowBonusButtonMax() {
    buttonTouchableAnimation.gameObject.SetActive(false);
    spreadHaloAnimation.gameObject.SetActive(true);
    buttonRotatingLight.loop = true;
    buttonRotatingLight.gameObject.SetActive(true);
    buttonRotatingLight.framesPerSecond = 18;
    buttonRotatingLight.Reset();
    bonusButton.enabled = true;
    UISprite uiSprite = bonusButton.gameObject.GetComponent<UISprite>();
    uiSprite.spriteName = "BonusButtonHighlighted";
    uiSprite.MakePixelPerfect();
    bonusButton.gameObject.GetComponent<UIButton>().normalSprite = "BonusButtonHighlighted";
  }

  public void IncreasePower(float pwr) {
    powerIncreaseParticle.Play();

    // Outside the guide every increase is a fixed 750, whatever amount is passed in.
    if (!GlobalGameManager.Instance.isGuide) {
      // Example outside the guide: the second call reaches 1500 (Touchable), the fifth reaches
      // 3750 (Phase 2), and the fourteenth reaches 10500 (Max).
      pwr = 750;
    }

    currentPower += pwr;
    targetPercent = GetPowerPercent(currentPower);
    if(targetPercent > 1f) {
      targetPercent = 1f;
    }

    Debug.Log("power/max:" + currentPower + "/" + maxPower);

    // A single large increase can pass several thresholds in one call, applying each state in turn
    // and playing the level-up sound once for each.
    int currentLevel = GetCurrentPowerLevel(currentPower);
    if(bonusButtonState == BonusButtonState.Disabled && currentLevel >= 1) {
      SetBonusButtonState(BonusButtonState.Touchable);
      NGUITools.PlaySound(powerLevelUpAudioClip);
    }

    // Phase 2 is applied only while below maxPower so it does not override the Max state.
    if(bonusButtonState != BonusButtonState.TouchablePhase2 && currentLevel >=2 && currentPower < maxPower) {
      SetBonusButtonState(BonusButtonState.TouchablePhase2);
      NGUITools.PlaySound(powerLevelUpAudioClip);
    }

    if (currentPower >= maxPower && bonusButtonState != BonusButtonState.Max) {
      SetBonusButtonState(BonusButtonState.Max);
      NGUITools.PlaySound(powerLevelUpAudioClip);
    }
  }

  public void ReleasePower() {

    // Below 1500 nothing is spent and only the not-enough sound plays.
    if (!IsPowerEnoughToBonus ()) {
      NGUITools.PlaySound(powerNotEnoughAudioClip);
      return;
    }

    // Time and score are read before EmptyPower resets currentPower to zero.
    float bonusTime = GetBonusTime(currentPower);
    int bonusScore = GetBonusScore(currentPower);
    ShowScoreAdded(bonusScore);
    EmptyPower();

    GameLogicManager.Instance.StartBonus(bonusTime, bonusScore);
    NGUITools.PlaySound(powerEmptyAudioClip);
  }

  public void ShowScoreAdded(int score) {
    // Each call adds a new label as a child of this object, starting at local height 30 and
    // tweening up to 100.
    GameObject go = NGUITools.AddChild(gameObject, scoreIncreaseLabelPrefab);
    UILabel comboPowerLabel = go.GetComponent<UILabel>();
    comboPowerLabel.text = score.ToString();

    go.transform.localPosition = new Vector3(0, 30, 0);

    TweenPosition tweenPosition = go.GetComponent<TweenPosition>();
    // The tween's start is read back from the position just set, so the animation begins exactly
    // where the label was placed.
    tweenPosition.from = go.transform.localPosition;
    tweenPosition.to = new Vector3(0, 100, 0);

    tweenPosition.PlayForward();
  }

  [ContextMenu("Test Add Score")]
  private void TesetAddScore() {
    ShowScoreAdded(500);
  }

  /// <summary>
  /// Example: 5600 power is level 2, giving 3 seconds; 10000 is level 3, giving 5.
  /// </summary>
  private float GetBonusTime(float power) {
    int powerLevel = GetCurrentPowerLevel(power);
    return powerBonusTime[powerLevel];
  }

  public int GetBonusScore(float power) {
    // Example: 10000 power gives 2500 points.
    return Mathf.FloorToInt(power / 4);
  }

  public void ResetPower() {
    // displayingPercent is left alone, so Update drains the drawn bar toward zero at emptySpeed
    // rather than clearing it at once.
    currentPower = 0;
    targetPercent = GetPowerPercent(currentPower);
    if(targetPercent > 1f) {
      targetPercent = 1f;
    }
  }

  [ContextMenu("ShowGrow")]
  public void IncreaseLittle() {
    // Outside the guide, IncreasePower replaces this 8, and the 33.3 below, with 750.
    IncreasePower(8);
  }

  [ContextMenu("Grow 1_3")]
  public void Increase1_3() {
    IncreasePower(33.3f);
  }

  [ContextMenu("EmptyPower")]
  public void EmptyPower() {
    // Resetting first sets the target fill to zero before the button returns to Disabled.
    ResetPower();
    // Emptying also sends the button back to Disabled.
    SetBonusButtonState(BonusButtonState.Disabled);
  }
}
