/*
 * Collects achievement event-argument objects at key game moments (start, each landing success or
 * failure, victory) into one list, and passes that batch to ChapterManager's AchievementCheck in a
 * single call. The list of success messages that comes back goes to OnAchievementOccurHandler.
 * AchievementParams is the counter bag that the caller keeps up to date with IncreaseUsedAnimal
 * and IncreaseDeadAnimal. The landing checks read those counters as they stand at call time, so a
 * landing is counted only if the caller recorded it before calling.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 游戏过程中成就检测器.
/// </summary>
public class GameAchievementDetector
{
    /// <summary>
    /// Gets or sets the on achievement occur handler.
    /// </summary>
    /// <value>The on achievement occur handler.</value>
    public Action<List<AchieveSuccessMessageInfo>> OnAchievementOccurHandler { get; set; }

    /// <summary>
    /// 游戏开始前成就检查.
    /// </summary>
    public void CheckOnGameStart(int maxLive)
    {
        // Each check builds a new untyped ArrayList, so argument objects of unrelated classes can
        // share one batch.
        ArrayList eventArgsParams = new ArrayList();

        eventArgsParams.Add(new HasTargetLifeNumberEventArgs(maxLive));
        // The gift-pack purchase flag is sent only when the current chapter id is exactly 9; any
        // other chapter sends only the life entry.
        if (GlobalGameManager.Instance.CurrentChapterId == 9)
        {
            eventArgsParams.Add(new BuyBigPresentEventArgs(ItemStatusMannager.Instance.IsBuyAddGiftPacks));
        }

        DoCheck(eventArgsParams);
    }

    /// <summary>
    /// 某一个动物着陆成功后成就检查.
    /// </summary>
    public void CheckOnLandSuccess(AchievementParams param)
    {
        ArrayList eventArgsParams = new ArrayList();

        //NotDieBeforeDeadlineHandler.
        //I.不在截止距离前的指定高度挂掉
        //II.并且 已死动物数量为规定数量时.
        eventArgsParams.Add(new NotDieBeforeDeadlineEventArgs(param.height, param.deadAnimalCount));

        //CompleteTargetHeightHandler：当游戏模式为E模式（无尽模式）.
        //游戏过程中，成功（超越截止距离并且在Done按钮前结束游戏，且不是胜利条件）.
        if (GlobalGameManager.Instance.IsEndlessMode)
        {
            // The height-target entry is built only in endless mode; in other modes the landing
            // height reaches only the deadline check above.
            eventArgsParams.Add(new CompleteTargetHeightEventArgs(param.height));
        }

        /*ComboStateAppearNumHandler（自身必须达到3连击）
           成就条件：Combo数增加时，且当前Combo数大于等于所指定的数量，则成就达成.*/
        if (param.isCombo)
        {
            // The three combo entries are all added only on a combo landing, and all carry the
            // same currentComboCount. For example, a landing that makes a 4-chain adds three
            // entries holding 4, and the third one also holds usedAnimalCount.
            eventArgsParams.Add(new ComboStateAppearNumEventArgs(param.currentComboCount));
        }
        //ComboStateAppearHandler.
        //当Combo起动时，若目前处于或超过所指定之连击数，则成就达成.
        if (param.isCombo)
        {
            eventArgsParams.Add(new ComboStateAppearEventArgs(param.currentComboCount));
        }
        //ComboInStartHandler
        //游戏过程中，在成立X次Combo，这算一关完成.
        if (param.isCombo)
        {
            eventArgsParams.Add(new ComboInStartEventArgs(param.currentComboCount, param.usedAnimalCount));
        }

        //最后一只动物着陆成功.
        if (param.isFinalLand)
        {
            // Unknown cat types log an error in GetTypeFromAnimalType and report the All species.
            ChapterManager.AnimalSpecies animalSpecies = this.GetTypeFromAnimalType(param.currentCatType);
            eventArgsParams.Add(new LastAnimalEventArgs(animalSpecies));
        }

        //四种动物登场各多少只
        switch (param.currentCatType)
        {
            // Only Cat, Chicken and Rabbit add a per-species used count. Other types such as Goat
            // add nothing here, but they still reach the all-species total added after the switch.
            case Cat.CatType.Cat:
                eventArgsParams.Add(new TargetAnimalUsedCountEventArgs(
                    param.usedCatCount, 
                    ChapterManager.AnimalSpecies.Cat));
                break;
            case Cat.CatType.Chicken:
                eventArgsParams.Add(new TargetAnimalUsedCountEventArgs(
                    param.usedChickenCount,
                    ChapterManager.AnimalSpecies.Chicken));
                break;
            case Cat.CatType.Rabbit:
                eventArgsParams.Add(new TargetAnimalUsedCountEventArgs(
                    param.usedRabbitCount,
                    ChapterManager.AnimalSpecies.Rabbit));
                break;
        }

        //超过特定数量动物总参战（AllTargetAnimalUsedCountHandler）
        eventArgsParams.Add(new TargetAnimalUsedCountEventArgs(
            param.usedAnimalCount, ChapterManager.AnimalSpecies.All));

        // Each entry is built from the counters as they stand at this moment.
        DoCheck(eventArgsParams);
    }

    /// <summary>
    /// 某一个动物着陆失败后成就检查.
    /// </summary>
    /// <param name="param">Parameter.</param>
    public void CheckOnLandFail(AchievementParams param)
    {
        ArrayList eventArgsParams = new ArrayList();

        // A failed landing sends the same deadline entry as a success, so deaths recorded before
        // this call count toward it.
        eventArgsParams.Add(new NotDieBeforeDeadlineEventArgs(param.height, param.deadAnimalCount));

        //四种动物登场各多少只
        switch (param.currentCatType)
        {
            // Each per-species branch adds both a used count and a death count. A Goat failure
            // adds neither and affects only the All totals below.
            case Cat.CatType.Cat:
                eventArgsParams.Add(new TargetAnimalUsedCountEventArgs(param.usedCatCount, ChapterManager.AnimalSpecies.Cat));
                eventArgsParams.Add(new TargetAnimalDeathCountEventArgs(param.deadCatCount, ChapterManager.AnimalSpecies.Cat));
                break;
            case Cat.CatType.Chicken:
                eventArgsParams.Add(new TargetAnimalUsedCountEventArgs(param.usedChickenCount, ChapterManager.AnimalSpecies.Chicken));
                eventArgsParams.Add(new TargetAnimalDeathCountEventArgs(param.deadChickenCount, ChapterManager.AnimalSpecies.Chicken));
                break;
            case Cat.CatType.Rabbit:
                eventArgsParams.Add(new TargetAnimalUsedCountEventArgs(param.usedRabbitCount, ChapterManager.AnimalSpecies.Rabbit));
                eventArgsParams.Add(new TargetAnimalDeathCountEventArgs(param.deadRabbitCount, ChapterManager.AnimalSpecies.Rabbit));
                break;
        }

        //AllTargetAnimalUsedCountHandler（超过特定数量动物总参战）
        eventArgsParams.Add(new TargetAnimalUsedCountEventArgs(param.usedAnimalCount, ChapterManager.AnimalSpecies.All));
        // The total death count pairs with the total used count, so the all-species used and death
        // checks both run on every failure.
        eventArgsParams.Add(new TargetAnimalDeathCountEventArgs(param.deadAnimalCount, ChapterManager.AnimalSpecies.All));
        DoCheck(eventArgsParams);
    }

    /// <summary>
    /// 游戏胜利时成就检查.
    /// </summary>
    /// <param name="maxCombo">Max combo.</param>
    /// <param name="maxLive">Max live.</param>
    /// <param name="isLastLandCombo">If set to <c>true</c> is last land combo.</param>
    /// <param name="comboCount">Game total combo.</param>
    /// <param name="gameBounsNumber">Game bouns number.</param>
    public void CheckOnSuccess(int maxCombo, int maxLive, bool isLastLandCombo, int comboCount, int gameBounsNumber)
    {
        // The bonus count is sent in the no-combo entry, and life count is checked again at
        // victory as it was at game start.
        ArrayList eventArgsParams = new ArrayList();
        //NoComboCompleteHandler.
        eventArgsParams.Add(new NoComboCompleteEventArgs(gameBounsNumber));
        //HasTargetLifeNumberHandler（双方生命异常状态检查）
		eventArgsParams.Add(new HasTargetLifeNumberEventArgs(maxLive));
		//CompleteWithAnyComboEventArgs（使用X数量的接地次数完成）
		if(isLastLandCombo){
			// The total combo count is sent only when the final landing was a combo; otherwise no
			// entry of this kind is built.
			eventArgsParams.Add(new CompleteWithAnyComboEventArgs(comboCount));
		}  
		DoCheck(eventArgsParams);
    }
    private void DoCheck(ArrayList arr)
    {
        // AchievementCheck runs even when no handler is set; in that case its result is simply
        // dropped.
        List<AchieveSuccessMessageInfo> result = ChapterManager.GetInstance().AchievementCheck(arr);
        if (OnAchievementOccurHandler != null)
        {
            // The handler receives the list exactly as returned, possibly empty.
            OnAchievementOccurHandler(result);
        }
    }

    /// <summary>
    /// Unlike the counting switches, this mapping also covers Goat. It is used only for the
    /// last-landing entry.
    /// </summary>
    private ChapterManager.AnimalSpecies GetTypeFromAnimalType(Cat.CatType catType)
    {
        switch (catType)
        {
            case Cat.CatType.Cat:
                return ChapterManager.AnimalSpecies.Cat;
            case Cat.CatType.Chicken:
                return ChapterManager.AnimalSpecies.Chicken;
            case Cat.CatType.Rabbit:
                return ChapterManager.AnimalSpecies.Rabbit;
            case Cat.CatType.Goat:
                return ChapterManager.AnimalSpecies.Goat;
            default:
                // Any type outside the four cases logs an error and returns All, so the
                // last-landing entry is still built.
                Debug.LogError("invalid catType");
                return ChapterManager.AnimalSpecies.All;
        }
    }
}

