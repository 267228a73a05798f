/*
 * Holds the player's persistent progress: stamina and its timer timestamps, tutorial flags, revive
 * pills, daily share timing, chapter stars and unlocks, best score, height and combo, a generated
 * UUID and the mute setting. A static constructor creates the single instance on its own
 * GameObject and calls LoadPlayerData. That method reads cached values from two stores: plain
 * UserDefaults for the guide, first-start and mute values, and ObscuredUserDefaults for the other
 * progress data. Some properties read or write the store on every access, while others change
 * cached fields that reach storage only through SavePlayerData, SaveUserPower or
 * SaveTempPowerTime. It also loads NGUI prefabs under the UI Root.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using System.Runtime;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

public class GlobalGameManager : MonoBehaviour
{
    private const string CURRENT_FINISHEDCHPATER_KEY = "CURRENT_FINISHEDCHPATER_KEY";

    private static GlobalGameManager _instance;
    public static GlobalGameManager Instance
    {
        get { return _instance; }
    }
    /// <summary>
    /// Runs before the type is first used, so Instance exists and player data is loaded as soon as
    /// any member is touched.
    /// </summary>
    static GlobalGameManager()
    {
        if (_instance == null)
        {
            GameObject go = new GameObject("Global Game Manager");
            _instance = go.AddComponent<GlobalGameManager>();
            _instance.LoadPlayerData();
        }
    }
	#region >>>>>>>管理体力

	public int UserPower
	{
		// Reads are clamped to 0..MaxUserPower, so a stored 7 reads as 5 and a stored -2 reads as
		// 0.
		get {
			if (_userPower < 0) {
				return 0;
			}
			if (_userPower > MaxUserPower) {
				return MaxUserPower;
			}
			return _userPower;
		}
		set { 
			if (value < 0) {
				_userPower = 0;
			}
			if (value > MaxUserPower) {
				_userPower = MaxUserPower;
			}
			_userPower = value;
		}
	}

    /// <summary>
    /// 是否开始引导
    /// </summary>
    public bool isGuide
    {
        // Read straight from UserDefaults on each access, unlike the bonus and combo flags, which
        // are cached at load.
        get {
            return UserDefault.GetBool(KEY_GUIDE_STEP);
        }
        set { 
            UserDefault.SetBool(KEY_GUIDE_STEP, value);
            UserDefault.Synchronize();
        }
    }

    /// <summary>
    /// 是否已经进行过Bonus引导
    /// </summary>
    public bool IsBonusGuide
    {
        get
        {
            return _isbonusGuide;
        }
        // Writes and synchronizes the store first, then updates the cached copy that the getter
        // returns.
        set
        {
            UserDefault.SetBool(KEY_BONUS_GUIDE, value);
            UserDefault.Synchronize();
            _isbonusGuide = value;
        }

    }
    public bool IsfinishFirstCombo
    {
        get
        {
            return _isFinishFirstCombo;
        }
        set
        {
            UserDefault.SetBool(KEY_FIRST_COMBO_GUIDE,value);
            UserDefault.Synchronize();
            _isFinishFirstCombo = value;
        }
    }
    //设置用户最大体力
    public int MaxUserPower {
		// Fixed cap of 5, used by the UserPower clamp and as the starting power on a first launch.
		get { return 5; }
	}

	/// <summary>
	/// These timestamp setters only change cached fields; SavePlayerData persists all of them, and
	/// SaveTempPowerTime persists the two temp ones.
	/// </summary>
	public long PrevPowerCacheCPUTime {
		get{ return _prevPowerCacheCPUTime; }
		set{ _prevPowerCacheCPUTime = value; }
	}

    public long PrevCountPowerCacheCPUTime
    {
        get { return _prevCountPowerCacheCPUTime; }
        set { _prevCountPowerCacheCPUTime = value; }
    }

	public long PrevPowerCacheSystemTime {
		get{ return _prevPowerCacheSystemTime; }
		set{ _prevPowerCacheSystemTime = value; }
	}

    public long PrevTempPowerCacheCPUTime
    {
        get { return _prevTempPowerCacheCPUTime; }
        set { _prevTempPowerCacheCPUTime = value; }
    }

    public long PrevTempPowerCacheSystemTime
    {
        get { return _prevTempPowerCacheSystemTime; }
        set { _prevTempPowerCacheSystemTime = value; }
    }

	// 体力互斥
	private const string KEY_PREV_POWER_CPU_TIME_CHACHE = "prev_power_cpu_time";
    private const string KEY_PREV_COUNT_POWER_CPU_TIME_CHACHE = "prev_count_power_cpu_time";
	private const string KEY_PREV_POWER_SYSTEM_TIME_CHACHE = "prev_power_system_time";
	private const string KEY_USER_POWER_CHACHE = "user_power";
    private const string KEY_IS_FIRST_START = "is_first_start";

    private const string KEY_PREV_TEMP_POWER_TIME_FOR_CUP = "prev_temp_power_time_for_cup";
    private const string KEY_PREV_TEMP_POWER_TIME_FOR_SYSTEM = "prev_temp_power_time_for_system";

	private int _userPower;
    private bool _isbonusGuide;
    private const string KEY_BONUS_GUIDE = "guide_bonus";
    private bool _isFinishFirstCombo;
    private const string KEY_FIRST_COMBO_GUIDE = "guide_first_combo";

	/// <summary>
	/// 记录用cpu计时器计时最后一次体力剩余不足最大体力时，cpu的时间
	/// </summary>
	private long _prevPowerCacheCPUTime;
    private long _prevCountPowerCacheCPUTime;
	/// <summary>
	/// 记录用cpu计时器计时最后一次体力剩余不足最大体力时，本地系统时间
	/// </summary>
	private long _prevPowerCacheSystemTime;

    private long _prevTempPowerCacheCPUTime;
    private long _prevTempPowerCacheSystemTime;

	/// <summary>
	/// 是否新开游戏
	/// </summary>
    private string _isFirstStart;
    #endregion
    #region 分数记录

    private const string KEY_HIGHEST_SCORE = "highest_socre";
    private const string KEY_HIGHEST_HEIGHT = "highest_height";
    private const string KEY_MAX_COMBO = "Max_Combo";
    #endregion

    #region 礼包记录

    private const string KEY_WX_FIRST_SHARE_TIME = "weixin_first_share_time";
    private const string KEY_GUIDE_STEP = "guide_step";

    #endregion
        #region Unity Metod
    private DORVARA.UserDefaults UserDefault
    {
        get { return DORVARA.UserDefaults.DefaultInstance(); }
    }
    #endregion
    #region 章节分配 

    /// <summary>
    /// Storage keys for the 13 chapters. Chapter indexes passed to the methods below are 1-based,
    /// so index 1 maps to chapter_1 and only 1 through 13 fit.
    /// </summary>
    string[] CHAPTER_KEY = new string[] { "chapter_1", "chapter_2", "chapter_3", "chapter_4", "chapter_5", "chapter_6", "chapter_7", "chapter_8", "chapter_9", "chapter_10", "chapter_11", "chapter_12", 
                                            "chapter_13"};

    public ObscuredUserDefaults ObscuredUserDefault
    {
        get
        {
            return ObscuredUserDefaults.Instance;
        }
    }
    //复活药丸,本次游戏是否初始化药丸
    private string KEY_IS_INIT_PILL = "is_init_pill";
    /// <summary>
    /// Marker string kept in ObscuredUserDefaults; each assignment synchronizes at once.
    /// </summary>
    private string _isInitRebornPillTheFirstGame
    {
        get
        {
            return ObscuredUserDefault.GetString(KEY_IS_INIT_PILL);
        }
        set
        {
            ObscuredUserDefault.SetString(KEY_IS_INIT_PILL, value);
            ObscuredUserDefault.Synchronize();
        }
    }

    public bool IsInitedRebornPillTheFirstGame
    {
        // Getter with a side effect: while no marker is stored it writes one and returns false, so
        // only the first read on a new install reports false.
        get {
            if (!string.IsNullOrEmpty(_isInitRebornPillTheFirstGame) || _isInitRebornPillTheFirstGame.Equals("alreday_init_pill"))
            {
                return true;
            }
            _isInitRebornPillTheFirstGame = "alreday_init_pill";
            return false;        
        }
    }

    private void CheckInitPillForFirstGame()
    {
        if (!IsInitedRebornPillTheFirstGame)
        {
            // The first game grants 3 revive pills; the marker written by the check keeps this
            // from repeating.
            RebornPillCount = 3;
            SavePillCount();
        }
    }

    public long WeiXinTheFirstShareTime
    {
        get { return _weiXinTheFirstShareTime; }
        set { _weiXinTheFirstShareTime = value; }
    }

    /** 
	 * \ii 用于记录每天分享时间
	 * 虽然是游戏时间,还是需要每天Share一次
	 */
    private string _weiXinShareTimeForEveryday;
    private string KEY_WEIXIN_SHARE_TIME = "weixin_share_time";
    public string WeiXinShareTimeForEveryday
    {
        get
        {
            // An empty value falls back to a fixed past date, so the first share check passes.
            if (string.IsNullOrEmpty(_weiXinShareTimeForEveryday))
            {
                _weiXinShareTimeForEveryday = "01/01/1970";
            }
            return _weiXinShareTimeForEveryday;
        }
        set
        {
            _weiXinShareTimeForEveryday = value;
            ObscuredUserDefault.SetString(KEY_WEIXIN_SHARE_TIME, _weiXinShareTimeForEveryday);
            ObscuredUserDefault.Synchronize();
        }
    }

    private bool _isShowPillFeelBack;
    public bool IsShowPillFeelBack
    {
        get { return _isShowPillFeelBack; }
        set
        {
            _isShowPillFeelBack = value;
        }
    }

    public bool CheckWeiXinShare()
    {
        // Parses the stored date with the current culture, matching the ToShortDateString format
        // written by WeiXinShare; returns true once the current time is past it.
        DateTime parsedDate = Convert.ToDateTime(WeiXinShareTimeForEveryday);
        if (DateTime.Now > parsedDate)
        {
            return true;
        }
        else
        {
            return false;
        }
    }


    public bool CheckThreeStarAndAllAchievementCanReceive(int index)
    {
        // Out-of-range indexes report false; otherwise this stays true until the reward for that
        // chapter is marked received.
        if (index > 0 && index <= CHAPTER_KEY.Length)
        {
            string key = CHAPTER_KEY[index - 1];
            string keyForCanReceive = "three_star_and_all_achievement_" + key;
            return !ObscuredUserDefault.GetBool(keyForCanReceive);
        }
        return false;
    }

    public void SetThreeStarAndAllAchievementReceiveWithStageId(int index)
    {
        // The index must be 1 to 13 here, because it indexes CHAPTER_KEY directly.
        string key = CHAPTER_KEY[index - 1];
        string keyForCanReceive = "three_star_and_all_achievement_" + key;
        ObscuredUserDefault.SetBool(keyForCanReceive, true);
    }

    public void WeiXinShare()
    {
        if (CheckWeiXinShare())
        {
            DateTime nowTime = DateTime.Now;
            // The next allowed share is the start of tomorrow: a share at 15:00 stores tomorrow's
            // date, and CheckWeiXinShare passes again only after that midnight.
            DateTime netxTime = new DateTime(nowTime.Year, nowTime.Month, nowTime.Day, 0, 0, 0);
            netxTime = netxTime.AddDays(1.0);
            WeiXinShareTimeForEveryday = netxTime.ToShortDateString();
            RebornPillCount += 1;
            // The RebornPillCount setter does not synchronize, so SavePillCount follows each
            // change to it.
            SavePillCount();
            LoadShareWeiXinTipPanelPrefab();
        }
    }

    public void AddOnePillFeedBack()
    {
        RebornPillCount += 1;
        SavePillCount();
        ShowPillFeedBack();
    }

    /// <summary>
    /// 达成分享条件显示提示图标
    /// </summary>
    public void ShowPillFeedBack()
    {
        IsShowPillFeelBack = true;
        GameObject Panel = LoadShareWeiXinTipPanelPrefab();
        // The tip panel prefab must carry a WeiXinTipController component.
        WeiXinTipController controller = Panel.GetComponent<WeiXinTipController>();
        controller.ShowTips("关卡拿满三星及成就！\n\n奖励一颗药丸！");
    }

    IEnumerator LoadPillFeedBackPrefab()
    {
        // Checks once per frame, at end of frame, until IsShowPillFeelBack becomes false, then
        // loads the share tip panel.
        while (IsShowPillFeelBack)
        {
            yield return new WaitForEndOfFrame();
        }
        LoadShareWeiXinTipPanelPrefab();
    }

    #endregion

    private long _weiXinTheFirstShareTime;
   
    private void LoadPlayerData()
	{
        _prevPowerCacheCPUTime = ObscuredUserDefault.GetLong(KEY_PREV_POWER_CPU_TIME_CHACHE);
        _prevCountPowerCacheCPUTime = ObscuredUserDefault.GetLong(KEY_PREV_COUNT_POWER_CPU_TIME_CHACHE);
        _prevPowerCacheSystemTime = ObscuredUserDefault.GetLong(KEY_PREV_POWER_SYSTEM_TIME_CHACHE);

        _prevTempPowerCacheCPUTime = ObscuredUserDefault.GetLong(KEY_PREV_TEMP_POWER_TIME_FOR_CUP);
        _prevTempPowerCacheSystemTime = ObscuredUserDefault.GetLong(KEY_PREV_TEMP_POWER_TIME_FOR_SYSTEM);

        _isFirstStart = UserDefault.GetString(KEY_IS_FIRST_START);
        _weiXinTheFirstShareTime = ObscuredUserDefault.GetLong(KEY_WX_FIRST_SHARE_TIME);
        // _isFirstStart and _prevPowerCacheCPUTime must be loaded before this check, and
        // _userPower is read after it, so a first launch picks up the full power the check has
        // just saved.
        CheckFirstStartTheGame();
        _userPower = ObscuredUserDefault.GetInt(KEY_USER_POWER_CHACHE);
        _isbonusGuide = UserDefault.GetBool(KEY_BONUS_GUIDE);
        _isFinishFirstCombo = UserDefault.GetBool(KEY_FIRST_COMBO_GUIDE);
        _isMuteMode = UserDefault.GetBool(KEY_MUTEMODE);
        _weiXinShareTimeForEveryday = ObscuredUserDefault.GetString(KEY_WEIXIN_SHARE_TIME);
        // Runs last and may grant the starting pills.
        CheckInitPillForFirstGame();
	}

	/// <summary>
	/// Writes the power timestamps, power and first-share time to ObscuredUserDefaults and
	/// synchronizes once; guide, mute and pill values are saved by their own setters.
	/// </summary>
	public void SavePlayerData()
	{
        ObscuredUserDefault.SetLong(KEY_PREV_POWER_CPU_TIME_CHACHE, _prevPowerCacheCPUTime);
        ObscuredUserDefault.SetLong(KEY_PREV_COUNT_POWER_CPU_TIME_CHACHE, _prevCountPowerCacheCPUTime);
        ObscuredUserDefault.SetLong(KEY_PREV_POWER_SYSTEM_TIME_CHACHE, _prevPowerCacheSystemTime);

        ObscuredUserDefault.SetLong(KEY_PREV_TEMP_POWER_TIME_FOR_CUP, _prevTempPowerCacheCPUTime);
        ObscuredUserDefault.SetLong(KEY_PREV_TEMP_POWER_TIME_FOR_SYSTEM, _prevTempPowerCacheSystemTime);

        ObscuredUserDefault.SetInt(KEY_USER_POWER_CHACHE, _userPower);
        ObscuredUserDefault.SetLong(KEY_WX_FIRST_SHARE_TIME, _weiXinTheFirstShareTime);
		ObscuredUserDefault.Synchronize();
	}

    public void SaveTempPowerTime()
    {
        ObscuredUserDefault.SetLong(KEY_PREV_TEMP_POWER_TIME_FOR_CUP, _prevTempPowerCacheCPUTime);
        ObscuredUserDefault.SetLong(KEY_PREV_TEMP_POWER_TIME_FOR_SYSTEM, _prevTempPowerCacheSystemTime);
        ObscuredUserDefault.Synchronize();
    }

    public void SaveUserPower()
    {
        ObscuredUserDefault.SetInt(KEY_USER_POWER_CHACHE, _userPower);
        ObscuredUserDefault.Synchronize();
    }

    /// <summary>
    /// 当前药丸数
    /// </summary>
    public const string KEY_PILL_COUNT = "reborn_pill_count";
    public int RebornPillCount
    {
        get
        {
            // Each read reloads the count from ObscuredUserDefaults, so the backing field only
            // mirrors the last access.
            this.rebornPillCount = ObscuredUserDefaults.Instance.GetInt(KEY_PILL_COUNT);
            return this.rebornPillCount;
        }
        set
        {
            this.rebornPillCount = value;
            ObscuredUserDefaults.Instance.SetInt(KEY_PILL_COUNT, this.rebornPillCount);
        }
    }

    /// <summary>
    /// 同步保存药丸计数
    /// </summary>
    public void SavePillCount()
    {
        ObscuredUserDefaults.Instance.Synchronize();
    }

    private int rebornPillCount = 0;

    private void CheckFirstStartTheGame()
    {
        // Meant to detect a new launch when no first-start marker and no power timestamp are
        // stored; it fills power to MaxUserPower and stores the marker in UserDefaults so later
        // loads skip it.
        if ((string.IsNullOrEmpty(_isFirstStart) && _prevPowerCacheCPUTime<=0) && !_isFirstStart.Equals("not_first_start"))//表示新启动游戏
        {
            _userPower = MaxUserPower;
            _isFirstStart = "not_first_start";
            UserDefault.SetString(KEY_IS_FIRST_START, _isFirstStart);
            UserDefault.Synchronize();
            SaveUserPower();
        }
    }

	/// <summary>
	/// Kept in memory only, so it resets with each new instance.
	/// </summary>
	private bool _isEndlessMode = false;
	public bool IsEndlessMode
	{
		get{ return _isEndlessMode; }
		set{ _isEndlessMode = value; }
	}

	/// <summary>
	/// Static and never persisted, so the chapter being played is shared by all callers for the
	/// current run only.
	/// </summary>
	private static int currentChapterId;

	#region 音乐开关
	private bool _isMuteMode;
	private const string KEY_MUTEMODE = "key_mutemode";
	public bool IsMuteMode{
		get{ return _isMuteMode; }
		set{
			_isMuteMode = value;
			UserDefault.SetBool(KEY_MUTEMODE,_isMuteMode);
			UserDefault.Synchronize();
        }
    }
    #endregion
    public int CurrentChapterId
    {
        get { return GlobalGameManager.currentChapterId; }
        set { GlobalGameManager.currentChapterId = value; }
    }

    public void SetChapterStars(int index, int num)
    {
        // Keeps the best result: a star count lower than or equal to the stored one is ignored.
        if (num <= GetChapterStars(index))
        { return; }
        else
        {
            ObscuredUserDefaults ObscuredUserDefault = ObscuredUserDefaults.Instance;
            ObscuredUserDefault.SetInt(CHAPTER_KEY[index - 1], num);
            ObscuredUserDefault.Synchronize();
        }
    }
    public int GetChapterStars(int index)
    {
        ObscuredUserDefaults ObscuredUserDefault = ObscuredUserDefaults.Instance;
        return ObscuredUserDefault.GetInt(CHAPTER_KEY[index - 1]);
    }

    public void SetFinishedChapterNum()
    {
        // The finished count advances by one only when the current chapter is beyond it. For
        // example, finished 2 and current 3 gives 3 with the unlock animation, while replaying
        // chapter 2 changes nothing and turns the animation off.
        if (CurrentChapterId <= GetFinishedChapterNum())
        {
            ChapterManager.GetInstance().SetPlayUnlockAnimation(false);
            return;
        }
        else
        {
            ChapterManager.GetInstance().SetPlayUnlockAnimation(true);
            ObscuredUserDefaults ObscuredUserDefault = ObscuredUserDefaults.Instance;
            ObscuredUserDefault.SetInt(CURRENT_FINISHEDCHPATER_KEY, GetFinishedChapterNum() + 1);
            ObscuredUserDefault.Synchronize();
        }

    }
    public int GetFinishedChapterNum()
    {
        ObscuredUserDefaults ObscuredUserDefault = ObscuredUserDefaults.Instance;
        return ObscuredUserDefault.GetInt(CURRENT_FINISHEDCHPATER_KEY);
    }

    public void SetAllChapterUnlock()
    {
        ObscuredUserDefaults ObscuredUserDefault = ObscuredUserDefaults.Instance;
        // Marks all 13 chapters finished.
        ObscuredUserDefault.SetInt(CURRENT_FINISHEDCHPATER_KEY, 13);
    }

    #region 分数纪录
    
    public long GetHighestScore()
    {
        return ObscuredUserDefaults.Instance.GetLong(KEY_HIGHEST_SCORE);
    }

    /// <summary>
    /// 记录最高分数
    /// </summary>
    public void SaveScore(long score)
    {
        // Score, height and combo each store only a new maximum, and they synchronize only when it
        // changes.
        long highest = GetHighestScore();
        if (score > highest)
        {
            ObscuredUserDefaults.Instance.SetLong(KEY_HIGHEST_SCORE, score);
            ObscuredUserDefaults.Instance.Synchronize();
        }
    }

    /// <summary>
    /// 取得最高高度
    /// </summary>
    public float GetHighestHeight()
    {
        return ObscuredUserDefaults.Instance.GetFloat(KEY_HIGHEST_HEIGHT);
    }
    
    /// <summary>
    /// 记录最高高度
    /// </summary>
    public void SaveHeight(float height)
    {
        float highest = GetHighestHeight();
        if (height > highest)
        {
            ObscuredUserDefaults.Instance.SetFloat(KEY_HIGHEST_HEIGHT, height);
            ObscuredUserDefaults.Instance.Synchronize();
        }
    }

    public int GetMaxCombo()
    {
        return ObscuredUserDefaults.Instance.GetInt(KEY_MAX_COMBO);
    }

    public void SaveMaxCombo(int comboNum)
    {
        int maxCombo = GetMaxCombo();

        if (comboNum > maxCombo)
        {
            ObscuredUserDefaults.Instance.SetInt(KEY_MAX_COMBO, comboNum);
            ObscuredUserDefaults.Instance.Synchronize();
        }
    }
    #endregion
    #region UUID
    private string _uuid;
    private const string UUID_CACHE_KEY = "UUID_CACHE_KEY";
    public string UUID
    {
        get
        {
            // Generated as a random GUID on the first read and persisted, so later reads return
            // the same value.
            _uuid = ObscuredUserDefaults.Instance.GetString(UUID_CACHE_KEY);
            bool isUUIDEmpty = string.IsNullOrEmpty(_uuid);
            if (isUUIDEmpty)
            {
                _uuid = System.Guid.NewGuid().ToString();
                ObscuredUserDefaults ObscuredUserDefault = ObscuredUserDefaults.Instance;
                ObscuredUserDefault.SetString(UUID_CACHE_KEY, _uuid);
                ObscuredUserDefault.Synchronize();
            }
            return _uuid;
        }
        private set
        {
            _uuid = value;
        }
    }

    #endregion

    #region 加载预设
    public GameObject LoadGiftPackagePanelPrefab()
    {
        return LoadPrefab("GiftPackage/GiftPackagePanel");
    }

    public GameObject LoadShareWeiXinTipPanelPrefab()
    {
        // Loading this panel always raises IsShowPillFeelBack, which LoadPillFeedBackPrefab waits
        // on.
        IsShowPillFeelBack = true;
        return LoadPrefab("WeiXinTip/ShareWeiXinTipPanel");
    }
    #endregion



    /// <summary>
	/// 加载prefab加到NGUI的UI root上
	/// </summary>
	/// <param name="path">通往prefab的路径，该路径Resources为根目录</param>
	public GameObject LoadPrefab(string path)
	{
        return LoadPrefab(path, null);
	}

    public GameObject LoadPrefab(string path, GameObject parent)
	{
        if (parent == null)
        {
            // Without a parent, the NGUI root is looked up by its scene object name, UI Root.
            parent = GameObject.Find("UI Root");
        }
		// Resources.Load takes a path relative to a Resources folder; NGUITools.AddChild then
		// creates an instance of the prefab under parent and returns that instance.
		GameObject prefab = Resources.Load(path) as GameObject;

		// create item gameobject
		return NGUITools.AddChild(parent, prefab);
	}

    /// <summary>
    /// Reparents an existing object instead of creating an instance, and defaults to UI Root just
    /// as LoadPrefab does.
    /// </summary>
    public GameObject AddChild( GameObject parent , GameObject child )
    {
        if (parent == null)
        {
            parent = GameObject.Find("UI Root");
        }
		child.transform.parent = parent.transform;
        return child;
    }


}
