/*
 * Runs the bonus phase in which extra animals leap onto the tower from the screen edges.
 * PrepareRewardCats snapshots the landed count and arms a countdown. The first RewardACat call, or
 * StartRewardCats, moves the state to rewarding, and Update then drains the timer and feeds the
 * progress bar. FinishRewardCats moves to a waiting state, posts the finish notification and, one
 * second later, restores the wobble controller to Normal and hides this object. Each rewarded
 * animal picks an entry side in rotation and aims for a tower slot from
 * CurrentCatsWobbleController. Outside endless mode, animals past the chapter's height vanish into
 * particles for points instead of landing.
 */
using UnityEngine;
using System.Collections;
using System;

public class CatRewarder : MonoBehaviour
{
    public GameObject catDisappearParticlePrefab;
    public GameObject starParticlePrefab;

    public GameObject scoreAddLabelPrefab;
    public GameObject scoreLabelContainer;

    public CatsWobbleController CurrentCatsWobbleController { get; set; }

    public NewBonusPanelController bonusPanelController;
    public StartClickTipController startClickTipController;

    [Range(0, 1)]
    public float generatorHeight = 0.9f;

    private enum RewarderState
    {
        NotRewarding,
        PrepareRwarding,
        IsRewarding,
        WaitingExit,
    }

    private bool isDebugMode;

    public CatProducer catProducer;

    /// <summary>
    /// States advance NotRewarding, PrepareRwarding, IsRewarding, WaitingExit, then back to
    /// NotRewarding after the exit delay.
    /// </summary>
    RewarderState state = RewarderState.NotRewarding;

    float leftTime;
    float totalTime;

    /// <summary>
    /// Returns false during the prepare and waiting-exit states, not only when idle.
    /// </summary>
    public bool IsRewardingCats
    {
        get
        {
            return state == RewarderState.IsRewarding;
        }
    }

    int rewardIndex;
    int lnadedCatsCountSinceStartRewarding;
    void Update()
    {
        // leftTime is checked before it is reduced. FinishRewardCats therefore runs on the first
        // frame after the timer reaches zero, and the state change stops this block from running
        // again.
        if (!isDebugMode && state == RewarderState.IsRewarding)
        {
            bonusPanelController.UpdateProgressBar(leftTime, totalTime);

            if (leftTime <= 0)
            {
                FinishRewardCats();
            }

            leftTime -= Time.deltaTime;
        }
    }

    /// <summary>
    /// The landed count is captured here, so animals that land during the bonus do not shift the
    /// tower index used to place later rewards.
    /// </summary>
    public void PrepareRewardCats(float time)
    {
        leftTime = time;
        totalTime = time;
        rewardIndex = 1;

        lnadedCatsCountSinceStartRewarding = GameLogicManager.Instance.LandedCatCount;

        state = RewarderState.PrepareRwarding;

        // The rewarder object is shown 0.7 seconds after the state change, not immediately.
        TaskUtil.Instance.Execute(() =>
                                  {
            gameObject.SetActive(true);
        }, 0.7f);
    }

    public void StartRewardCats()
    {
        state = RewarderState.IsRewarding;
    }

    IEnumerator RewardCats_ForTest()
    {
        int rewardCount = 200;
        for (int index = 0; index < rewardCount; index++)
        {
            RewardACat();
            yield return new WaitForSeconds(0.2f);
        }


        FinishRewardCats();
    }

    void GuideBonusSwitchRewarderState()
    {
        if (GlobalGameManager.Instance.IsBonusGuide)
        {
            StartRewardCats();
        }
        else
        {
            state = RewarderState.PrepareRwarding;
        }
    }

    public void FinishRewardCats()
    {
        // WaitingExit makes any further RewardACat calls return at once while the exit delay runs.
        state = RewarderState.WaitingExit;

        TaskUtil.Instance.Execute(() =>
                                  {
            CurrentCatsWobbleController.CurrentStatus = CatsWobbleController.Status.Normal;
            state = RewarderState.NotRewarding;

            gameObject.SetActive(false);
        }, 1f, true);

        // The notification is posted right away, a second before the state actually returns to
        // NotRewarding.
        NotificationCenter.DefaultCenter.PostNotification(this, "CatRewardFinishNotificationHandler");
    }

