/*
 * Sways a stack of cats. AttachCat counts every landed cat. From the second cat on, it parents the
 * cat to this object and records the cat's horizontal offset from the previous landed cat. Each
 * frame while wobbling, Update derives a sway speed and amplitude from those offsets, passed
 * through Atan curves that level off at a maximum. It rotates the tower by a sine of an advancing
 * phase and tilts each cat in step with it. When the status is WillRewardCats and the last jump
 * has finished, Update waits for the sway to pass near upright, then switches to RewardingCats and
 * posts a notification.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SimpleCatsWobbleController: CatsWobbleController {

  private const float CAT_HEIGHT = 0.7f;
  /// <summary>
  /// 2/PI, which scales Atan's 0..PI/2 range onto 0..1, so every Atan
  /// curve below saturates at its max value.
  /// </summary>
  private const float TWO_DIVIDE_BY_PI = 2/Mathf.PI;
  private const float PI_X_2 = 2 * Mathf.PI;

  /// <summary>
  /// Counts every attached cat, including the first one, which is never put in catObjList. List
  /// index i therefore holds cat number i + 2.
  /// </summary>
  private int catsCount;

  private Transform tr;

  public float af1 = 86f;
  public float af2 = 1.54f;
  public float af3 = 1f;

  public float maxTowerAmplitude = 3.25f;
  public float maxAmplitudeWidth = 6.63f;

  public float sf1 = 20f;
  public float sf2 = 0.24f;

  public float maxTowerSpeed = 2.18f;
  public float towerSpeedIncreaseStep = 0.01f;

  /// <summary>
  /// -1 means the speed is not set yet. The first wobbling frame jumps straight to the target
  /// speed.
  /// </summary>
  private float rotateSpeed = -1;

  public float cf1 = 0.13f;
  public float maxCatAmplitude = 4.5f;

  public GameObject wobbleBottomAnchor;
  public GameObject wobbleTopAnchor;

  private IList<GameObject> catObjList;
  private IList<float> catFromPreviousCatDistanceList;

  private bool isWobbling = false;
  private float wobbleTimer = 0.0f;

  private float wobbleRotateSinX = 0F;

  private float totalDeltaX = 0F;
  private float totalAbsDeltaX = 0F;

  private bool isShowingComboShine = false;
  private float comboShineFactor = 0;

  /// <summary>
  /// Sum of the absolute offsets of the newest five cats at most. It sets the tower's maximum sway.
  /// </summary>
  private float latestFiveAbsDeltaX = 0F;

  public float comboShineDuration = Mathf.PI;
	
	// Update is called once per frame
	void Update () {

    if(tr == null) {
      tr = transform;
    }

    if(isWobbling) {

      //Wobble Status
      if(CurrentStatus != Status.RewardingCats) {

        float newWobbleSpeed = GetCurrentWobbleSpeed(totalAbsDeltaX);
        if(rotateSpeed < 0f) {
          rotateSpeed = newWobbleSpeed;
        } else if(rotateSpeed < newWobbleSpeed) {
          // The speed rises by one step per frame toward a higher target and is never lowered
          // here.
          rotateSpeed += towerSpeedIncreaseStep;
        }

        wobbleRotateSinX += rotateSpeed * Time.deltaTime;
        // Wrapping the phase at 2PI keeps it small without changing its sine.
        if(wobbleRotateSinX > PI_X_2) {
          wobbleRotateSinX -= PI_X_2;
        }

        float wobbleSinX = Mathf.Sin(wobbleRotateSinX);

        //Wobble tower
        float newWobbleAmplitude = GetCurrentWobbleAmplitude(totalDeltaX);
        // The amplitude is in degrees. The negative z angle below turns a positive sine clockwise.
        float finalWobbleAmplitude = wobbleSinX * newWobbleAmplitude;
        tr.rotation = Quaternion.Euler(0, 0, -finalWobbleAmplitude);

        //Wobble cats
        float accumDeltaX = 0F;
        for(int index=0; index<catObjList.Count; index++) {
          GameObject catObject = catObjList[index];
          float deltaX = catFromPreviousCatDistanceList[index];
          accumDeltaX += Mathf.Abs(deltaX);
          float maxCatLocalRotation = 0F;
          // With no offsets recorded, every cat keeps a fixed 5 degree tilt that does not follow
          // the sine.
          if(totalAbsDeltaX == 0) {
            maxCatLocalRotation = 5;
          } else {
            // accumDeltaX/totalAbsDeltaX climbs from the bottom cat to 1 at the top cat, so cats
            // higher up lean further.
            maxCatLocalRotation = GetMaxCatLocalRotation(accumDeltaX/totalAbsDeltaX, wobbleSinX);
          }
          // This sets a world rotation, which replaces the tilt the cat would take from the
          // parent's rotation.
          catObject.transform.rotation = Quaternion.Euler(0, 0, -maxCatLocalRotation);
        }

        wobbleTimer += Time.deltaTime;
        if(CurrentStatus == Status.WillRewardCats && GameLogicManager.Instance.IsLastJumpFinished) {
          // Rewarding waits until the tower is near upright (|sin| ≤ 0.1) or has no sway at all.
          if(Mathf.Abs(wobbleSinX) <= 0.1f || GetCurrentWobbleAmplitude(totalDeltaX) <= 0.0F) {
            //can reward.
            ReadyForRewardingCats();
          }
        }
      }
    } else {
      //Not wobbling status
      if(CurrentStatus == Status.WillRewardCats && GameLogicManager.Instance.IsLastJumpFinished) {
        ReadyForRewardingCats();
      }
    }

    if(isShowingComboShine) {
      UpdateComboShineFactor();
    }
	}

  private void ShowComboShine() {
    if(!isShowingComboShine) {
      comboShineFactor = 0F;
      isShowingComboShine = true;
    }
  }

  private void UpdateComboShineFactor() {

    comboShineFactor += Time.deltaTime;
    if(comboShineFactor > comboShineDuration) {
      comboShineFactor = Time.deltaTime;
    }

    // With a duration of PI, the factor runs from 0 to PI, so sin's argument spans 0 to PI², about
    // three pulses per loop.
    float alpha = Mathf.Abs(Mathf.Sin(comboShineFactor*comboShineDuration));
    foreach(GameObject personalCatObject in catObjList) {
      personalCatObject.GetComponent<Cat>().ShowComboShine(alpha);
    }
    // The first landed cat is not in catObjList, so it is lit separately.
    GameLogicManager.Instance.FirstLandedCat.GetComponent<Cat>().ShowComboShine(alpha);
  }

  private void HideComboShine() {
    isShowingComboShine = false;
    foreach(GameObject personalCatObject in catObjList) {
      personalCatObject.GetComponent<Cat>().HideComboShine();
    }
    GameLogicManager.Instance.FirstLandedCat.GetComponent<Cat>().HideComboShine();
  }

  private void ReadyForRewardingCats() {
    CurrentStatus = Status.RewardingCats;

    NotificationCenter.DefaultCenter.PostNotification(this, "ReadyForRewardCatsNotificationhandler");
  }

  private float GetCurrentWobbleSpeed(float recentDeltaX) {
    // It is called with totalAbsDeltaX. For example, offsets of 0 and 5 cats give atan(1.2) ≈
    // 0.876, times 2/PI ≈ 0.558, times 2.18 ≈ 1.22 radians per second.
    return Mathf.Atan(Mathf.Abs(recentDeltaX) * sf1 + catsCount*sf2)*TWO_DIVIDE_BY_PI * maxTowerSpeed;
  }

  private float GetCurrentWobbleAmplitude(float deltaX) {
    // A large af1 makes the curve level off quickly. A net offset of 0.01 already gives atan(0.86)
    // × 2/PI ≈ 0.45 of the maximum. A net offset of exactly 0 gives 0.
    return Mathf.Atan(Mathf.Abs(deltaX) * af1) * TWO_DIVIDE_BY_PI * GetMaxTowerWobbleAmplitude();
  }

  private float GetMaxCatLocalRotation(float deltaXAdd, float rotateFactor) {
    // rotateFactor is the tower's sine, so each cat tilts in phase with the tower.
    return rotateFactor * Mathf.Atan(GameLogicManager.Instance.LandedCatCount*deltaXAdd*cf1)*TWO_DIVIDE_BY_PI*this.maxCatAmplitude;
  }

  private float GetMaxTowerWobbleAmplitude() {
    float rotationAmplitude = Mathf.Atan(latestFiveAbsDeltaX * af3) * TWO_DIVIDE_BY_PI * maxAmplitudeWidth;
    // 57.29578 converts radians to degrees. For example, latestFiveAbsDeltaX = 1 gives atan(1) ×
    // 2/PI × 6.63 ≈ 3.32. With a height of 0.7, that is 3.32/(2PI × 0.7) ≈ 0.75 radians, or about
    // 43 degrees, before the clamp.
    float offsetX = rotationAmplitude/(PI_X_2*GameLogicManager.Instance.GetLastJumpedCatHeight()) * 57.29578f;
    if(offsetX > maxWobbleAmplitude) {
      offsetX = maxWobbleAmplitude;
    }
    // A result at or below 0.1 degrees is raised to 0.3, so the tower still sways a little.
    if(offsetX <= 0.1) {
      offsetX = 0.3f;
    }
    return offsetX;
  }

  public override void SetEasyMode(bool isEasyMode) {
    if (isEasyMode) {
      // Easy mode uses a smaller width, which lowers the maximum tower sway.
      maxAmplitudeWidth = 5.63f;
    }
    else {
      maxAmplitudeWidth = 7.63f;
    }
  }

  public override void AttachCat(GameObject catObj) {

    if(tr == null) {
      tr = transform;
    }

    catsCount++;

    // The first cat is only counted. Later cats are listed and rotated with the tower.
    if(catsCount > 1) {
      if(catObjList == null) {
        catObjList = new List<GameObject>();
        catFromPreviousCatDistanceList = new List<float>();
      }

      catObjList.Add(catObj);

      GameObject previousCatObj = GameLogicManager.Instance.PreviousLandedCatObject;
      float deltaX = 0F;
      // The second cat is recorded with an offset of 0.
      if(catsCount > 2) {
        deltaX = catObj.transform.position.x - previousCatObj.transform.position.x;
      }
      catFromPreviousCatDistanceList.Add(deltaX);

      totalDeltaX += deltaX;
      totalAbsDeltaX += Mathf.Abs(deltaX);

      Debug.LogWarning("deltaX: " + deltaX);

      latestFiveAbsDeltaX = 0;
      for(int i=catFromPreviousCatDistanceList.Count - 1, j=0; i>=0 && j<5; i--, j++) {
        latestFiveAbsDeltaX += Mathf.Abs(catFromPreviousCatDistanceList[i]);
      }

      // Parenting makes the cat follow the tower's rotation and position.
      catObj.transform.parent = tr;

      //Abandon previous cat for performance
      if(catsCount > 11) {
        // The list holds catsCount - 1 entries, so this is the entry seven below the newest. At 12
        // cats, index 3 is hidden and index 10 is the top.
        GameObject invisibleCatObj = catObjList[catsCount-9];
        invisibleCatObj.SetActive(false);
      }

      if(!isWobbling) {

        //Can start wobbling
        if(catsCount == wobbleSinceNumberOfCat) {
          StartWobbling();
        }
      }

    }
  }

  public override void ShowCatCombo() {

    if(catFromPreviousCatDistanceList != null) {
      // Walks down from the top cat and stops at the first gap of 1 or more either way, so only the
      // unbroken run of close landings plays the combo animation.
      for(int i=catFromPreviousCatDistanceList.Count - 1; i>=0; i--) {
        float deltaX = catFromPreviousCatDistanceList[i];

        if(Mathf.Abs(deltaX) < 1) {
          // catObjList and the offset list are appended together, so index i refers to the same
          // cat in both.
          GameObject catObject = catObjList[i];
          catObject.GetComponent<Animator>().Play("CatCombo");
        } else {
          break;
        }
      }
    }
  }

  public override void HideCatComboEffect() {
    HideComboShine();
  }

  public override Vector3 GetNextRewardCatPosition () {
    if (catObjList != null && catObjList.Count > 0) {
      GameObject lastCatObject = catObjList [catObjList.Count - 1];
      Vector3 lastCatPosition = lastCatObject.transform.position;
      // The next reward cat goes one cat height above the top listed cat. With no listed cats,
      // this returns the origin.
      lastCatPosition.y += CAT_HEIGHT;
      return lastCatPosition;
    }
    return Vector3.zero;
  }

  public override Vector3 GetRewardCatPosition (int towerCatIndex, int rewardIndex) {
    if (catObjList != null && catObjList.Count > 0) {
      // towerCatIndex is 1-based into catObjList. Reward number rewardIndex is stacked that many
      // cat heights above it.
      GameObject lastCatObject = catObjList [towerCatIndex - 1];
      Vector3 lastCatPosition = lastCatObject.transform.position;
      lastCatPosition.y += CAT_HEIGHT*rewardIndex;
      return lastCatPosition;
    }
    return Vector3.zero;
  }

  private void StartWobbling() {
    isWobbling = true;
  }
}
