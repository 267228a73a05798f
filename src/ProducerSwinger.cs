/*
 * Swings this object about its z axis as a cosine of elapsed time with amplitude maxSwingAngle.
 * The angle is held while the game is paused, but elapsed time still advances. Once
 * SetShouldPauseForGuideWhenSwing has been called and the guide is not yet done, each pass through
 * the lowest point snaps the angle to 0 and shows the next guide tip, steps 1 to 3.
 */
using UnityEngine;

public class ProducerSwinger : MonoBehaviour {

    public float swingSpeed = 2.0f;
    public float maxSwingAngle = 30.0f;

    private Transform tr;

    private int currentChapterId = 0;

    private float timeSinceGameStart = 0;

    private bool isGuideShowed = false;

    int guideStep = 0;

    float useTimeSwingARound = 0;

    float previousShowGuideTime;

    float interval;

    bool shouldPauseOnLowestPositionWhenGuideing = false;

    public void SetShouldPauseForGuideWhenSwing() {
        shouldPauseOnLowestPositionWhenGuideing = true;
        guideStep = 1;
    }


    // Use this for initialization
    void Start() {
        tr = this.transform;
        timeSinceGameStart = 0;
        SetSwingAngle(0);
        isGuideShowed = GlobalGameManager.Instance.isGuide;

        // This is the time for a quarter cycle, from full swing down to the bottom. With speed 2
        // it is π/2 ÷ 2 ≈ 0.785 s, so the interval of ≈ 0.196 s stops one bottom crossing from
        // firing twice.
        useTimeSwingARound = (Mathf.PI / 2) / swingSpeed;

        interval = useTimeSwingARound / 4;
    }

    // Update is called once per frame
    void Update() {
        if (currentChapterId == 0 && !GlobalGameManager.Instance.IsEndlessMode) {
            currentChapterId = GameLogicManager.Instance.GetCurrentChapterInfo().Id;
        }

        float angle = 0;

        // Chapter 13 swings 1.5 times slower.
        if (currentChapterId == 13) {
            angle = Mathf.Cos(timeSinceGameStart * swingSpeed / 1.5f);
        }
        else {
            angle = Mathf.Cos(timeSinceGameStart * swingSpeed);
        }
        

        float sw = angle * maxSwingAngle;
        if (!GameLogicManager.Instance.IsGamePaused) {
            SetSwingAngle(sw);
        }

        timeSinceGameStart += Time.deltaTime;

        if (!isGuideShowed && shouldPauseOnLowestPositionWhenGuideing && Mathf.Abs(sw) < 1 && (timeSinceGameStart - previousShowGuideTime > interval)) {
            SetSwingAngle(0);

            GameLogicManager.Instance.ShowGuideTip(guideStep);
            previousShowGuideTime = timeSinceGameStart;
            guideStep++;

            if (guideStep >= 4) {
                isGuideShowed = true;
            }
        }
    }

    void Reset() {
        transform.rotation = Quaternion.identity;
    }

    void SetSwingAngle(float angle) {
        tr.rotation = Quaternion.Euler(0, 0, angle);
    }
}