    /// <summary>
    /// Left and right use points 80 pixels beyond the side edges at generatorHeight of the screen
    /// height. For example, a height of 1000 with 0.9 gives y = 900. Front and back use the bottom
    /// corners 80 pixels below the screen.
    /// </summary>
    public Vector3 GetGeneratorPosition(Cat.JumpInFrom fromPos)
    {
        Vector3 position = Vector3.zero;
        switch (fromPos)
        {
            case Cat.JumpInFrom.FromLeft:
                position = Camera.main.ScreenToWorldPoint(new Vector3(-80f, Screen.height * generatorHeight));
                break;
            case Cat.JumpInFrom.FromRight:
                position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width + 80f, Screen.height * generatorHeight));
                break;
            case Cat.JumpInFrom.FromFront:
                position = Camera.main.ScreenToWorldPoint(new Vector3(0, -80f));
                break;
            case Cat.JumpInFrom.FromBack:
                position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, -80f));
                break;
            default:
                position = Vector3.zero;
                break;
        }
        // z is reset to 0 so spawned animals sit on the 2D play plane whatever depth the camera
        // conversion returned.
        position.z = 0;
        return position;
    }

    public void RewardACat()
    {
        // The first reward call during preparation starts rewarding, so a tap can begin the bonus
        // without StartRewardCats.
        if (state == RewarderState.PrepareRwarding)
        {
            state = RewarderState.IsRewarding;
        }

        if (state == RewarderState.WaitingExit)
        {
            return;
        }

        int rewardIndexCopy = rewardIndex;
        if (state == RewarderState.NotRewarding)
        {
            Debug.LogError("invalid state, isRewardingCats == false");
            return;
        }

        int landedCatsCount = lnadedCatsCountSinceStartRewarding;
        // Reward indices 1, 2, 3 and 4 map to left, right, front and back, and the cycle repeats
        // from index 5.
        int fromPos = rewardIndexCopy % 4;

        Cat.JumpInFrom jumpInFrom = Cat.JumpInFrom.FromLeft;
        switch (fromPos)
        {
            case 1:
                jumpInFrom = Cat.JumpInFrom.FromLeft;
                break;
            case 2:
                jumpInFrom = Cat.JumpInFrom.FromRight;
                break;
            case 3:
                jumpInFrom = Cat.JumpInFrom.FromFront;
                break;
            case 0:
                jumpInFrom = Cat.JumpInFrom.FromBack;
                break;
        }

        Vector3 fromPosition = GetGeneratorPosition(jumpInFrom);
        Vector3 newCatPosition = CurrentCatsWobbleController.GetRewardCatPosition(
            landedCatsCount - 1, rewardIndexCopy);

        GameObject catObj = catProducer.CreateARandomAnimal();
        catObj.transform.parent = GameLogicManager.Instance.dynamicObjectTransform;
        catObj.transform.position = fromPosition;
        catObj.transform.rotation = Quaternion.identity;
        catProducer.BringCatToFront(catObj);

        Cat catController = catObj.GetComponent<Cat>();

        Hashtable param = new Hashtable();
        param["index"] = rewardIndexCopy;
        NotificationCenter.DefaultCenter.PostNotification(this, "WillRewardACatNotificationHandler", param);

        // just let cat die at heigtht
        int rewardableCountBeforeSinceChapterHeight = int.MaxValue;
        if (GlobalGameManager.Instance.IsEndlessMode == false)
        {
            ChapterInfo chapterInfo = GameLogicManager.Instance.GetCurrentChapterInfo();
            // For example, a StageHeight of 10 with 0.8 per animal gives 12.5, which rounds up to
            // 13 animals.
            rewardableCountBeforeSinceChapterHeight =
                Mathf.CeilToInt(chapterInfo.StageHeight / chapterInfo.HeightOfOerCat);
        }

        // Continuing the example with 10 animals landed, reward indices 1 to 3 fit (13 >= 13).
        // Index 4 and later take the else branch.
        if (rewardableCountBeforeSinceChapterHeight >= landedCatsCount + rewardIndex)
        {
            catController.JumpToPosition(newCatPosition, jumpInFrom, (c) =>
            {
                c.LandSuccess(1, false);
            }, true);

        }
        else
        {
            // the break point
            // the new cat position, we create them according to the count of rewarded cats before break point
            newCatPosition = CurrentCatsWobbleController.GetRewardCatPosition(landedCatsCount - 1,
                rewardableCountBeforeSinceChapterHeight - landedCatsCount);

            catController.JumpToPosition(newCatPosition, jumpInFrom, c =>
            {
                Destroy(c.gameObject);
                GameObject obj = (GameObject)Instantiate(catDisappearParticlePrefab);
                obj.transform.position = newCatPosition;

                int incScore = 100;
                GameLogicManager.Instance.IncreaseScore(incScore);
            }, true);
        }


        rewardIndex++;
    }

    /// <summary>
    /// Coroutine that throws rewardCount animals in sequence with shrinking gaps, using the live
    /// landed count rather than the snapshot.
    /// </summary>
    IEnumerator RewardCats(int rewardCount)
    {
        state = RewarderState.IsRewarding;

        int landedCatsCount = GameLogicManager.Instance.LandedCatCount;
        Cat catController;
        Hashtable param;
        for (int cIndex = 1; cIndex <= rewardCount; cIndex++)
        {
            int fromPos = cIndex % 4;

            Cat.JumpInFrom jumpInFrom = Cat.JumpInFrom.FromLeft;
            switch (fromPos)
            {
                case 1:
                    jumpInFrom = Cat.JumpInFrom.FromLeft;
                    break;
                case 2:
                    jumpInFrom = Cat.JumpInFrom.FromRight;
                    break;
                case 3:
                    jumpInFrom = Cat.JumpInFrom.FromFront;
                    break;
                case 0:
                    jumpInFrom = Cat.JumpInFrom.FromBack;
                    break;
            }

            Vector3 fromPosition = GetGeneratorPosition(jumpInFrom);
            Vector3 newCatPosition = CurrentCatsWobbleController.GetRewardCatPosition(
                landedCatsCount - 1, cIndex
            );
            GameObject catObj = catProducer.CreateARandomAnimal();

            catObj.transform.parent = GameLogicManager.Instance.dynamicObjectTransform;
            catObj.transform.position = fromPosition;
            catObj.transform.rotation = Quaternion.identity;
            catProducer.BringCatToFront(catObj);

            catController = catObj.GetComponent<Cat>();

            // Mathf.Lerp clamps its factor. Animal 1 waits 0.28 seconds, animal 5 waits 0.2
            // seconds, and animal 10 onward waits 0.1 seconds.
            float delay = Mathf.Lerp(0.1f, 0.3f, 1 - 1.0f * cIndex / 10);
            yield return new WaitForSeconds(delay);

            param = new Hashtable();
            param["index"] = cIndex;
            NotificationCenter.DefaultCenter.PostNotification(this, "WillRewardACatNotificationHandler", param);

            catController.JumpToPosition(newCatPosition, jumpInFrom, (c) =>
            {
                c.LandSuccess(1, false);

                // cIndex and catController are single variables shared by all the lambdas. Once
                // the loop has finished, cIndex is rewardCount + 1 and catController holds the
                // last animal. Only that animal's landing then resets the status and posts the
                // finish notification.
                if (cIndex > rewardCount)
                {
                    if (c == catController)
                    {
                        CurrentCatsWobbleController.CurrentStatus = CatsWobbleController.Status.Normal;

                        state = RewarderState.NotRewarding;

                        NotificationCenter.DefaultCenter.PostNotification(this, "CatRewardFinishNotificationHandler", param);
                    }

                }
            });
        }
    }
}