/// <summary>
/// 游戏过程中成就检查参数.
/// </summary>
public class AchievementParams
{
    /// <summary>
    /// These public fields are changed directly by the caller and by the two Increase methods, and
    /// the check methods read them at call time.
    /// </summary>
    public bool isCombo;
    public int currentComboCount;//连击数
    public float height;//着陆高度
    public int usedAnimalCount;
    public int usedCatCount;//登场猫数量
    public int usedChickenCount;//登场鸡数量
    public int usedRabbitCount;//家庭兔登场数量
    public bool isLastLandCombo;//是否使用最后一只动物连击
    public bool isFinalLand;//最后一只动物是否着陆
    public int deadAnimalCount;//死亡动物总数
    public int deadCatCount;//死亡的猫数量
    public int deadChickenCount;//死亡的鸡的数量
    public int deadRabbitCount;//死亡的兔子数量
    public int gameTotalCombo;//游戏中总连击数
    public int gameBounsNumber;//游戏中获得的总奖励数
    public Cat.CatType currentCatType;
    public int maxLife;
    public AchievementParams()
    {
    }

    /// <summary>
    /// 增加死亡动物数.
    /// </summary>
    /// <param name="animalType">Animal type.</param>
    public void IncreaseDeadAnimal(Cat.CatType animalType)
    {
        // Types outside Cat, Chicken and Rabbit update only the total. For example, a Goat death
        // moves deadAnimalCount from 2 to 3 and leaves every per-species count unchanged.
        switch (animalType)
        {
            case Cat.CatType.Cat:
                deadCatCount++;
                break;
            case Cat.CatType.Chicken:
                deadChickenCount++;
                break;
            case Cat.CatType.Rabbit:
                deadRabbitCount++;
                break;
        }
        deadAnimalCount++;
    }

    public void IncreaseUsedAnimal(Cat.CatType animalType)
    {
        switch (animalType)
        {
            case Cat.CatType.Cat:
                usedCatCount++;
                break;
            case Cat.CatType.Chicken:
                usedChickenCount++;
                break;
            case Cat.CatType.Rabbit:
                usedRabbitCount++;
                break;
        }
        // The total is incremented for every type, so it can exceed the sum of the three
        // per-species counts.
        usedAnimalCount++;
    }
}
