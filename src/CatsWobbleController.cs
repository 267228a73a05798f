/*
 * Base class for tower wobble behaviour. It holds the reward status and shared wobble tuning
 * values. Its virtual hooks for attaching animals, combos and reward positions do nothing or
 * return Vector3.zero until a subclass overrides them.
 */
using UnityEngine;

public class CatsWobbleController : MonoBehaviour
{
    public enum Status
    {
        Normal,
        WillRewardCats,
        RewardingCats
    }

    public Status CurrentStatus
    {
        get;
        set;
    }

    /// <summary>
    /// Used as a tuning value read by subclasses. This class itself never reads it.
    /// </summary>
    public int wobbleSinceNumberOfCat = 3;

    public float wobbleSpeed = 2.3f;
    public float wobbleAmplitude = 0.3f;

    public float maxWobbleSpeed = 2.0f;
    public float maxWobbleAmplitude = 2.0f;

    public virtual void SetEasyMode(bool isEasyMode)
    {
    }

    public virtual void AttachCat(GameObject catObj)
    {
    }

    public virtual void ShowCatCombo()
    {
    }

    public virtual void HideCatComboEffect()
    {
    }

    public virtual void AttachRewardedCat(GameObject catObj)
    {
    }

    public virtual Vector3 GetNextRewardCatPosition()
    {
        return Vector3.zero;
    }

    public virtual Vector3 GetRewardCatPosition(int towerCatIndex, int rewardIndex)
    {
        return Vector3.zero;
    }

    /// <summary>
    /// A status other than Normal is logged as an error but still overwritten with WillRewardCats.
    /// CatRewarder sets it back to Normal when a reward phase ends.
    /// </summary>
    public void PrepareRewardCats()
    {
        if (CurrentStatus != Status.Normal)
        {
            Debug.LogError("invalid status");
        }

        CurrentStatus = Status.WillRewardCats;
    }
}
