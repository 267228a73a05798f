/*
 * Builds and serves the fixed achievement table. A lazily created single instance fills, on the
 * first query, a list of per-chapter AchievementConfig objects and a dictionary keyed by chapter
 * id. Every public query calls LoadConfigIfNeeds first, so callers need no setup step.
 * GetConfigByID reads the dictionary, while GetAllConfigs and GetNumOfConfigs read the list; both
 * collections hold the same config objects. AchieveSpecies names the kinds that table entries
 * refer to.
 */
using System.Collections.Generic;

public class AchievementManager
{
    private static AchievementManager _instance = null;

    /// <summary>
    /// A null value means "not loaded yet", and LoadConfigIfNeeds tests only this field. It is
    /// assigned at the start of loading, before any entry is added.
    /// </summary>
    private List<AchievementConfig> _configList;
    /// <summary>
    /// Filled from _configList at the end of loading, with the same object references. A change
    /// made to a config through one collection therefore shows in the other.
    /// </summary>
    private Dictionary<int, AchievementConfig> _configDict;

    /// <summary>
    /// 成就类型
    /// </summary>
    public enum AchieveSpecies
    {
        /// <summary>
        /// Used only in chapter 0, whose float targets 100, 200, 400 and 800 land in _targetHeight.
        /// </summary>
        CompleteTargetHeight,
        /// <summary>
        /// Uses both _targetNum (how many times) and _targerState (which combo state). Chapter 3's
        /// 4,3,false asks for state 3 four times.
        /// </summary>
        ComboStateAppearNum,
        /// <summary>
        /// Checked by ComboStateAppearAchievement with exact equality. The table passes the wanted
        /// state as the single int, so it is stored in _targetNum.
        /// </summary>
        ComboStateAppear,
        /// <summary>
        /// Checked by NotDieBeforeDeadlineAchievement. The table's float values, such as 61.6, fill
        /// _targetHeight.
        /// </summary>
        NotDieBeforeDeadline,
        /// <summary>
        /// Chapter 1 passes 1 into _targetNum. NoComboCompleteAchievement treats its target as an
        /// upper bound.
        /// </summary>
        NoComboComplete,
        /// <summary>
        /// Its table entry uses the five-argument constructor, so every numeric field stays 0.
        /// </summary>
        CompleteAndShare,
        /// <summary>
        /// Chapter 3 passes 5, which HasTargetLifeNumberAchievement compares with &gt;=.
        /// </summary>
        HasTargetLifeNumber,
        /// <summary>
        /// Chapter 4 passes 2, the used-animal count that ComboInStartAchievement must match
        /// exactly.
        /// </summary>
        ComboInStart,
        /// <summary>
        /// Takes no target: any nonzero combo state passes.
        /// </summary>
        CompleteWithAnyCombo,
        /// <summary>
        /// Pairs a count with a species: 10 with Rabbit in chapter 6, and 100 with All in chapter
        /// 11.
        /// </summary>
        TargetAnimalDeathCount,
        /// <summary>
        /// Species only, so the count stays 0. Chapter 7 uses Chicken.
        /// </summary>
        LastAnimal,
        /// <summary>
        /// Pairs a count with a species: 100 with Cat in chapter 8, and 200 with All in chapter 10.
        /// </summary>
        TargetAnimalUsedCount,
        /// <summary>
        /// Takes no target: success depends on the event's purchase flag.
        /// </summary>
        BuyBigPresent
    }
    
    //单例模式
    public static AchievementManager GetInstance()
    {
        // Creating the manager does no loading. The table is built on the first query instead.
        if (_instance == null)
        {
            _instance = new AchievementManager();
        }
        return _instance;
    }
    
    /// <summary>
    /// 根据章节ID 查找和该章节相关的配置
    /// </summary>
    public AchievementConfig GetConfigByID(int id)
    {
        // Dictionary indexing throws KeyNotFoundException for an unknown chapter. The ids in this
        // table run from 0 to 13.
        LoadConfigIfNeeds();
        return _configDict[id];
    }

    /// <summary>
    /// 查找所有配置
    /// </summary>
    public List<AchievementConfig> GetAllConfigs()
    {
        LoadConfigIfNeeds();
        // Returns the internal list itself, so a caller that adds or removes entries changes what
        // later queries see, while _configDict keeps its original contents.
        return _configList;
    }

