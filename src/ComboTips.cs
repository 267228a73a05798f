/*
 * Shows the combo banner. Show writes the score into a label and restarts every tweener found on
 * that label's object. SetComboStyle then picks a sprite name and font for the combo count, and
 * the combo scale tween is replayed. Counts of exactly 10 and 20 also trigger the great tip, with
 * false and true respectively. Onfinish hides the banner.
 */
using UnityEngine;

public class ComboTips : MonoBehaviour {
  
  public string[] comboTipNames;
  public UIFont[] comboTipLabelFonts;

  public GameObject labelObject;

  private UILabel label;

  private UITweener[] tweens;

  public UISprite comboSprite;
  public UILabel comboLabel;
  public TweenScale comboTweenScale;

  public GreatTipController greatTipController;

  private bool isInit = false;

  /// <summary>
  /// Caches the UILabel and every UITweener on labelObject. Show depends on both caches.
  /// </summary>
  public void Init() {
    if(!isInit) {
      label = labelObject.GetComponent<UILabel>();
      tweens = labelObject.GetComponents<UITweener>();
    }
  }

  public void Show(int comboCount, int score) {

    Init();
    label.text = score.ToString();
    gameObject.SetActive(true);

    foreach(UITweener tween in tweens) {
      tween.ResetToBeginning();
      tween.PlayForward();
    }

    SetComboStyle(comboCount);
    comboTweenScale.ResetToBeginning();
    comboTweenScale.PlayForward();

    // Only the exact counts 10 and 20 trigger the tip, so counts in between do not show it again.
    if(comboCount == 10) {
      greatTipController.ShowTip(false);
    }

    if(comboCount == 20) {
      //show great
      greatTipController.ShowTip(true);
    }
  }

  private void SetComboStyle(int comboCount) {

    string spriteName = null;

    // comboCount is 1-based, so a count of 3 uses comboTipNames[2]. Any count past the array's
    // length reuses its last name.
    if(comboCount <= comboTipNames.Length) {
      spriteName = comboTipNames[comboCount-1];
    } else {
      spriteName = comboTipNames[comboTipNames.Length - 1];
    }

    // The first font is used below 10 combos and the second from 10 upward.
    if(comboCount < 10) {
      comboLabel.bitmapFont = comboTipLabelFonts[0];
    } else {
      comboLabel.bitmapFont = comboTipLabelFonts[1];
    }

    comboSprite.spriteName = spriteName;
    comboLabel.text = comboCount.ToString();
  }

  public void Onfinish() {
    gameObject.SetActive(false);
  }
}
