/*
 * Holds one class per achievement rule. Each class stores a chapter id, an achievement id and, for
 * most rules, a target, and exposes a handler that takes the matching event arguments from
 * ChapterManager.GetInstance().achievementEvent. When the arguments meet the target, the handler
 * first detaches the delegate of the object that ChapterManager's EventDict holds under its
 * achieveId, then reports the id through AddSuccsedAchieveMessage, so that object receives no
 * further checks. Otherwise most handlers only log. NotDieBeforeDeadline and ComboInStart also
 * detach, without reporting, once their condition can no longer be met. Two rules keep a running
 * value in ChapterManager through SetAchieveProcessInfo and GetAchieveProcessInfo.
 */
using UnityEngine;

public class ComboStateAppearAchievement
{
    public int chapterId;
    public int achieveId;
    public int targetComboState;

    public ComboStateAppearAchievement(int id, int achieveid, int comboState)
    {
        chapterId = id;
        achieveId = achieveid;
        targetComboState = comboState;

    }

    /// <summary>
    /// Succeeds only on an exact match. With targetComboState 2, a combo state of 2 succeeds, while
    /// 3 logs a failure and leaves the handler attached for later events.
    /// </summary>
    public void ComboStateAppearHandler(object sender, ComboStateAppearEventArgs e)
    {
        if (e.comboState == targetComboState)
        {
            Debug.Log("succs  achieve 2!!!!");
            // The delegate removed belongs to the object EventDict stores under achieveId, cast to
            // this class. chapterId plays no part in that lookup, so achievement ids sharing one
            // EventDict must not collide.
            ChapterManager.GetInstance().achievementEvent.OnComboStateAppearCheck -= (ChapterManager.GetInstance().EventDict[achieveId] as ComboStateAppearAchievement).ComboStateAppearHandler;
            ChapterManager.GetInstance().AddSuccsedAchieveMessage(achieveId);
        }
        else
        {
            Debug.Log("fail 2 !!!!!!");
        }
    }
}

public class NotDieBeforeDeadlineAchievement
{
    public int chapterId;
    public int achieveId;
    public float targetHeight;

    public NotDieBeforeDeadlineAchievement(int id, int achieveid, float height)
    {
        chapterId = id;
        achieveId = achieveid;
        targetHeight = height;

    }

    /// <summary>
    /// Deaths are checked before height. Any nonzero dead-animal count detaches the handler with
    /// nothing reported. Only with zero deaths can the height succeed. With targetHeight 44, a
    /// height of 44.0 succeeds, while 43.9 logs a failure and keeps waiting.
    /// </summary>
    public void NotDieBeforeDeadlineHandler(object sender, NotDieBeforeDeadlineEventArgs e)
    {
        if (e._deadAnimalNum != 0)
        {
            ChapterManager.GetInstance().achievementEvent.OnNotDieBeforeDeadlineCheck -= (ChapterManager.GetInstance().EventDict[achieveId] as NotDieBeforeDeadlineAchievement).NotDieBeforeDeadlineHandler;
        }
        else if (e._Height >= targetHeight)
        {
            Debug.Log("succs  achieve 3!!!!!!!");
            ChapterManager.GetInstance().achievementEvent.OnNotDieBeforeDeadlineCheck -= (ChapterManager.GetInstance().EventDict[achieveId] as NotDieBeforeDeadlineAchievement).NotDieBeforeDeadlineHandler;
            ChapterManager.GetInstance().AddSuccsedAchieveMessage(achieveId);
        }
        else
        {
            Debug.Log("fail 3 !!!!!!");
        }
    }
}

public class NoComboCompleteAchievement
{
    public int chapterId;
    public int achieveId;
    public int targetComboNum;

    public NoComboCompleteAchievement(int id, int achieveid, int comboNum)
    {
        chapterId = id;
        achieveId = achieveid;
        targetComboNum = comboNum;

    }

    /// <summary>
    /// Treats the target as an upper bound. With targetComboNum 1, a count of 0 or 1 succeeds,
    /// while 2 logs a failure and stays attached.
    /// </summary>
    public void NoComboCompleteHandler(object sender, NoComboCompleteEventArgs e)
    {
        if (e._comboNum <= targetComboNum)
        {
            Debug.Log("succs  achieve  NoComboComplete  !!!!!!!");
            ChapterManager.GetInstance().achievementEvent.OnNoComboCompleteCheck -= (ChapterManager.GetInstance().EventDict[achieveId] as NoComboCompleteAchievement).NoComboCompleteHandler;
            ChapterManager.GetInstance().AddSuccsedAchieveMessage(achieveId);
        }
        else
        {
            Debug.Log("fail achieve  NoComboComplete !!!!!!");
        }
    }
}

public class CompleteAndShareAchievement
{
    public int chapterId;
    public int achieveId;

    public CompleteAndShareAchievement(int id, int achieveid)
    {
        chapterId = id;
        achieveId = achieveid;
    }