    /// <summary>
    /// 得到成就配置的总数
    /// </summary>
    public int GetNumOfConfigs()
    {
        LoadConfigIfNeeds();
        // Gives 14 with the table as written, one config for each of chapters 0 to 13.
        return _configList.Count;
    }
    
    /// <summary>
    /// 刷新 config
    /// </summary>
    private void LoadConfigIfNeeds()
    {
        // A non-null list is taken to mean that _configDict was built as well.
        if (_configList == null)
        {
            LoadAchievementConfig();
        }
            
    }

    

    
    private void LoadAchievementConfig()
    {
        // Chapter 0 holds four height goals. From chapter 1 on, each chapter follows one pattern.
        // Slot 1 is a combo-state count whose state equals the chapter id. Slot 2 is a single
        // appearance of the state one above the chapter id. Slot 3 is a no-death height. Slot 4 is
        // a chapter-specific goal. Chapter 1's first entry passes 3,1,false, meaning state 1 three
        // times.
        _configList = new List<AchievementConfig>();

        //0关
        _configList.Add(
            new AchievementConfig
            (
                0,
                new AchievementInfo
                (
                    0,      //chapterId
                    1,      //achievementId
                    AchieveSpecies.CompleteTargetHeight,        //delegatName
                    "CompleteTargetHeightAchievement",          //className
                    "达到100米",                                //messageInfo
                    100f                                           //targetHeight
                ),

                new AchievementInfo
                (
                    0,      //chapterId
                    2,      //achievementId
                    AchieveSpecies.CompleteTargetHeight,        //delegatName
                    "CompleteTargetHeightAchievement",          //className
                    "达到200米",                                //messageInfo
                    200f                                           //targetHeight
                ),

                new AchievementInfo
                (
                    0,      //chapterId
                    3,      //achievementId
                    AchieveSpecies.CompleteTargetHeight,        //delegatName
                    "CompleteTargetHeightAchievement",          //className
                    "达到400米",                                //messageInfo
                    400f                                           //targetHeight
                ),

                new AchievementInfo
                (
                    0,      //chapterId
                    4,      //achievementId
                    AchieveSpecies.CompleteTargetHeight,        //delegatName
                    "CompleteTargetHeightAchievement",          //className
                    "达到800米",                                //messageInfo
                    800f                                           //targetHeight
                )
            )
        );


        //1关
        _configList.Add(
            new AchievementConfig
            (
                1,
                new AchievementInfo
                (
                    1,      //chapterId,
                    1,      //achievementId,
                    AchieveSpecies.ComboStateAppearNum,     //delegatName,                    
                    "ComboStateAppearNumAchievement",       //className,
                    "累计出现3次combo1",                     //messageInfo,
                    3,      //targetNum,
                    1,      //targerState,
                    false   //isInOneGame
                ),

                new AchievementInfo
                (
                    1,      //chapterId,
                    2,      //achievementId,
                    AchieveSpecies.ComboStateAppear,     //delegatName,                    
                    "ComboStateAppearAchievement",       //className,
                    "出现1次combo2",                     //messageInfo
                    2
                ),

                new AchievementInfo
                (
                    1,      //chapterId,
                    3,      //achievementId,
                    AchieveSpecies.NotDieBeforeDeadline,     //delegatName,                    
                    "NotDieBeforeDeadlineAchievement",       //className,
                    "44米前无失误",                          //messageInfo
                    44f
                ),

                new AchievementInfo
                (
                    1,      //chapterId,
                    4,      //achievementId,
                    AchieveSpecies.NoComboComplete,     //delegatName,                    
                    "NoComboCompleteAchievement",       //className,
                    "使用一次技能通关",                 //messageInfo
                    1
                )
            )
        );

        // Slot 3's 61.6f is stored as written, below the rounded figure in its message. Slot 4
        // passes no target, so its numbers stay 0 and its species None.
        _configList.Add(
            new AchievementConfig
            (
                2,
                new AchievementInfo
                (
                    2,      //chapterId,
                    1,      //achievementId,
                    AchieveSpecies.ComboStateAppearNum,     //delegatName,                   
                    "ComboStateAppearNumAchievement",       //className,
                    "累计出现3次combo2",                     //messageInfo,
                    3, 2,false    
                ),

                new AchievementInfo
                (
                    2,      //chapterId,
                    2,      //achievementId,
                    AchieveSpecies.ComboStateAppear,     //delegatName,                    
                    "ComboStateAppearAchievement",       //className,
                    "出现1次combo3",                     //messageInfo,
                    3
                ),

                new AchievementInfo
                (
                    2,      //chapterId,
                    3,      //achievementId,
                    AchieveSpecies.NotDieBeforeDeadline,     //delegatName,                   
                    "NotDieBeforeDeadlineAchievement",       //className,
                    "62米前无失误",                          //messageInfo
                    61.6f
                ),
               
                new AchievementInfo
                (
                    2,      //chapterId,
                    4,      //achievementId,
                    AchieveSpecies.CompleteAndShare,     //delegatName,                    
                    "CompleteAndShareAchievement",       //className,
                    "通关并分享好友"                          //messageInfo
                   
                )
            )
        );

        // The 4,3,false in slot 1 resolves to targetNum 4, targerState 3 and isInOneGame false.
        // Its trailing comment names only the middle value. Slot 4's int 5 fills _targetNum.
        _configList.Add(
            new AchievementConfig
            (
                3,
                new AchievementInfo
                (
                    3,      //chapterId,
                    1,      //achievementId,
                    AchieveSpecies.ComboStateAppearNum,     //delegatName,                    
                    "ComboStateAppearNumAchievement",       //className,
                    "累计出现4次combo3",                     //messageInfo,
                    4,3,false    //targetComboState         
                ),

                new AchievementInfo
                (
                    3,      //chapterId,
                    2,      //achievementId,
                    AchieveSpecies.ComboStateAppear,     //delegatName,                   
                    "ComboStateAppearAchievement",       //className,
                    "出现1次combo4",                     //messageInfo
                    4
                ),

                new AchievementInfo
                (
                    3,      //chapterId,
                    3,      //achievementId,
                    AchieveSpecies.NotDieBeforeDeadline,     //delegatName,                    
                    "NotDieBeforeDeadlineAchievement",       //className,
                    "74米前无失误",                          //messageInfo
                    74.4f
                ),

                new AchievementInfo
                (
                    3,      //chapterId,
                    4,      //achievementId,
                    AchieveSpecies.HasTargetLifeNumber,     //delegatName,                    
                    "HasTargetLifeNumberAchievement",       //className,
                    "在本关拥有五条命",                         //messageInfo
                    5
                )
            )
        );

        // Slot 4's 2 is an int, so it goes to _targetNum as the used-animal count that must be hit
        // exactly.
        _configList.Add(
            new AchievementConfig
            (
                4,
                new AchievementInfo
                (
                    4,      //chapterId,
                    1,      //achievementId,
                    AchieveSpecies.ComboStateAppearNum,     //delegatName,                  
                    "ComboStateAppearNumAchievement",       //className,
                    "累计出现6次combo4",                     //messageInfo,
                    6,4,false    //targetComboState               
                ),

                new AchievementInfo
                (
                    4,      //chapterId,
                    2,      //achievementId,
                    AchieveSpecies.ComboStateAppear,     //delegatName,                    
                    "ComboStateAppearAchievement",       //className,
                    "出现1次combo5",                     //messageInfo
                    5
                ),

                new AchievementInfo
                (
                    4,      //chapterId,
                    3,      //achievementId,
                    AchieveSpecies.NotDieBeforeDeadline,     //delegatName,                    
                    "NotDieBeforeDeadlineAchievement",       //className,
                    "110米前无失误",                          //messageInfo
                    109.2f
                ),

                new AchievementInfo
                (
                    4,      //chapterId,
                    4,      //achievementId,
                    AchieveSpecies.ComboInStart,     //delegatName,                    
                    "ComboInStartAchievement",       //className,
                    "第二个角色达成combo",                         //messageInfo
                    2           //targetAnimalUsedNum
                )
            )
        );

        // Slot 4 takes only the five common arguments, because its handler checks just for a
        // nonzero combo state.
        _configList.Add(
            new AchievementConfig
            (
                5,
                new AchievementInfo
                (
                    5,      //chapterId,
                    1,      //achievementId,
                    AchieveSpecies.ComboStateAppearNum,     //delegatName,                   
                    "ComboStateAppearNumAchievement",       //className,
                    "累计出现8次combo5",                     //messageInfo,
                    8,5,false    //targetComboState               
                ),

                new AchievementInfo
                (
                    5,      //chapterId,
                    2,      //achievementId,
                    AchieveSpecies.ComboStateAppear,     //delegatName,                    
                    "ComboStateAppearAchievement",       //className,
                    "出现1次combo6",                     //messageInfo
                    6
                ),

                new AchievementInfo
                (
                    5,      //chapterId,
                    3,      //achievementId,
                    AchieveSpecies.NotDieBeforeDeadline,     //delegatName,                   
                    "NotDieBeforeDeadlineAchievement",       //className,
                    "176米前无失误",                          //messageInfo
                    176f
                ),

                new AchievementInfo
                (
                    5,      //chapterId,
                    4,      //achievementId,
                    AchieveSpecies.CompleteWithAnyCombo,     //delegatName,                   
                    "CompleteWithAnyComboAchievement",       //className,
                    "Combo状态下过关"                         //messageInfo            
                )
            )
        );

        // Slot 4 uses the (targetNum, targetSpecies) overload: 10 paired with Rabbit, which the
        // death-count handler compares with >=.
        _configList.Add(
            new AchievementConfig
            (
                6,
                new AchievementInfo
                (
                    6,      //chapterId,
                    1,      //achievementId,
                    AchieveSpecies.ComboStateAppearNum,     //delegatName,                    
                    "ComboStateAppearNumAchievement",       //className,
                    "累计出现8次combo6",                     //messageInfo,
                    8,6,false    //targetComboState              
                ),

                new AchievementInfo
                (
                    6,      //chapterId,
                    2,      //achievementId,
                    AchieveSpecies.ComboStateAppear,     //delegatName,                    
                    "ComboStateAppearAchievement",       //className,
                    "出现1次combo7",                     //messageInfo
                    7
                ),

                new AchievementInfo
                (
                    6,      //chapterId,
                    3,      //achievementId,
                    AchieveSpecies.NotDieBeforeDeadline,     //delegatName,                    
                    "NotDieBeforeDeadlineAchievement",       //className,
                    "260米前无失误",                          //messageInfo
                    259.2f
                ),

                new AchievementInfo
                (
                    6,      //chapterId,
                    4,      //achievementId,
                    AchieveSpecies.TargetAnimalDeathCount,     //delegatName,                   
                    "TargetAnimalDeathCountAchievement",       //className,
                    "累计摔死10只兔",                         //messageInfo
                    10,ChapterManager.AnimalSpecies.Rabbit        //targetSpecies
                )
            )
        );

        // Slot 2's comma sits at the start of its own line but still passes 8 as targetNum. Slot 4
        // uses the species-only overload, so only Chicken matters.
        _configList.Add(
            new AchievementConfig
            (
                7,
                new AchievementInfo
                (
                    7,      //chapterId,
                    1,      //achievementId,
                    AchieveSpecies.ComboStateAppearNum,     //delegatName,                    
                    "ComboStateAppearNumAchievement",       //className,
                    "累计出现7次combo7",                     //messageInfo,
                    7,7,false    //targetComboState             
                ),

                new AchievementInfo
                (
                    7,      //chapterId,
                    2,      //achievementId,
                    AchieveSpecies.ComboStateAppear,     //delegatName,                   
                    "ComboStateAppearAchievement",       //className,
                    "出现1次combo8"                     //messageInfo
                    ,8
                ),

                new AchievementInfo
                (
                    7,      //chapterId,
                    3,      //achievementId,
                    AchieveSpecies.NotDieBeforeDeadline,     //delegatName,                    
                    "NotDieBeforeDeadlineAchievement",       //className,
                    "359米前无失误",                          //messageInfo
                    358.96f
                ),

                new AchievementInfo
                (
                    7,      //chapterId,
                    4,      //achievementId,
                    AchieveSpecies.LastAnimal,     //delegatName,                   
                    "LastAnimalAchievement",       //className,
                    "最后一只动物是鸡",                         //messageInfo
                    ChapterManager.AnimalSpecies.Chicken            //targetSpecies
                )
            )
        );

        // Slot 3's 406.48f carries two decimals into _targetHeight. Slot 4 pairs 100 with Cat for
        // the used-count handler.
        _configList.Add(
            new AchievementConfig
            (
                8,
                new AchievementInfo
                (
                    8,      //chapterId,
                    1,      //achievementId,
                    AchieveSpecies.ComboStateAppearNum,     //delegatName,                   
                    "ComboStateAppearNumAchievement",       //className,
                    "累计出现7次combo8",                     //messageInfo,
                    7,8,false    //targetComboState              
                ),

                new AchievementInfo
                (
                    8,      //chapterId,
                    2,      //achievementId,
                    AchieveSpecies.ComboStateAppear,     //delegatName,                    
                    "ComboStateAppearAchievement",       //className,
                    "出现1次combo9",                     //messageInfo
                    9
                ),

                new AchievementInfo
                (
                    8,      //chapterId,
                    3,      //achievementId,
                    AchieveSpecies.NotDieBeforeDeadline,     //delegatName,                   
                    "NotDieBeforeDeadlineAchievement",       //className,
                    "406米前无失误",                          //messageInfo
                    406.48f
                ),

                new AchievementInfo
                (
                    8,      //chapterId,
                    4,      //achievementId,
                    AchieveSpecies.TargetAnimalUsedCount,     //delegatName,                    
                    "TargetAnimalUsedCountAchievement",       //className,
                    "累计使用100只猫"                ,         //messageInfo
                    100, ChapterManager.AnimalSpecies.Cat            //targetSpecies
                )
            )
        );

        // Slot 4 has no target. The table ends slot 3 here with a whole-number deadline, 597f.
        _configList.Add(
            new AchievementConfig
            (
                9,
                new AchievementInfo
                (
                    9,      //chapterId,
                    1,      //achievementId,
                    AchieveSpecies.ComboStateAppearNum,     //delegatName,                    
                    "ComboStateAppearNumAchievement",       //className,
                    "累计出现7次combo9",                     //messageInfo,
                    7,9,false    //targetComboState               
                ),

                new AchievementInfo
                (
                    9,      //chapterId,
                    2,      //achievementId,
                    AchieveSpecies.ComboStateAppear,     //delegatName,                   
                    "ComboStateAppearAchievement",       //className,
                    "出现1次combo10",                     //messageInfo
                    10
                ),

                new AchievementInfo
                (
                    9,      //chapterId,
                    3,      //achievementId,
                    AchieveSpecies.NotDieBeforeDeadline,     //delegatName,                    
                    "NotDieBeforeDeadlineAchievement",       //className,
                    "597米前无失误",                          //messageInfo
                    597f
                ),

                new AchievementInfo
                (
                    9,      //chapterId,
                    4,      //achievementId,
                    AchieveSpecies.BuyBigPresent,     //delegatName,                    
                    "BuyBigPresentAchievement",       //className,
                    "购买一次大礼包"                         //messageInfo                   
                )
            )
        );

        // Slot 4 passes AnimalSpecies.All like any other species value. The handler tests it by
        // plain equality.
        _configList.Add(
            new AchievementConfig
            (
                10,
                new AchievementInfo
                (
                    10,      //chapterId,
                    1,      //achievementId,
                    AchieveSpecies.ComboStateAppearNum,     //delegatName,                   
                    "ComboStateAppearNumAchievement",       //className,
                    "累计出现6次combo10",                     //messageInfo,
                    6,10,false    //targetComboState               
                ),

                new AchievementInfo
                (
                    10,      //chapterId,
                    2,      //achievementId,
                    AchieveSpecies.ComboStateAppear,     //delegatName,                    
                    "ComboStateAppearAchievement",       //className,
                    "出现1次combo11",                     //messageInfo
                    11
                ),

                new AchievementInfo
                (
                    10,      //chapterId,
                    3,      //achievementId,
                    AchieveSpecies.NotDieBeforeDeadline,     //delegatName,                    
                    "NotDieBeforeDeadlineAchievement",       //className,
                    "662米前无失误",                          //messageInfo
                    662.4f
                ),

                new AchievementInfo
                (
                    10,      //chapterId,
                    4,      //achievementId,
                    AchieveSpecies.TargetAnimalUsedCount,     //delegatName,                    
                    "TargetAnimalUsedCountAchievement",       //className,
                    "累计使用200只角色"                ,         //messageInfo
                    200, ChapterManager.AnimalSpecies.All            //targetSpecies
                )
            )
        );

        // Slot 4 pairs 100 with All for the death-count handler. Slot 3's deadline is 1592f.
        _configList.Add(
            new AchievementConfig
            (
                11,
                new AchievementInfo
                (
                    11,      //chapterId,
                    1,      //achievementId,
                    AchieveSpecies.ComboStateAppearNum,     //delegatName,                    
                    "ComboStateAppearNumAchievement",       //className,
                    "累计出现6次combo11",                     //messageInfo,
                    6,11,false    //targetComboState               
                ),

                new AchievementInfo
                (
                    11,      //chapterId,
                    2,      //achievementId,
                    AchieveSpecies.ComboStateAppear,     //delegatName,                    
                    "ComboStateAppearAchievement",       //className,
                    "出现1次combo12",                     //messageInfo
                    12
                ),

                new AchievementInfo
                (
                    11,      //chapterId,
                    3,      //achievementId,
                    AchieveSpecies.NotDieBeforeDeadline,     //delegatName,                  
                    "NotDieBeforeDeadlineAchievement",       //className,
                    "1592米前无失误",                          //messageInfo
                    1592f
                ),

                new AchievementInfo
                (
                    11,      //chapterId,
                    4,      //achievementId,
                    AchieveSpecies.TargetAnimalDeathCount,     //delegatName,                    
                    "TargetAnimalDeathCountAchievement",       //className,
                    "累计摔死100只角色",                         //messageInfo
                    100, ChapterManager.AnimalSpecies.All            //targetSpecies
                )
            )
        );

        // Slot 4 reuses ComboStateAppear with state 20. This chapter therefore has two entries of
        // one kind, told apart only by achievementId 2 and 4.
        _configList.Add(
            new AchievementConfig
            (
                12,
                new AchievementInfo
                (
                    12,      //chapterId,
                    1,      //achievementId,
                    AchieveSpecies.ComboStateAppearNum,     //delegatName,                   
                    "ComboStateAppearNumAchievement",       //className,
                    "累计出现6次combo12",                     //messageInfo,
                    6,12,false    //targetComboState                
                ),

                new AchievementInfo
                (
                    12,      //chapterId,
                    2,      //achievementId,
                    AchieveSpecies.ComboStateAppear,     //delegatName,                    
                    "ComboStateAppearAchievement",       //className,
                    "出现1次combo13",                     //messageInfo
                    13
                ),

                new AchievementInfo
                (
                    12,      //chapterId,
                    3,      //achievementId,
                    AchieveSpecies.NotDieBeforeDeadline,     //delegatName,                   
                    "NotDieBeforeDeadlineAchievement",       //className,
                    "3020米前无失误",                          //messageInfo
                    3020f
                ),

                new AchievementInfo
                (
                    12,      //chapterId,
                    4,      //achievementId,
                    AchieveSpecies.ComboStateAppear,     //delegatName,                    
                    "ComboStateAppearAchievement",       //className,
                    "出现Super Combo"                         //messageInfo
                    ,20
                )
            )
        );

        // Slot 4's 2, 10, true fills all three combo fields: state 10 twice, with _isInOneGame
        // set. This is the only true value in the table.
        _configList.Add(
            new AchievementConfig
            (
                13,
                new AchievementInfo
                (
                    13,      //chapterId,
                    1,      //achievementId,
                    AchieveSpecies.ComboStateAppearNum,     //delegatName,                    
                    "ComboStateAppearNumAchievement",       //className,
                    "累计出现5次combo13",                     //messageInfo,
                    5,13,false    //targetComboState              
                ),

                new AchievementInfo
                (
                    13,      //chapterId,
                    2,      //achievementId,
                    AchieveSpecies.ComboStateAppear,     //delegatName,                    
                    "ComboStateAppearAchievement",       //className,
                    "出现1次combo14",                     //messageInfo
                    14
                ),

                new AchievementInfo
                (
                    13,      //chapterId,
                    3,      //achievementId,
                    AchieveSpecies.NotDieBeforeDeadline,     //delegatName,                   
                    "NotDieBeforeDeadlineAchievement",       //className,
                    "3600米前无失误",                          //messageInfo
                    3600f
                ),

                new AchievementInfo
                (
                    13,      //chapterId,
                    4,      //achievementId,
                    AchieveSpecies.ComboStateAppearNum,     //delegatName,                   
                    "ComboStateAppearNumAchievement",       //className,
                    "本关出现2次Combo10"                ,         //messageInfo
                    2, 10
                   ,true    //inoneGame
                )
            )
        );

        // Dictionary.Add throws ArgumentException on a repeated key, so every chapterId in the
        // list must be unique, or loading stops partway.
        _configDict = new Dictionary<int, AchievementConfig>();
        foreach (AchievementConfig a in _configList)
        {
            // Keyed by each config's chapterId rather than by list position. Because the list
            // holds ids 0 to 13 in order, GetConfigByID(n) and _configList[n] give the same object
            // here.
            _configDict.Add(a.chapterId, a);
        }

    }
}
