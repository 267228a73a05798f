/*
 * Shows and hides a bonus panel and tracks its visibility in isShowing. ShowBonus opens the panel
 * with the number hidden, and ShowBonusNumber later reveals an "x"-prefixed count.
 */
using UnityEngine;

public class BonusPanelController : MonoBehaviour {

    public TweenScale bonusTweenScale;

	public UILabel bonusNumberLabel;

	public TweenScale labelTweenScale;

	public GameObject fireworkPrefab;

	public bool isShowing = false;

	public void ShowBonus()
	{
		isShowing = true;
		bonusNumberLabel.gameObject.SetActive(false);
      	this.gameObject.SetActive(true);
    }

	public void HideImmediately()
	{
		isShowing = false;
		this.gameObject.SetActive(false);
	}

    public void HideBonus()
    {
		isShowing = false;
        this.gameObject.SetActive(false);
    }

	public void ShowBonusNumber(int num)
	{
		bonusNumberLabel.gameObject.SetActive(true);

		bonusNumberLabel.text = "x"+num.ToString();

		// Each tween is reset before PlayForward so that it replays from its first frame on every
		// call, even if an earlier play has already finished.
		labelTweenScale.ResetToBeginning();
		labelTweenScale.PlayForward();

		bonusTweenScale.ResetToBeginning();
		bonusTweenScale.PlayForward();
		ShowFirework();
	}


	
	private void ShowFirework()
	{
	}
}