    /// <summary>
    /// Stores no target: success rests only on the event's _isSucceed flag.
    /// </summary>
    public void CompleteAndShareHandler(object sender, CompleteAndShareEventArgs e)
    {
        if (e._isSucceed)
        {
            Debug.Log("succs  achieve  CompleteAndShare  !!!!!!!");
            ChapterManager.GetInstance().achievementEvent.OnCompleteAndShareCheck -= (ChapterManager.GetInstance().EventDict[achieveId] as CompleteAndShareAchievement).CompleteAndShareHandler;
            ChapterManager.GetInstance().AddSuccsedAchieveMessage(achieveId);
        }
        else
        {
            Debug.Log("fail achieve  CompleteAndShare !!!!!!");
        }
    }

}

public class HasTargetLifeNumberAchievement
{
    public int chapterId;
    public int achieveId;
    public int targetLifeCount;

    public HasTargetLifeNumberAchievement(int id, int achieveid, int lifeCount)
    {
        chapterId = id;
        achieveId = achieveid;
        targetLifeCount = lifeCount;

    }

    /// <summary>
    /// Compares with &gt;=. With target 5, five or six lives succeed, while four logs a failure and
    /// stays attached.
    /// </summary>
    public void HasTargetLifeNumberHandler(object sender, HasTargetLifeNumberEventArgs e)
    {
        if (e._lifeNum >= targetLifeCount)
        {
            Debug.Log("succs  achieve  HasTargetLifeNumber  !!!!!!!");
            ChapterManager.GetInstance().achievementEvent.OnHasTargetLifeNumberCheck -= (ChapterManager.GetInstance().EventDict[achieveId] as HasTargetLifeNumberAchievement).HasTargetLifeNumberHandler;
            ChapterManager.GetInstance().AddSuccsedAchieveMessage(achieveId);
        }
        else
        {
            Debug.Log("fail achieve  HasTargetLifeNumber !!!!!!");
        }
    }
}

public class ComboInStartAchievement
{
    public int chapterId;
    public int achieveId;
    public int targetAnimalUsedNum;

    public ComboInStartAchievement(int id, int achieveid, int animalUsedNum)
    {
        chapterId = id;
        achieveId = achieveid;
        targetAnimalUsedNum = animalUsedNum;

    }

    /// <summary>
    /// Needs both an exact used-animal count and a nonzero combo state. With target 2: count 2 with
    /// state 3 succeeds. Count 2 with state 0, or count 1, only logs. Count 3 passes the target, so
    /// the handler detaches without reporting success.
    /// </summary>
    public void ComboInStartHandler(object sender, ComboInStartEventArgs e)
    {
        if (e._animalUsedNum == targetAnimalUsedNum && e._comboState != 0)
        {
            Debug.Log("succs  achieve  ComboInStart  !!!!!!!");
            ChapterManager.GetInstance().achievementEvent.OnComboInStartCheck -= (ChapterManager.GetInstance().EventDict[achieveId] as ComboInStartAchievement).ComboInStartHandler;
            ChapterManager.GetInstance().AddSuccsedAchieveMessage(achieveId);
        }
        else
        {
            if (e._animalUsedNum > targetAnimalUsedNum)
            {
                ChapterManager.GetInstance().achievementEvent.OnComboInStartCheck -= (ChapterManager.GetInstance().EventDict[achieveId] as ComboInStartAchievement).ComboInStartHandler;
            }
            Debug.Log("fail achieve  ComboInStart !!!!!!");
        }
    }
}

public class CompleteWithAnyComboAchievement
{
    public int chapterId;
    public int achieveId;

    public CompleteWithAnyComboAchievement(int id, int achieveid)
    {
        chapterId = id;
        achieveId = achieveid;
    }

    /// <summary>
    /// Any nonzero combo state succeeds. Only state 0 fails, and the handler then stays attached.
    /// </summary>
    public void CompleteWithAnyComboHandler(object sender, CompleteWithAnyComboEventArgs e)
    {
        if (e._comboState != 0)
        {
            Debug.Log("succs  achieve  CompleteWithAnyCombo  !!!!!!!");
            ChapterManager.GetInstance().achievementEvent.OnCompleteWithAnyComboCheck -= (ChapterManager.GetInstance().EventDict[achieveId] as CompleteWithAnyComboAchievement).CompleteWithAnyComboHandler;
            ChapterManager.GetInstance().AddSuccsedAchieveMessage(achieveId);
        }
        else
        {
            Debug.Log("fail achieve  CompleteWithAnyCombo !!!!!!");
        }
    }
}

public class TargetAnimalDeathCountAchievement
{
    public int chapterId;
    public int achieveId;
    public ChapterManager.AnimalSpecies targetSpecie;
    public int targetDeathNum;

    /// <summary>
    /// Leaves every field at its zero default: ids 0, target 0 and the zero-valued species.
    /// </summary>
    public TargetAnimalDeathCountAchievement()
    {

    }

    public TargetAnimalDeathCountAchievement(int id, int achieveid, ChapterManager.AnimalSpecies species, int deathNum)
    {
        chapterId = id;
        achieveId = achieveid;
        targetSpecie = species;
        targetDeathNum = deathNum;
    }

