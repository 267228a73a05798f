using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Draws the power icons and the cooldown countdown. It listens for REFRESH_POWER_CONTROLLER, whose
/// "is_active" entry shows or hides the countdown, then recolors the icons from UserPower. Update
/// reads the remaining cooldown from PowerMessageManager and hides the countdown once power reaches
/// the maximum.
/// </summary>
public class PowerController : MonoBehaviour
{
	public GameObject[] powers;
	public GameObject countDownLabel;
	UILabel _countDownTime;
	PowerMessageManager pmm;
	private long _prevCUPTime;
	// Use this for initialization
	void Start ()
	{
		NotificationCenter.DefaultCenter.AddObserver (this, PowerManager.REFRESH_POWER_CONTROLLER);
		_countDownTime = countDownLabel.transform.GetComponent<UILabel> ();
		pmm = PowerMessageManager.Instance;
		// Checked before the first refresh so the icons reflect any temporary power.
		PowerManager.Instance.CheckTempPower ();
		HandleRefreshPowers (null);
	}

	void Update ()
	{
		long absoluteTime = PowerManager.Instance._absoluteTime.CurrentCUPTime ();
		long passTime = absoluteTime - _prevCUPTime;

		// passTime is a whole number, so this holds once at least one unit has passed.
		if (passTime >= 0.5f) {
			_countDownTime.text = SecondToFormat (pmm.CoolTimes);
		}

		if (passTime >= 1 && PowerManager.Instance._gameManager.UserPower >= PowerManager.Instance._gameManager.MaxUserPower) {
			SetCutDownLabelShow (false);
			HandleRefreshPowers (null);
		}
	}

	public void HandleRefreshPowers (NotificationCenter.Notification param)
	{
		if (param != null && param.data != null) {
			Hashtable userInfo = param.data;
			if (userInfo.ContainsKey ("is_active")) {
				// PowerMessageManager posts the strings "true" and "false", which
				// Convert.ToBoolean parses.
				bool isActive = Convert.ToBoolean (userInfo ["is_active"]);
				SetCutDownLabelShow (isActive);
			}
		}
		int power = PowerManager.Instance._gameManager.UserPower;
		for (int i = 0; i < powers.Length; i++) {
			GameObject gameObject = powers [i];
			// With power 3 and five icons, icons 0 to 2 turn red and 3 to 4 gray.
			if (i <= power - 1 && power != 0) {
				gameObject.transform.GetComponent<UISprite> ().spriteName = "power_red";
			} else {
				gameObject.transform.GetComponent<UISprite> ().spriteName = "power_gray";
			}
		}
	}

	public void SetCutDownLabelShow (bool isActive)
	{
		countDownLabel.SetActive (isActive);
	}

	string SecondToFormat (long second)
	{
		// 125 seconds gives "02:05"; hours are dropped, so 3700 gives "01:40"; a negative value
		// gives an empty string.
		if (second >= 0) {
			int time = Convert.ToInt32 (second);
			TimeSpan ts = new TimeSpan (0, 0, time);
			return ts.Minutes.ToString ().PadLeft (2, '0') + ":" + ts.Seconds.ToString ().PadLeft (2, '0');
		}
		return string.Empty;
	}
}
