/*
 * Keeps the achievement state of the current chapter or of endless mode, and saves progress
 * through ObscuredUserDefaults. GetInstance creates the singleton lazily and clears its state.
 * RegisterAchievementEventByChapter then reads a config, skips achievements already saved as done,
 * and subscribes one handler object for each remaining achievement to the matching
 * AchievementEvent delegate. AchievementCheck feeds an ArrayList of event args into those
 * delegates and returns the list that AddSuccsedAchieveMessage fills. Scores, chapter completion,
 * progress counters and the unlock-animation flag are saved under string keys built by private key
 * helpers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DORVARA;

/// <summary>
/// Single instance,Achievement management unit.
/// Call RegisterAchievementEventByChapter to register the achievement events of a chapter.
/// Call AchievementCheck to check if satisfy a achievement condition according to the incoming parameters.
/// And the unit will send a message if a condition has been satisfied.
/// </summary>
public class ChapterManager {

    /// <summary>
    /// Storage key for the total count of completed achievements. The count is shared by all
    /// chapters and both modes, because SetSuccsedAchievementNumber adds one for every completion
    /// whatever the chapter.
    /// </summary>
    public static string SUCCEED_ACHIEVEMENT_NUMBER_KEY = "SucceedAchievementNumberKey";

    /// <summary>
    /// Created lazily by GetInstance without a lock, so the first access should come from a single
    /// thread.
    /// </summary>
    private static ChapterManager _instance;
    /// <summary>
    /// Holds the completions collected since the last AchievementCheck. The same list object is
    /// returned to callers and is cleared at the start of the next check.
    /// </summary>
    private List<AchieveSuccessMessageInfo> _infoList = new List<AchieveSuccessMessageInfo>();

    // constains every event entity instance
    public Dictionary<int, object> EventDict = new Dictionary<int, object>();

    /// <summary>
    ///  the key is the achievement id , the value is the achievement message info
    /// </summary>
    private Dictionary<int, AchievementInfo> _msgDict = new Dictionary<int, AchievementInfo>();

    /// <summary>
    /// Holds the ids completed since the last CleanAchieveInfo, in completion order. This class
    /// does not remove duplicates from it.
    /// </summary>
    public List<int> currentFinishedAchieveList = new List<int>();

    /// <summary>
    /// Kept in memory only: it starts false and changes only through SetShowAchievementInfo.
    /// </summary>
    private bool ifShowAchievementInfo = false;

    /// <summary>
    /// all achievement trigger event locate in achievementEvent
    /// </summary>
    public AchievementEvent achievementEvent;

    /// <summary>
    /// Gets the instance of the achievement manager,and initialize the unit.
    /// </summary>
    /// <returns>
    /// achievement manager instance
    /// </returns>
    public static ChapterManager GetInstance()
    {
        // The first call creates the instance and runs InitializeAchievement, so the event hub is
        // bound and every collection is empty before any caller gets the instance.
        if (_instance == null)
        {
            _instance = new ChapterManager();
            _instance.InitializeAchievement();
        }

        return _instance;
    }

   /// <summary>
   /// achievementEvent must be bound before CleanAchieveInfo runs, because that method calls
   /// achievementEvent.Init. With the order swapped it would dereference a null field.
   /// </summary>
   public void InitializeAchievement()
    {
        //delegate event initialize
        this.achievementEvent = AchievementEvent.GetInstance();
        CleanAchieveInfo();
    }

    /// <summary>
    /// Runs achievementEvent.Init and empties EventDict, the pending results, the message table and
    /// the finished list. Callers such as ResetAchievementInfo and
    /// RegisterEndlessModeAchievementEvent register a config right after this, so that messages and
    /// handlers exist again.
    /// </summary>
    public void CleanAchieveInfo()
    {
        achievementEvent.Init();
        this.EventDict.Clear();
        this._infoList.Clear();
        this._msgDict.Clear();
        currentFinishedAchieveList.Clear();
    }

    /// <summary>
    /// Every entry's _achievementId must be 1-based and equal to its list position plus one,
    /// because the message table is filled from _config.list[id - 1]: for id 3, the entry at index
    /// 2 is stored. A done achievement still gets its message stored but no handler. Type.GetType
    /// with throwOnError true throws when _className cannot be resolved.
    /// </summary>
    public void RegisterAchievementEventByChapter(AchievementConfig _config)
    {
        // each time read all information of the chapter in config
        foreach (AchievementInfo Info in _config.list)
        {
            // put all achievement message info into the message dictionary filed
            _msgDict[Info._achievementId] = _config.list[Info._achievementId-1];

            // get enchievement specific script according to the achievement ID 
            Type type = Type.GetType(Info._className, true);

            // Logs the saved progress count for every entry, including entries already done.
            Debug.Log("processInfo:  " + GetInstance().GetAchieveProcessInfo(Info._chapterId, Info._achievementId).ToString());

            // if have the achievement record in userDefault then do not add the event instance and the event
            if (GetInstance().isAchievementDone(Info._chapterId, Info._achievementId))
            {
                // Skipping here means a finished achievement gets no handler and no EventDict
                // entry, so it cannot complete again.
                continue;
            }

            // Each case uses reflection to build the class named by _className, passing the
            // constructor arguments that kind needs. It then casts the object to that kind's
            // class, subscribes its handler method and stores it by achievement id. The cast
            // throws if _className names a different class. A _delegatName that matches no case
            // registers nothing.
            switch (Info._delegatName)
            {
                case AchievementManager.AchieveSpecies.CompleteTargetHeight :
                    CompleteTargetHeightAchievement CTHof = (CompleteTargetHeightAchievement)Activator.CreateInstance(type,
                                                                Info._chapterId, Info._achievementId, Info._targetHeight);
                    this.achievementEvent.OnCompleteTargetHeightCheck += CTHof.CompleteTargetHeightHandler;
                    // A later registration with the same achievement id overwrites this entry.
                    this.EventDict[Info._achievementId] = CTHof;
                    break;
                case AchievementManager.AchieveSpecies.ComboStateAppearNum :
                    ComboStateAppearNumAchievement CSANof = (ComboStateAppearNumAchievement)Activator.CreateInstance(type,
                                                                Info._chapterId, Info._achievementId, 
                                                                Info._targerState, Info._targetNum, Info._isInOneGame);
                    this.achievementEvent.OnComboStateAppearNumCheck += CSANof.ComboStateAppearNumHandler;
                    this.EventDict[Info._achievementId] = CSANof;
                    break;
                case AchievementManager.AchieveSpecies.ComboStateAppear :
                    ComboStateAppearAchievement CSAof = (ComboStateAppearAchievement)Activator.CreateInstance(type,
                                                                Info._chapterId, Info._achievementId, 
                                                                Info._targetNum);
                    this.achievementEvent.OnComboStateAppearCheck += CSAof.ComboStateAppearHandler;
                    this.EventDict[Info._achievementId] = CSAof;
                    break;
                case AchievementManager.AchieveSpecies.NotDieBeforeDeadline :
                    NotDieBeforeDeadlineAchievement NDBDof = (NotDieBeforeDeadlineAchievement)Activator.CreateInstance(type,
                                                                Info._chapterId, Info._achievementId, 
                                                                Info._targetHeight);
                    this.achievementEvent.OnNotDieBeforeDeadlineCheck += NDBDof.NotDieBeforeDeadlineHandler;
                    this.EventDict[Info._achievementId] = NDBDof;
                    break;
                case AchievementManager.AchieveSpecies.NoComboComplete :
                    NoComboCompleteAchievement NCCof = (NoComboCompleteAchievement)Activator.CreateInstance(type,
                                                                Info._chapterId, Info._achievementId, Info._targetNum);
                    this.achievementEvent.OnNoComboCompleteCheck += NCCof.NoComboCompleteHandler;
                    this.EventDict[Info._achievementId] = NCCof;
                    break;
                case AchievementManager.AchieveSpecies.CompleteAndShare :
                    CompleteAndShareAchievement CASof = (CompleteAndShareAchievement)Activator.CreateInstance(type,
                                                                Info._chapterId, Info._achievementId);
                    this.achievementEvent.OnCompleteAndShareCheck += CASof.CompleteAndShareHandler;
                    this.EventDict[Info._achievementId] = CASof;
                    break;
                case AchievementManager.AchieveSpecies.HasTargetLifeNumber :
                    HasTargetLifeNumberAchievement HTLNof = (HasTargetLifeNumberAchievement)Activator.CreateInstance(type,
                                                                Info._chapterId, Info._achievementId, 
                                                                Info._targetNum);
                    this.achievementEvent.OnHasTargetLifeNumberCheck += HTLNof.HasTargetLifeNumberHandler;
                    this.EventDict[Info._achievementId] = HTLNof;
                    break;
                case AchievementManager.AchieveSpecies.ComboInStart:
                    ComboInStartAchievement CISof = (ComboInStartAchievement)Activator.CreateInstance(type,
                                                                Info._chapterId, Info._achievementId,
                                                                Info._targetNum);
                    this.achievementEvent.OnComboInStartCheck+= CISof.ComboInStartHandler;
                    this.EventDict[Info._achievementId] = CISof;
                    break;
                case AchievementManager.AchieveSpecies.CompleteWithAnyCombo:
                    CompleteWithAnyComboAchievement CWACof = (CompleteWithAnyComboAchievement)Activator.CreateInstance(type,
                                                                Info._chapterId, Info._achievementId);
                    this.achievementEvent.OnCompleteWithAnyComboCheck += CWACof.CompleteWithAnyComboHandler;
                    this.EventDict[Info._achievementId] = CWACof;
                    break;
                case AchievementManager.AchieveSpecies.TargetAnimalDeathCount:
                    TargetAnimalDeathCountAchievement TADCof = (TargetAnimalDeathCountAchievement)Activator.CreateInstance(type,
                                                                Info._chapterId, Info._achievementId,
                                                                Info._targetSpecies,Info._targetNum);
                    this.achievementEvent.OnTargetAnimalDeathCountCheck += TADCof.TargetAnimalDeathCountHandler;
                    this.EventDict[Info._achievementId] = TADCof;
                    break;
                case AchievementManager.AchieveSpecies.LastAnimal:
                    LastAnimalAchievement LAof = (LastAnimalAchievement)Activator.CreateInstance(type,
                                                                Info._chapterId, Info._achievementId,
                                                                Info._targetSpecies);
                    this.achievementEvent.OnLastAnimalCheck += LAof.LastAnimalHandler;
                    this.EventDict[Info._achievementId] = LAof;
                    break;
                case AchievementManager.AchieveSpecies.TargetAnimalUsedCount:
                    TargetAnimalUsedCountAchievement TAUCof = (TargetAnimalUsedCountAchievement)Activator.CreateInstance(type,
                                                                Info._chapterId, Info._achievementId,
                                                                Info._targetSpecies,Info._targetNum);
                    this.achievementEvent.OnTargetAnimalUsedCountCheck += TAUCof.TargetAnimalUsedCountHandler;
                    this.EventDict[Info._achievementId] = TAUCof;
                    break;
                case AchievementManager.AchieveSpecies.BuyBigPresent:
                    BuyBigPresentAchievement BBPof = (BuyBigPresentAchievement)Activator.CreateInstance(type,
                                                                Info._chapterId, Info._achievementId);
                    this.achievementEvent.OnBuyBigPresentCheck += BBPof.BuyBigPresentHandler;
                    this.EventDict[Info._achievementId] = BBPof;
                    break;
            }
        }
    }

    /// <summary>
    /// 当你复活或者开启再挑战的时候重置本章成就信息
    /// </summary>
    public void ResetAchievementInfo()
    {
        // Builds new handler objects from the config of GlobalGameManager's current chapter. Saved
        // done flags still keep finished achievements from being registered again.
        CleanAchieveInfo();
        RegisterAchievementEventByChapter(AchievementManager.GetInstance().GetConfigByID(GlobalGameManager.Instance.CurrentChapterId));
    }

    public System.Collections.Generic.List<AchieveSuccessMessageInfo> AchievementCheck(System.Collections.ArrayList arr)
    {
        // The count check only skips clearing a list that is already empty. The list object is
        // reused, so a list returned by the previous call is emptied here.
        if (_infoList.Count != 0)
        {
            _infoList.Clear();
        }

        // Each argument is sent by its runtime type to the one matching event raiser, and the
        // else-if chain stops at the first type that matches. Null values and values of any other
        // type are ignored. The order of the checks only matters if one args class derives from
        // another.
        foreach (var arg in arr)
        {
            if (arg is CompleteTargetHeightEventArgs)
            {
                this.achievementEvent.CompleteTargetHeightEvent(arg as CompleteTargetHeightEventArgs);
            }
            else if (arg is ComboStateAppearNumEventArgs)
            {
                this.achievementEvent.ComboStateAppearNumEvent(arg as ComboStateAppearNumEventArgs);
            }
            else if (arg is ComboStateAppearEventArgs)
            {
                this.achievementEvent.ComboStateAppearEvent(arg as ComboStateAppearEventArgs);  
            }
            else if (arg is NotDieBeforeDeadlineEventArgs)
            {
                this.achievementEvent.NotDieBeforeDeadlineEvent(arg as NotDieBeforeDeadlineEventArgs);
            }
            else if (arg is NoComboCompleteEventArgs)
            {
                this.achievementEvent.NoComboCompleteEvent(arg as NoComboCompleteEventArgs);
            }
            else if (arg is CompleteAndShareEventArgs)
            {
                this.achievementEvent.CompleteAndShareEvent(arg as CompleteAndShareEventArgs);
            }
            else if (arg is HasTargetLifeNumberEventArgs)
            {
                this.achievementEvent.HasTargetLifeNumberEvent(arg as HasTargetLifeNumberEventArgs);
            }
            else if (arg is ComboInStartEventArgs)
            {
                this.achievementEvent.ComboInStartEvent(arg as ComboInStartEventArgs);
            }
            else if (arg is CompleteWithAnyComboEventArgs)
            {
                this.achievementEvent.CompleteWithAnyComboEvent(arg as CompleteWithAnyComboEventArgs);
            }
            else if(arg is TargetAnimalDeathCountEventArgs)
            {
                this.achievementEvent.TargetAnimalDeathCountEvent(arg as TargetAnimalDeathCountEventArgs);
            }
            else if (arg is LastAnimalEventArgs)
            {
                this.achievementEvent.LastAnimalEvent(arg as LastAnimalEventArgs);
            }
            else if (arg is TargetAnimalUsedCountEventArgs)
            {
                this.achievementEvent.TargetAnimalUsedCountEvent(arg as TargetAnimalUsedCountEventArgs);
            }
            else if (arg is BuyBigPresentEventArgs)
            {
                this.achievementEvent.BuyBigPresentEvent(arg as BuyBigPresentEventArgs);
            }
        }

        // This list holds whatever AddSuccsedAchieveMessage added since the clear above. Copy it
        // before calling AchievementCheck again.
        return _infoList;
    }

    public void RegisterEndlessModeAchievementEvent()
    {
        // Clears the shared instance before switching GlobalGameManager to the endless chapter id,
        // so the registration below reads the endless config.
        GetInstance().CleanAchieveInfo();
        GlobalGameManager.Instance.CurrentChapterId = GlobalDefine.ENDLESS_MODE_CHAPTER_ID;
        this.RegisterAchievementEventByChapter(AchievementManager.GetInstance().GetConfigByID(GlobalGameManager.Instance.CurrentChapterId));
    }

    /// <summary>
    /// To get the current achievement all description
    /// </summary>
    /// <param name="id">
    /// Current achievement ID
    /// </param>
    public string GetDescriptionOfPerAchievement(int id)
    {
        // Only ids 1 to 4 are accepted. Outside that range the method logs an error and returns an
        // empty string without reading the table. An id inside the range that was never registered
        // throws KeyNotFoundException from the dictionary.
        if (id < 1 || id > 4)
        {
            Debug.LogError("id is out of range");
            return string.Empty;
        }

        return _msgDict[id]._messageInfo;
    }

    public AchievementInfo GetInfoOfPerAchievement(int id)
    {
        if (id < 1 || id > 4)
        {
            Debug.LogError("id is out of range");
        }

        return _msgDict[id];
    }

    public void AddSuccsedAchieveMessage(int id)
    {
        // The id must already be in _msgDict, which RegisterAchievementEventByChapter fills. An
        // unknown id throws here, before anything is recorded.
        AchieveSuccessMessageInfo info = new AchieveSuccessMessageInfo(_msgDict[id]._messageInfo,id);

        _infoList.Add(info);
        //成就完成后发送mta事件
        MtaUtilExt.MtaAchievementEventReport("Achievement", info.message, GlobalGameManager.Instance.CurrentChapterId);
        
        // After the id is recorded in memory, the done flag and the total counter are written and
        // synchronized, so the next registration skips this achievement.
        currentFinishedAchieveList.Add(id);
        SetAchievementDone(id);
        SetSuccsedAchievementNumber();
    }

    public int GetChapterHighestScore(int id)
    {
        ObscuredUserDefaults userDefault = ObscuredUserDefaults.Instance;
        // Reads the best score saved for the chapter under the key from GetChapterScoreKey.
        return userDefault.GetInt(this.GetChapterScoreKey(id));
    }

    public void SetChapterHighestScore(int id, int score)
    {
        ObscuredUserDefaults userDefault = ObscuredUserDefaults.Instance;
        // Writes only when the new score is strictly higher. With 500 saved, a score of 500 or 480
        // leaves storage unchanged, while 520 replaces it and is synchronized.
        if (score > this.GetChapterHighestScore(id))
        {
            userDefault.SetInt(this.GetChapterScoreKey(id), score);
            userDefault.Synchronize();
        }
    }

    private string GetChapterScoreKey(int id)
    {
        // Example: chapter 2 gives the key "2_ChapterHighestScore".
        return id.ToString() + "_ChapterHighestScore";
    }

// -------------------------------
//  For Achievement Stat
// -------------------------------
    public int GetSuccsedAhievementNumber()
    {
        ObscuredUserDefaults userDefault = ObscuredUserDefaults.Instance;
        return userDefault.GetInt(SUCCEED_ACHIEVEMENT_NUMBER_KEY);
    }

    private void SetSuccsedAchievementNumber()
    {
        ObscuredUserDefaults userDefault = ObscuredUserDefaults.Instance;
        // Reads, increments and writes back the counter: a saved 7 becomes 8 and is synchronized
        // at once.
        int succeedAchievementNumber = userDefault.GetInt(SUCCEED_ACHIEVEMENT_NUMBER_KEY);
        succeedAchievementNumber += 1;
        userDefault.SetInt(SUCCEED_ACHIEVEMENT_NUMBER_KEY, succeedAchievementNumber);
        userDefault.Synchronize();
    }

    public bool isAchievementDone(int chapterId, int achievementId)
    {
        ObscuredUserDefaults userDefault = ObscuredUserDefaults.Instance;
        // Uses the same key rule as SetAchievementDone. In endless mode the chapterId argument has
        // no effect on the key.
        return userDefault.GetBool(GetKey(chapterId,achievementId));
    }

    private void SetAchievementDone(int achievementId)
    {
        // The chapter is read from GlobalGameManager when the flag is written, not taken from the
        // achievement's config. It must therefore still be the chapter that registered the
        // handler.
        int chapterId = GlobalGameManager.Instance.CurrentChapterId;
        ObscuredUserDefaults userDefault = ObscuredUserDefaults.Instance;
        userDefault.SetBool(GetKey(chapterId, achievementId), true);
        userDefault.Synchronize();
    }


    /// <summary>
    /// Register basic key for achievement
    /// </summary>
    /// <param name="chapterId"></param>
    /// <param name="achievementId">根据传过来的成就id标记成就</param>
    /// <returns></returns>
    private string GetKey(int chapterId, int achievementId)
    {
        // Endless-mode keys ignore chapterId and use a fixed 0 prefix: achievement 5 gives
        // "0_5EndlessModeAchievement". In the other mode, chapter 3, achievement 2 gives
        // "3_2TravelModeAchievement". The mode is read at call time, so the same ids map to
        // different keys depending on it.
        if (GlobalGameManager.Instance.IsEndlessMode)
        {
            return "0_" + achievementId.ToString() + "EndlessModeAchievement";
        }

        return chapterId.ToString() + "_" + achievementId.ToString() + "TravelModeAchievement";
    }

    public void SetAchieveProcessInfo(int chapterId,int achieveId)
    {
        ObscuredUserDefaults userDefault = ObscuredUserDefaults.Instance;
        // Each call adds one to the saved count. For chapter 1, achievement 4, a saved 2 becomes 3
        // under "1_4AchieveProcessInfo".
        int progress = GetAchieveProcessInfo(chapterId, achieveId) + 1;
        userDefault.SetInt(GetAchieveProcessInfoKey(chapterId, achieveId), progress);
        userDefault.Synchronize();
    }

    public int GetAchieveProcessInfo(int chapterId, int achieveId)
    {
        ObscuredUserDefaults userDefault = ObscuredUserDefaults.Instance;
        return userDefault.GetInt(GetAchieveProcessInfoKey(chapterId, achieveId));
    }

    /// <summary>
    /// Register basic key for achievement
    /// </summary>
    /// <param name="chapterId"></param>
    /// <param name="achieveId">根据传过来的进度id标记进度</param>
    /// <returns></returns>
    private string GetAchieveProcessInfoKey(int chapterId, int achieveId)
    {
        // Unlike GetKey, this key does not depend on endless mode, so progress is always kept per
        // chapter id.
        return chapterId.ToString() + "_" + achieveId.ToString() + "AchieveProcessInfo";
    }

    public bool GetChapterDone(int chapterId)
    {
        ObscuredUserDefaults userDefault = ObscuredUserDefaults.Instance;
        return userDefault.GetBool(GetChapterProcessInfoKey(chapterId));
    }

    public void SetChapterDone(int chapterId)
    {
        ObscuredUserDefaults userDefault = ObscuredUserDefaults.Instance;
        // The chapter flag is only ever set to true here, and this class never clears it.
        userDefault.SetBool(GetChapterProcessInfoKey(chapterId), true);
        userDefault.Synchronize();
    }

    /// <summary>
    /// Register basic key for chapter process
    /// </summary>
    /// <param name="chapterId"></param>
    /// <returns></returns>
    private string GetChapterProcessInfoKey(int chapterId)
    {
        return chapterId.ToString() + "_ChapterProcessInfo";
    }

    public bool isShowAchievementInfo()
    {
        return ifShowAchievementInfo;
    }

    public void SetShowAchievementInfo(bool show)
    {
        ifShowAchievementInfo = show;
    }

    public bool isPlayUnlockAnimation()
    {
        // Unlike the achievement data, this flag is kept in DORVARA.UserDefaults, not in
        // ObscuredUserDefaults.
        UserDefaults un = DORVARA.UserDefaults.DefaultInstance();
        return un.GetBool(GetUnlockAnimationKey());
    }

    public void SetPlayUnlockAnimation(bool play)
    {
        UserDefaults un = DORVARA.UserDefaults.DefaultInstance();
        // The value is stored and synchronized at once, so it survives a restart.
        un.SetBool(GetUnlockAnimationKey(), play);
        un.Synchronize();

    }

    private string GetUnlockAnimationKey()
    {
        return "ifPlayUnlockAnimation";
    }

    /// <summary>
    /// 添加的枚举值要在代码里面写死，避免在策划看来的偶然性遗漏
    /// </summary>
    public enum AnimalSpecies
    {
        /// <summary>
        /// Listed first, so None is the enum's default value 0.
        /// </summary>
        None, //未定义
        Cat,
        Rabbit,
        Chicken,
        Goat,
        All
    }
}
