/*
 * Manages the player's power value stored on GlobalGameManager. It adds and deducts whole points
 * with clamping, saves through SavePlayerData and posts a refresh notification after each change.
 * It also records a pending temporary deduction as timestamps, which CheckTempPower settles later.
 * Every spending path first asks ItemStatusMannager.IsInfinitePower, which is true whenever
 * IsRemovePower is. The time helper and game manager are fetched lazily and can be replaced
 * through their setters.
 */
using UnityEngine;
using System;
public class PowerManager
{
    private static PowerManager _instance;

    public static string REFRESH_POWER_CONTROLLER = "HandleRefreshPowers";

    /// <summary>
    /// 最大可获得体力时间间隔
    /// </summary>
    public long PowerInterval = 900;

    private bool _isTempPower = false;

    private DORVARA.DORVARAAbsoluteTime _at;
    private GlobalGameManager _gm;

    public PowerManager()
    {
    }

    static PowerManager()
    {
        _instance = new PowerManager();
    }

    #region Properties

    public static PowerManager Instance
    {
        get 
        {
            if(_instance == null)
                _instance = new PowerManager();
            return _instance;
        }
    }

    public bool IsTemPower {
        get {
            _isTempPower = false;
            // A pending temporary deduction exists while either stored time is positive. The
            // getter recomputes this on every read, so a value given to the setter lasts only
            // until the next read.
            if( _gameManager.PrevTempPowerCacheCPUTime > 0 || _gameManager.PrevTempPowerCacheSystemTime > 0)
                _isTempPower = true;
            return _isTempPower;
        }
        set { _isTempPower = value; }
    }

    public DORVARA.DORVARAAbsoluteTime _absoluteTime {
        get {
            if (_at == null) {
                _at = DORVARA.DORVARAAbsoluteTime.Instance;
            }
            return _at;
        }
        set { _at = value; }
    }

    public GlobalGameManager _gameManager {
        get {
            if (_gm == null) {
                _gm = GlobalGameManager.Instance;
            }
            return _gm;
        }
        set { _gm = value; }
    }

    public bool IsHavePower {
        get {
            
            // Reads the singleton rather than this instance. Because IsRemovePower is fixed at
            // true, this property is always true.
            if (PowerManager.Instance.IsRemovePower) {
                
                return true;
            }
            if (_gameManager.UserPower > 0) {
                return true;
            }
            return false;
        }
    }

