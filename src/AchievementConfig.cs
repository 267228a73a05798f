/*
 * Shapes the achievement table data. AchievementConfig pairs a chapter id with the list of its
 * achievements. AchievementInfo carries one achievement's ids, kind, class name, display message
 * and target values. Every AchievementInfo constructor forwards to Init and fills the targets it
 * does not take with 0, false or AnimalSpecies.None, so each entry only sets the fields its kind
 * uses.
 */
using System.Collections.Generic;

public class AchievementConfig
{
    public int chapterId; 
    public List<AchievementInfo> list = new List<AchievementInfo>();

    /// <summary>
    /// The list starts with exactly the four given entries in argument order. In the shipped table,
    /// achievement k therefore sits at index k-1. List.Add also accepts null, so a null argument
    /// becomes a null entry.
    /// </summary>
    public AchievementConfig(int id,AchievementInfo achievement1,AchievementInfo achievement2,AchievementInfo achievement3,AchievementInfo achievement4)
    {
        chapterId = id;
        list.Add(achievement1);
        list.Add(achievement2);
        list.Add(achievement3);
        list.Add(achievement4);
    }
}

public class AchievementInfo
{
    public int _chapterId;
    public int _achievementId;
    public AchievementManager.AchieveSpecies _delegatName;
    public string _className;
    public string _messageInfo;
    public int _targetNum;
    public int _targerState;
    public bool _isInOneGame;
    public float _targetHeight;
    public ChapterManager.AnimalSpecies _targetSpecies;

    /// <summary>
    /// The three ints map in order to targetNum, targerState and isInOneGame. For example,
    /// 4,3,false gives a count of 4 for combo state 3.
    /// </summary>
    public AchievementInfo(int chapterId, int achievementId, AchievementManager.AchieveSpecies delegatName, string className, string messageInfo,
        int targetNum, int targerState, bool isInOneGame)
    {
       Init( chapterId,  achievementId,  delegatName,  className,  messageInfo,  targetNum, targerState,  isInOneGame,0f, ChapterManager.AnimalSpecies.None);
    }

    public AchievementInfo(int chapterId, int achievementId, AchievementManager.AchieveSpecies delegatName, string className, string messageInfo,
        int targetNum)
    {
        Init(chapterId, achievementId, delegatName, className, messageInfo, targetNum,0,false,  0f, ChapterManager.AnimalSpecies.None);
    }

    /// <summary>
    /// Overload choice hinges on the literal type. A float such as 44f selects this constructor and
    /// fills _targetHeight, while an int 44 would select the targetNum overload and leave the
    /// height at 0.
    /// </summary>
    public AchievementInfo(int chapterId, int achievementId, AchievementManager.AchieveSpecies delegatName, string className, string messageInfo,
        float targetHeight)
    {
        Init(chapterId, achievementId, delegatName, className, messageInfo,0, 0,false, targetHeight, ChapterManager.AnimalSpecies.None);
    }

    public AchievementInfo(int chapterId, int achievementId, AchievementManager.AchieveSpecies delegatName, string className, string messageInfo)
    {
       Init(chapterId,  achievementId,  delegatName,  className,  messageInfo,0,0,false, 0,ChapterManager.AnimalSpecies.None);
    }

    /// <summary>
    /// A count plus a species, such as 10 with Rabbit. The state stays 0 and isInOneGame stays
    /// false.
    /// </summary>
    public AchievementInfo(int chapterId, int achievementId, AchievementManager.AchieveSpecies delegatName, string className, string messageInfo,
        int targetNum, ChapterManager.AnimalSpecies targetSpecies)
    {
        Init(chapterId, achievementId, delegatName, className, messageInfo,targetNum,0,false,  0f, targetSpecies);
    }
    
    public AchievementInfo(int chapterId, int achievementId, AchievementManager.AchieveSpecies delegatName, string className, string messageInfo,
        ChapterManager.AnimalSpecies targetSpecies)
    {
        Init(chapterId, achievementId, delegatName, className, messageInfo,0, 0
            , false,0, targetSpecies);
    }


    /// <summary>
    /// This is the only place the fields are written, so a new field has to be added here and to
    /// every constructor call.
    /// </summary>
    private void Init(int chapterId, int achievementId, AchievementManager.AchieveSpecies delegatName, string className, string messageInfo,
        int targetNum,int targerState,bool isInOneGame, float targetHeight, ChapterManager.AnimalSpecies targetSpecies)
    {
        _chapterId = chapterId;
        _achievementId = achievementId;
        _delegatName = delegatName;
        _className = className;
        _messageInfo = messageInfo;
        _targetNum = targetNum;
        _targerState = targerState;
        _isInOneGame = isInOneGame;
        _targetHeight = targetHeight;
        _targetSpecies = targetSpecies;
    }
}
