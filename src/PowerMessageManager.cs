/*
 * Keeps a persistent singleton that regenerates power over time. Start measures the time since the
 * cached power timestamps and calls InitPowerTime. Update counts the cooldown down and calls
 * InitPowerTime again when a full interval has passed or while the deduct flag is set below
 * maximum. InitPowerTime grants the earned power and stores the leftover partial interval back
 * into GlobalGameManager's cached timestamps. It then tells PowerController whether to show the
 * countdown.
 */
using UnityEngine;
using System.Collections;
using DORVARA;

public class PowerMessageManager : MonoBehaviour
{
	private static PowerMessageManager _instance;
	private int _timeSaveInterval;
	/// <summary>
	/// Starts at 300 until InitPowerTime sets it from PowerInterval.
	/// </summary>
	private long _coolTimes = 300;
	private int _powerSaveCacheInterval = 5;
	private GlobalGameManager _gameManager;
	private bool _IsInitFinish;
	private bool _isDeductPower;
	private long _prevCUPTime;
	private DORVARAAbsoluteTime _absoluteTime;

	/// <summary>
	/// The static constructor runs on first use of the type and creates a holder that survives
	/// scene loads.
	/// </summary>
	static PowerMessageManager ()
	{
		
		if (_instance == null) {
			GameObject holder = new GameObject ("PowerMessageManager");
			_instance = holder.AddComponent<PowerMessageManager> ();
			DontDestroyOnLoad (holder);
		}
	}

	public static PowerMessageManager Instance {
		get {
			// Logs the error but still returns the null reference.
			if (_instance == null)
				Debug.LogError (" PowerMessageManager is not init ");
			return _instance;
		}
	}

	public long CoolTimes {
		get {
			return _coolTimes;
		}
	}

	private long _powerInterval {
		get {
			return PowerManager.Instance.PowerInterval;
		}
	}

	public bool IsDeductPower {
		get {
			return _isDeductPower;
		}
		set {
			_isDeductPower = value;
		}
	}

	void Start ()
	{
		_absoluteTime = DORVARAAbsoluteTime.Instance;
		_gameManager = GlobalGameManager.Instance;
		PowerManager.Instance.CheckTempPower ();
		long passTime = _absoluteTime.CheckAbsoluteTime (_gameManager.PrevPowerCacheSystemTime, _gameManager.PrevPowerCacheCPUTime);
		InitPowerTime (passTime);
	}

	void Update ()
	{
		long passTime = _absoluteTime.CheckAbsoluteTime (_gameManager.PrevPowerCacheSystemTime, _gameManager.PrevPowerCacheCPUTime);
		long absoluteTime = _absoluteTime.CurrentCUPTime ();
		long currentPassTime = absoluteTime - _prevCUPTime;
		
		// After a gap longer than one unit, such as a pause, the whole gap is subtracted; the
		// first tick, with _prevCUPTime still 0, subtracts only one.
		if (_coolTimes > 0 && currentPassTime >= 1) {
			if (currentPassTime > 1 && _prevCUPTime > 0) {
				_coolTimes -= currentPassTime;
				_prevCUPTime = absoluteTime;
			} else if (currentPassTime >= 1) {
				_coolTimes--;
				_prevCUPTime = absoluteTime;
			}
			
			if (_isDeductPower && _gameManager.UserPower < _gameManager.MaxUserPower) {
				Debug.Log ("=========_isDeductPower init");
				InitPowerTime (passTime);
			}
		}
		
		// The regular regeneration path, blocked until Start has finished and while power is full
		// or flagged for deduction.
		if (passTime >= _powerInterval && _IsInitFinish && _gameManager.UserPower < _gameManager.MaxUserPower && !_isDeductPower) {
			Debug.Log ("========= _powerInterval init");
			InitPowerTime (passTime);
		}
	}

	long GetPrevPassTime ()
	{
		long prevPowerTime = _gameManager.PrevPowerCacheCPUTime;
		long prevCountPowerTime = _gameManager.PrevCountPowerCacheCPUTime;
		long passTime = prevCountPowerTime - prevPowerTime;
		// A negative gap between the two cached times counts as no time passed.
		if (passTime < 0)
			return 0;
		return _powerInterval - passTime;
	}

	public void UpdatePowerInfo ()
	{
		PowerManager.Instance.PowerDeduct ();
	}

	void InitPowerTime (long passTime)
	{
		int num = PowerManager.Instance.CountPowerAdd (passTime);
		// While the deduct flag is set, no power is granted and the partial interval is discarded.
		if (_isDeductPower)
			num = 0;
		int add_power = num + _gameManager.UserPower;
		// With a 300-unit interval and 720 passed, 120 remains, so _coolTimes becomes 180 and the
		// cached times are moved back by 120 to keep that progress.
		long remainTime = passTime % _powerInterval;
		if (_isDeductPower)
			remainTime = 0;

		// Reaching the maximum hides the countdown and sets the deduct flag, which then blocks the
		// regular regeneration path in Update.
		if (add_power >= _gameManager.MaxUserPower) {
			Hashtable userInfo = new Hashtable ();
			userInfo.Add ("is_active", "false");
			NotificationCenter.DefaultCenter.PostNotification (this, PowerManager.REFRESH_POWER_CONTROLLER, userInfo);
			_isDeductPower = true;
		} else {
			_isDeductPower = false;
			Hashtable userInfo = new Hashtable ();
			userInfo.Add ("is_active", "true");
			NotificationCenter.DefaultCenter.PostNotification (this, PowerManager.REFRESH_POWER_CONTROLLER, userInfo);
		}

		_coolTimes = _powerInterval - remainTime;
		_gameManager.PrevPowerCacheCPUTime = _absoluteTime.CurrentCUPTime () - remainTime;
		_gameManager.PrevCountPowerCacheCPUTime = _absoluteTime.CurrentCUPTime ();
		_gameManager.PrevPowerCacheSystemTime = _absoluteTime.GetTimeStamp (true) - remainTime;
		_IsInitFinish = true;
		// Power is added last, after the timestamps are stored.
		PowerManager.Instance.PowerAdd (num);
	}

	void SavePowerInfo ()
	{
		_gameManager.SavePlayerData ();
	}

	IEnumerator WaitForOneSecond ()
	{
		// Counts the cooldown down once per second until it reaches zero.
		while (_coolTimes > 0) {
			_coolTimes--;
			yield return new WaitForSeconds (1f);
		}
	}

	void RefreshPower ()
	{
		
	}
}