    /// <summary>
    /// For an event of the target species, it records progress with
    /// SetAchieveProcessInfo(chapterId, achieveId) and reads it back with GetAchieveProcessInfo. It
    /// succeeds once the read value is at least targetDeathNum, for example once it reaches 10 with
    /// target 10. The species test is plain enum equality, so AnimalSpecies.All matches only events
    /// whose _specie is All.
    /// </summary>
    public void TargetAnimalDeathCountHandler(object sender, TargetAnimalDeathCountEventArgs e)
    {
        if (e._specie == targetSpecie)
        {
            ChapterManager.GetInstance().SetAchieveProcessInfo(chapterId, achieveId);
            if (ChapterManager.GetInstance().GetAchieveProcessInfo(chapterId, achieveId) >= targetDeathNum)
            {
                Debug.Log("succs  achieve TargetAnimalDeathCount !!!!!!");
                Debug.Log("achieveId  " + achieveId);
                ChapterManager.GetInstance().achievementEvent.OnTargetAnimalDeathCountCheck -= (ChapterManager.GetInstance().EventDict[achieveId] as TargetAnimalDeathCountAchievement).TargetAnimalDeathCountHandler;
                ChapterManager.GetInstance().AddSuccsedAchieveMessage(achieveId);
            }
        }
        else
        {
            Debug.Log("fail  achieve TargetAnimalDeathCount !!!!!!");
        }
    }
}

public class LastAnimalAchievement
{
    public int chapterId;
    public int achieveId;
    public ChapterManager.AnimalSpecies targetSpecie;

    public LastAnimalAchievement(int id, int achieveid, ChapterManager.AnimalSpecies species)
    {
        chapterId = id;
        achieveId = achieveid;
        targetSpecie = species;
    }

    /// <summary>
    /// Keeps no count: the first event naming targetSpecie succeeds. Any other species logs a
    /// warning and keeps the handler attached.
    /// </summary>
    public void LastAnimalHandler(object sender, LastAnimalEventArgs e)
    {
        if (e._specie == targetSpecie)
        {
            ChapterManager.GetInstance().achievementEvent.OnLastAnimalCheck -= (ChapterManager.GetInstance().EventDict[achieveId] as LastAnimalAchievement).LastAnimalHandler;
            ChapterManager.GetInstance().AddSuccsedAchieveMessage(achieveId);
        }
        else
        {
            Debug.LogWarning("fail achieve  LastAnimal !!!!!!");
        }
    }
}

public class TargetAnimalUsedCountAchievement
{
    public int chapterId;
    public int achieveId;
    public ChapterManager.AnimalSpecies targetSpecie;
    public int targetUsedNum;

    public TargetAnimalUsedCountAchievement()
    {

    }

    public TargetAnimalUsedCountAchievement(int id, int achieveid, ChapterManager.AnimalSpecies species, int usedNum)
    {
        chapterId = id;
        achieveId = achieveid;
        targetSpecie = species;
        targetUsedNum = usedNum;
    }

    /// <summary>
    /// Works like the death-count rule: matching-species events update the stored progress, which
    /// is then compared with &gt;= against targetUsedNum. With target 100, success comes when the
    /// read value reaches 100.
    /// </summary>
    public void TargetAnimalUsedCountHandler(object sender, TargetAnimalUsedCountEventArgs e)
    {
        if(e._specie == targetSpecie)
        {
            ChapterManager.GetInstance().SetAchieveProcessInfo(chapterId, achieveId);
            if (ChapterManager.GetInstance().GetAchieveProcessInfo(chapterId, achieveId) >= targetUsedNum)
            {
                Debug.Log("succs  achieve TargetAnimalUsedCount !!!!!!");
                Debug.Log("achieveId  " + achieveId);
                ChapterManager.GetInstance().achievementEvent.OnTargetAnimalUsedCountCheck -= (ChapterManager.GetInstance().EventDict[achieveId] as TargetAnimalUsedCountAchievement).TargetAnimalUsedCountHandler;
                ChapterManager.GetInstance().AddSuccsedAchieveMessage(achieveId);
            }
        }
        else
        {
            Debug.Log("fail  achieve TargetAnimalUsedCount !!!!!!");
        }
    }
}

public class BuyBigPresentAchievement
{
    public int chapterId;
    public int achieveId;

    public BuyBigPresentAchievement(int id, int achieveid)
    {
        chapterId = id;
        achieveId = achieveid;
    }

    /// <summary>
    /// Stores no target: success rests on the event's _isPurchased flag.
    /// </summary>
    public void BuyBigPresentHandler(object sender, BuyBigPresentEventArgs e)
    {
        if (e._isPurchased)
        {
            Debug.Log("succs  achieve  BuyBigPresent  !!!!!!!");
            ChapterManager.GetInstance().achievementEvent.OnBuyBigPresentCheck -= (ChapterManager.GetInstance().EventDict[achieveId] as BuyBigPresentAchievement).BuyBigPresentHandler;
            ChapterManager.GetInstance().AddSuccsedAchieveMessage(achieveId);
        }
        else
        {
            Debug.Log("fail achieve  BuyBigPresent !!!!!!");
        }
    }

}