    public bool IsTheFirstShareForWeiXin {

        get {
            // True once the current timestamp is past the stored first-share time.
            if (_absoluteTime.GetTimeStamp(true) > _gameManager.WeiXinTheFirstShareTime) {

                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// 永久体力值（只有金钱购买才有该属性）
    /// </summary>
    public bool IsInfinitePower
    {
        get
        {
            return ItemStatusMannager.Instance.IsInfinitePower;
        }
    }

    /// <summary>
    /// 是否是体力满状态
    /// </summary>
    public bool IsFullPower
    {
        // Because the test is >=, power above the maximum also counts as full.
        get { return _gameManager.UserPower >= _gameManager.MaxUserPower ? true : false; }
    }

    /// <summary>
    /// 无体力状态
    /// </summary>
    public bool IsRemovePower {
        get { 
            // Returns true unconditionally. As a result IsHavePower and
            // ItemStatusMannager.IsInfinitePower are always true, PowerDeduct, TempPowerDeduct and
            // CheckTempPower return early, and RepPower always refills.
            return true;
        }
    }

    #endregion

    public ObscuredUserDefaults ObscuredUserDefault {
        get { return ObscuredUserDefaults.Instance;}
    }
    #region Method

    public bool PowerAdd()
    {
        return PowerAdd(1);
    }

    public bool PowerAdd(int num)
    {
        // When power is already full nothing changes and false is returned, but a refresh is still
        // posted so views resync.
        if (IsFullPower)
        {
            Debug.Log("gameManager.UserPower allready > Max");
            NotificationCenter.DefaultCenter.PostNotification(PowerMessageManager.Instance, REFRESH_POWER_CONTROLLER);
            return false;
        }
        else if (_gameManager.UserPower + num > _gameManager.MaxUserPower)
        {
            // Clamps to the maximum. For example, with a maximum of 5, power 4 and num 3 give 5,
            // not 7.
            _gameManager.UserPower = _gameManager.MaxUserPower;
        }
        else
        {
            _gameManager.UserPower += num;
        }

        SavePowerInfo();
        
        NotificationCenter.DefaultCenter.PostNotification(PowerMessageManager.Instance, REFRESH_POWER_CONTROLLER);
        
        return true;
    }

    public bool PowerDeduct()
    {
        if (ItemStatusMannager.Instance.IsInfinitePower)
        {
            // Infinite power spends nothing and returns false, the same result as having no power.
            return false;
        }

        if (_gameManager.UserPower <= 0)
        {
            Debug.Log("gameManager.UserPower allready < 0");
            NotificationCenter.DefaultCenter.PostNotification(PowerMessageManager.Instance, REFRESH_POWER_CONTROLLER);
            return false;
        }
        
        _gameManager.UserPower--;
        
        SavePowerInfo();

        NotificationCenter.DefaultCenter.PostNotification(PowerMessageManager.Instance, REFRESH_POWER_CONTROLLER);
        
        return true;
    }
    
    private void SavePowerInfo()
    {
        _gameManager.SavePlayerData();

    }

    public void TempPowerDeduct()
    {
        if (ItemStatusMannager.Instance.IsInfinitePower)
        {
            return;
        }


        // Records the CPU and system time of a pending deduction instead of spending power now;
        // CheckTempPower settles it later.
        _gameManager.PrevTempPowerCacheCPUTime = _absoluteTime.CurrentCUPTime();
        _gameManager.PrevTempPowerCacheSystemTime = _absoluteTime.GetTimeStamp(true);

        _gameManager.SaveTempPowerTime();
    }

    public void TempPowerClear()
    {

        _gameManager.PrevTempPowerCacheCPUTime = 0;
        _gameManager.PrevTempPowerCacheSystemTime = 0;

        _gameManager.SaveTempPowerTime();
    }

    public void CheckTempPower()
    {

        if (ItemStatusMannager.Instance.IsInfinitePower)
        {
            return;
        }


        if (IsTemPower) {

            GlobalGameManager gm = GlobalGameManager.Instance;
            // If power is full when the deduction is settled, the power cache times restart from
            // now. Counting from those times therefore begins when power drops below the maximum.
            if (gm.UserPower >= gm.MaxUserPower) {
                Debug.Log(" UserPower >= MaxUserPower, Reset the time ");
                _gameManager.PrevPowerCacheCPUTime = _absoluteTime.CurrentCUPTime();
                _gameManager.PrevCountPowerCacheCPUTime = _absoluteTime.CurrentCUPTime();
                _gameManager.PrevPowerCacheSystemTime = _absoluteTime.GetTimeStamp(true);
            }

            _gameManager.UserPower--;
            SavePowerInfo();
        }
        // Reached whenever power is not infinite, so the pending record is cleared whether or not
        // one existed.
        TempPowerClear();
    }

    public void RepPower()
    {
        
        if (ItemStatusMannager.Instance.IsInfinitePower)
        {
            // Refills only when power is infinite; otherwise it does nothing.
            _gameManager.UserPower = _gameManager.MaxUserPower;
            SavePowerInfo();
        }
    }

    #region helper

    public int CountPowerAdd(long passTime)
    {
        // Only whole intervals count. A passTime of 2000 with an interval of 900 gives 2.22, which
        // floors to 2. A negative passTime floors below 0 and is clamped to 0.
        float powerFloat = (float)passTime / PowerInterval;
        int number = Convert.ToInt32(Math.Floor(powerFloat));
        if (number < 0)
        {
            number = 0;
            Debug.Log("powerAdd < 0 ");
        }
        return number;
    }
    #endregion  

    #endregion
}
