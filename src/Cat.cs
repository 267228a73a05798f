/*
 * Drives one stacked animal through its life. It climbs or jumps into place, waits in a ready pose
 * blowing kisses, jumps under physics when asked, and is then judged against the cat that landed
 * before it. Readiness comes from an animation event, after which Jump turns on physics and the
 * LandPoseAdjust component. OnCollisionEnter2D decides the landing through LandAndGetScore, unless
 * Update first sees the body drop below the building top and attaches a fall-down controller
 * instead. The hasJudgedLanding flag keeps these outcomes from both applying. LandSuccess and
 * LandFail each post CatLandFinishNotificationHandler with a Hashtable payload.
 */
using UnityEngine;
using System.Collections;

public class Cat : MonoBehaviour
{
    public enum CatType
    {
        Cat,
        Rabbit,
        Chicken,
        Goat

    }

    public SpriteRenderer shineRenderer;
    public GameObject angelPrefab;
    /// <summary>
    /// Only AnimationEvent_ReadyToJumpCallback sets this flag. Jump refuses to run while it is
    /// false, and Update uses it to pace the blow-kiss loop.
    /// </summary>
    private bool isReadyToJump = false;
    private float lastBlowKissTime;

    public int catIndex;
    /// <summary>
    /// Once this is true, Update only watches for an early drop below the building top and skips
    /// the blow-kiss loop.
    /// </summary>
    private bool jumpStarted = false;

    private bool hasLandSuccess = false;
    public CatType type = CatType.Cat;

    private bool hasInit = false;
    private bool hasJudgedLanding;

    private LandPoseAdjust landPoseAdjuster;

    // 正常情况下, 跳跃到该位置
    private float jumpInTime = 0.0f;
    /// <summary>
    /// This stays true while JumpInMove runs, and OnCollisionEnter2D ignores all contacts during
    /// that time.
    /// </summary>
    private bool isJumpingInto = false;

    private float _climbedTime = 0.0f;

    private Animator catAnimator;
    private Rigidbody2D catRigidbody;

    private Collider2D catCollider;

    private Transform tr;

    /// <summary>
    /// This value is used as both the horizontal and the vertical component of the push applied
    /// when a cat tips off the previous one.
    /// </summary>
    public float forceWhenLandFail = 300f;

    void Start()
    {

        InitializeIfNeeds();

    }

    /// <summary>
    /// Caches the components once. JumpToPosition also calls this method, so the cached references
    /// exist even if Start has not run yet.
    /// </summary>
    void InitializeIfNeeds()
    {
        if (hasInit)
        {
            return;
        }

        if (catAnimator == null)
        {
            catAnimator = GetComponent<Animator>();
        }

        landPoseAdjuster = GetComponent<LandPoseAdjust>();

        catRigidbody = GetComponent<Rigidbody2D>();

        // Keeping the body kinematic means gravity has no effect until AdjustLandPostAndJump or
        // the will-fall-down animation event turns physics on.
        catRigidbody.isKinematic = true;

        catCollider = GetComponent<Collider2D>();

        tr = transform;

        hasInit = true;
    }

    void Update()
    {
        if (jumpStarted)
        {
            // Only one landing outcome may be attached, so this check stops after the fall-down
            // controller is added.
            if (!hasJudgedLanding)
            {
                bool isWillBeLowBuilding = false;

                // When exactly one cat has landed, dropping below the building top plus 2 counts
                // as a miss only if the offset from that cat is also outside the ±0.6 window. For
                // example, a cat at an offset of 0.3 keeps falling and is left for the collision
                // judgement.
                if (GameLogicManager.Instance.LandedCatCount == 1)
                {
                    isWillBeLowBuilding = (tr.position.y < GameLogicManager.Instance.GetBuildingTopY() + 2.0f);
                    // 偏移太御, 直接落下
                    // 建筑顶上只有2个Size
                    float previousCatX = GameLogicManager.Instance.PreviousLandedCatObject.transform.position.x;
                    float WillbeCatX = tr.position.x;

                    float deltaHorizon = WillbeCatX - previousCatX;
                    bool isLandSuccessInXAxis = ((deltaHorizon < landSuccJuadgeLeft) && (deltaHorizon > -landSuccJuadgeRight));

                    // 只要没有落下建筑物, 并且水平轴超出判断范围, 就会直接掉落
                    isWillBeLowBuilding &= !isLandSuccessInXAxis;
                }
                else
                {
                    // In every other case the plain building top is the threshold, and no
                    // horizontal check is made.
                    isWillBeLowBuilding = (tr.position.y < GameLogicManager.Instance.GetBuildingTopY());
                }

                if (isWillBeLowBuilding)
                {
                    hasJudgedLanding = true;

                    Debug.Log("Will Attach CatDirectlyFallDownController");
                    // The attached controller takes over the fall, and hasJudgedLanding keeps
                    // OnCollisionEnter2D from also scoring this cat.
                    gameObject.AddComponent<CatDirectlyFallDownController>();
                }
            }
            return;
        }


        // While the cat waits for the tap, the blow-kiss animation replays whenever more than 2
        // seconds have passed since the previous one or since readiness began.
        if (isReadyToJump)
        {
            float deltaTime = Time.time - lastBlowKissTime;
            if (deltaTime > 2.0f)
            {
                lastBlowKissTime = Time.time;
                BlowKiss();
            }
        }
    }

    #region Blow Kiss
    public void BlowKiss()
    {
        catAnimator.Play("CatBlowKiss");
    }
    #endregion 


    #region Shine 
    public SpriteRenderer GetShineSpriteRenderer()
    {
        return shineRenderer;
    }
    #endregion

    #region JumpInAnimation
    public enum JumpInFrom
    {
        FromLeft,
        FromRight,
        FromFront,
        FromBack
    }

    /// <summary>
    /// Moves the cat to pos over duration seconds while playing the animation for the chosen
    /// direction. The collider is off during the move, and callback receives this cat after the
    /// final position is set.
    /// </summary>
    public void JumpToPosition(Vector3 pos, JumpInFrom jumpInFrom, System.Action<Cat> callback,
        bool enableColliderFinally = true, float duration = 0.32f)
    {

        InitializeIfNeeds();

        catCollider.enabled = false;

        isJumpingInto = true;

        // JumpInMove reads this field, so it must be zeroed before the coroutine starts.
        jumpInTime = 0.0f;


        if (jumpInFrom == JumpInFrom.FromLeft)
        {
            catAnimator.Play("CatJumpInLeft");

        }
        else if (jumpInFrom == JumpInFrom.FromRight)
        {
            catAnimator.Play("CatJumpInRight");

        }
        else if (jumpInFrom == JumpInFrom.FromFront)
        {
            catAnimator.Play("CatJumpInFront");
        }
        else if (jumpInFrom == JumpInFrom.FromBack)
        {
            catAnimator.Play("CatJumpInBack");
        }

        StartCoroutine(JumpInMove(tr.position, pos, duration, callback, enableColliderFinally));


    }

    /// <summary>
    /// Interpolates linearly by elapsed time over duration. For example, with a duration of 0.32
    /// and 0.08 seconds elapsed, the cat is a quarter of the way there. The position is then
    /// snapped to toPos, because the last loop step stops short of 1.
    /// </summary>
    public IEnumerator JumpInMove(Vector3 fromPos, Vector3 toPos,
        float duration, System.Action<Cat> finish, bool enableColliderFinally)
    {
        NGUITools.PlaySound(jumpRewardAudioClip);
        while (jumpInTime < duration)
        {

            float per = jumpInTime / duration;
            tr.position = Vector3.Lerp(fromPos, toPos, per);
            jumpInTime += Time.deltaTime;

            yield return new WaitForEndOfFrame();
        }

        tr.position = toPos;

        if (enableColliderFinally)
        {

            catCollider.enabled = true;
        }

        isJumpingInto = false;

        if (finish != null)
        {
            finish.Invoke(this);
        }
    }
    #endregion

    #region Angel

    /// <summary>
    /// Spawns the angel prefab at the cat's position and parents it under the manager's
    /// dynamicObjectTransform.
    /// </summary>
    public void ShowAngel()
    {
        GameObject obj = Instantiate(angelPrefab, tr.position, Quaternion.identity) as GameObject;

        if (obj == null) 
        {
            Debug.LogError("angel is null");
        }
        obj.transform.parent = GameLogicManager.Instance.dynamicObjectTransform;
    }
    #endregion

    #region Prepare Before Jumping

    /// <summary>
    /// Starts the climb from fromLocalPosition to targetLocalPosition and hands RequestReadyToJump
    /// to TaskUtil together with prepareDuration.
    /// </summary>
    public void PrepareAndDance(Vector3 fromLocalPosition, Vector3 targetLocalPosition, float prepareDuration)
    {
        StartCoroutine(ClimbDown(fromLocalPosition, targetLocalPosition, prepareDuration));

        TaskUtil.Instance.Execute(() =>
        {
            RequestReadyToJump();
        }, prepareDuration, false);
    }

    private IEnumerator ClimbDown(Vector3 fromLocalPosition, Vector3 targetLocalPosition, float prepareDuration)
    {

        // The comparison uses <= so the loop can run at exactly prepareDuration. The assignment
        // after the loop places the cat on the target in either case.
        while (_climbedTime <= prepareDuration)
        {
        // 读秒, 往下移动, animation
            Vector3 localPos = Vector3.Lerp
                (fromLocalPosition, targetLocalPosition, _climbedTime / prepareDuration);

            transform.localPosition = localPos;

            _climbedTime += Time.deltaTime;

            yield return new WaitForEndOfFrame();
        }

        transform.localPosition = targetLocalPosition;
    }

    /// <summary>
    /// This method fetches the Animator itself when it is missing, so it does not depend on
    /// InitializeIfNeeds having run.
    /// </summary>
    public void SetReadyToJump()
    {
        Debug.Log("set ready jump");
        if (catAnimator == null)
        {
            catAnimator = GetComponent<Animator>();
        }

        // This method does not set isReadyToJump; only the animation event callback sets it.
        catAnimator.SetBool("IsReadyJump", true);
    }

    private void RequestReadyToJump()
    {


        catAnimator.SetBool("IsReadyJump", true);
    }
    #endregion


    #region LandSuccess
    /// <summary>
    /// Returns without effect when the cat is not ready. Otherwise it marks the jump as started,
    /// switches the animation, and hands the body to physics.
    /// </summary>
    public void Jump()
    {
        if (isReadyToJump == false)
        {
            Debug.LogError("not ready to jump");
            return;
        }

        jumpStarted = true;

        catAnimator.SetBool("IsJumping", true);


        AdjustLandPostAndJump();

    }

    /// <summary>
    /// Turning off isKinematic lets gravity and collisions act on the body, which is what leads to
    /// OnCollisionEnter2D.
    /// </summary>
    public void AdjustLandPostAndJump()
    {
        landPoseAdjuster.enabled = true;

        catRigidbody.isKinematic = false;

        NGUITools.PlaySound(jumpAudioClip);
    }

    public bool IsReadyToJump()
    {
        return isReadyToJump;
    }

    /// <summary>
    /// Only the alpha channel is replaced, so the shine keeps its color.
    /// </summary>
    public void ShowComboShine(float alpha)
    {
        shineRenderer.enabled = true;

        Color color = shineRenderer.color;

        color.a = alpha;
        shineRenderer.color = color;
    }

    public void HideComboShine()
    {
        shineRenderer.enabled = false;
    }

    /// <summary>
    /// Freezes the body and records this cat with the manager. It then disables the collider of
    /// whatever the manager reports as PreviousLandedCatObject at that point and broadcasts the
    /// result. Finally it straightens the rotation and removes the Rigidbody2D so the cat stays
    /// fixed.
    /// </summary>
    public void LandSuccess(float score, bool isCombo)
    {
        catRigidbody.isKinematic = true;

        // 站住金丝npc
        catAnimator.SetBool("IsLandSuccess", true);


        // 保存buildinglist

        GameLogicManager.Instance.AttachLandedCat(gameObject);

        // 发送广播通知
        Hashtable data = new Hashtable();
        // Listeners of CatLandFinishNotificationHandler read these keys. The failure path sends
        // only land_succ and cat_type.
        data["height"] = tr.position.y;
        data["land_succ"] = true;
        data["score"] = score;
        data["cat"] = gameObject;
        data["isCombo"] = isCombo;
        data["cat_type"] = type;
		
        GameObject previousObj = GameLogicManager.Instance.PreviousLandedCatObject;
        if (previousObj != null)
        {
            previousObj.GetComponent<Collider2D>().enabled = false;
        }



        NotificationCenter.DefaultCenter.PostNotification(this, "CatLandFinishNotificationHandler", data);

        StartCoroutine(AdjustBodyRotationToIdentity(0.25f));

        if (catRigidbody != null)
        {
            Destroy(catRigidbody);
            // The field is cleared after Destroy so it no longer refers to the removed component.
            catRigidbody = null;
        }
    }

    private float adjustBodyRotationTime = 0.0f;
    private IEnumerator AdjustBodyRotationToIdentity(float duration)
    {

        while (adjustBodyRotationTime < duration)
        {
            adjustBodyRotationTime += Time.deltaTime;

            // Quaternion.Lerp clamps t to 1, so the frame on which elapsed time passes duration
            // sets the identity rotation exactly.
            Quaternion lerpRotation = Quaternion.Lerp(tr.localRotation, Quaternion.identity,
                adjustBodyRotationTime / duration);

            tr.rotation = lerpRotation;

            yield return new WaitForEndOfFrame();
        }
    }


    #endregion


    #region LandFail
    public enum LandFailType
    {
        FailInLowLeft,
        FailInLowRight,
        FailInHighLeft,
        FailInHighRight

    }

    /// <summary>
    /// Broadcasts a failed landing and destroys the cat. The failType value does not change what is
    /// sent.
    /// </summary>
    public void LandFail(LandFailType failType)
    {
        Hashtable data = new Hashtable(); 
        data["land_succ"] = false;
        data["cat_type"] = type;

        NotificationCenter.DefaultCenter.PostNotification(this, "CatLandFinishNotificationHandler", data);

        Destroy(gameObject);

    }
    #endregion

    /// <summary>
    /// The guard keeps the first readiness time when the event repeats, and that time starts the
    /// 2-second blow-kiss timer.
    /// </summary>
    private void AnimationEvent_ReadyToJumpCallback()
    {
        if (isReadyToJump == false)
        {
            isReadyToJump = true;
            lastBlowKissTime = Time.time;
        }
    }


    private void AnimationEvent_FaltDownAnimationFinish()
    {
        LandFail(LandFailType.FailInLowRight);
    }

    /// <summary>
    /// Turns physics back on and pushes the cat up and away from the previous cat. A cat on the
    /// left gets (-force, force), and any other cat gets (force, force), which with the default is
    /// (±300, 300).
    /// </summary>
    private void AnimationEvent_WillFallDownAnimationFinish()
    {
        catRigidbody.isKinematic = false;

        bool isLandInLeft = (tr.position.x - GameLogicManager.Instance.PreviousLandedCatObject.transform.position.x < 0);

        if (isLandInLeft)
        {
            catRigidbody.AddForce(new Vector2(-forceWhenLandFail, forceWhenLandFail));
        }
        else
        {
            catRigidbody.AddForce(new Vector2(forceWhenLandFail, forceWhenLandFail));
        }

        landPoseAdjuster.enabled = true;


    }


    #region ReadyToLand
    // 不管是不是点击了, 都不会落地, 非点击情况下, 要检测是否有落下的可能
    // 不点击的情况如何保证不会无限落下去
    // 首先, isReadyToJump只有点击才会是true
    // 这里进来的都isReadyToJump = false

    /*
     *  hasJudgedLanding作用
     *      在gameobject添加除了CatController的其它controller
     *      如果没有判断done, 会导致sucsess和fail同时作用给角色
     * 
     */

    void OnCollisionEnter2D(Collision2D other)
    {
        // Contacts during a scripted jump-in are ignored, so the move is never judged as a
        // landing.
        if (isJumpingInto)
        {
            return;
        }

        if (!hasJudgedLanding && !hasLandSuccess)
        {

            // Once cats have landed, only contact with the most recently landed cat, tagged Cat,
            // counts. With no landed cats, only the Floor counts, and it gives a fixed score of 1
            // without a combo.
            if (GameLogicManager.Instance.LandedCatCount > 0)
            {
				
                if (other.gameObject.CompareTag("Cat") &&
                    other.gameObject == GameLogicManager.Instance.PreviousLandedCatObject)
                {

                    // 先判断是否落地
                    LandResult result = LandAndGetScore();
                    float score = result.score;


                    // The flag is set before acting so that neither a later collision nor the
                    // check in Update can attach a second outcome.
                    hasJudgedLanding = true;

                    // A score of 0 or less is a miss. The body is then frozen, and a pity
                    // fall-down controller plays out the fall.
                    if (score > 0)
                    {
                        hasLandSuccess = true;
                        LandSuccess(score, result.isCombo);
                    }
                    else
                    {
                        Debug.Log("Land Pity Failed");
                        catRigidbody.isKinematic = true;
                        gameObject.AddComponent<CatPittyllyFallDownController>();
                        NGUITools.PlaySound(badLandAudioClip);
                    }

                }
            }
            else 
            {
                // player 第一次落到底下的floor上
                if (other.gameObject.CompareTag("Floor")) 
                {
                        hasJudgedLanding = true;
                        hasLandSuccess = true;
                        LandSuccess(1, false);

                }
            }	
        }
    }
     
    /// <summary>
    /// The score field is 0 or less on a miss, side records which side of the previous cat the
    /// landing fell on, and isCombo marks scores above 0.7.
    /// </summary>
    struct LandResult
    {
        public float score;
        public LandSide side;
        public bool isCombo;
    }

    enum LandSide
    {
        Left,
        Right,
        NotCare

    }

    public float bestJudgeDistance = 0.74f;
    public float landSuccessJudgeDistance = 0.8f;

    public AudioClip badLandAudioClip;
    public AudioClip jumpAudioClip;
    public AudioClip falldownAudioClip;
    public AudioClip jumpRewardAudioClip;
    public AudioClip tiredAudioClip;

    /// <summary>
    /// A landing succeeds only when its horizontal offset from the previous cat is strictly between
    /// -landSuccJuadgeRight and landSuccJuadgeLeft.
    /// </summary>
    private float landSuccJuadgeLeft = 0.6f;
    private float landSuccJuadgeRight = 0.6f;

	
	
    /// <summary>
    /// Scores a landing against the previous cat. With no previous cat the score is 0.5, and below
    /// the building top it is -1. Otherwise it is 1 - |offset|/0.6 inside the window and -1 outside
    /// it.
    /// </summary>
    LandResult LandAndGetScore()
    {
        GameLogicManager gameModel = GameLogicManager.Instance;

        LandResult result = new LandResult();
        result.isCombo = false;

        // 以上一个npc中心为判断基准
        GameObject previousObject = gameModel.PreviousLandedCatObject;

        if (previousObject == null)
        {
            result.score = 0.5f;
            result.side = LandSide.NotCare;
            return result;
        }

        float deltaX = tr.position.x - previousObject.transform.position.x;

        bool isLandInLeft = deltaX < 0;

        // 如果球龄比上一个还低, 直接失败
        if (tr.position.y < gameModel.GetBuildingTopY())
        {
            Debug.Log("Fail Because of BUILDING TOP");
            result.score = -1;
            result.side = isLandInLeft ? LandSide.Left : LandSide.Right;

            return result;
        }


        // 两种判断方式, 
        // 第一种, 落地时Y大于建筑物的高度, 按照原始方式, 如果X坐标超过范围则失败
        // 第二种, 自由落体, 靠RealDistance判断失败
        if (GameLogicManager.Instance.LandedCatCount == 1)
        {
            bool isLandSuccess = (deltaX < landSuccJuadgeLeft) && (deltaX > -landSuccJuadgeRight);

            if (isLandSuccess)
            {
                if (isLandInLeft)
                {
                    result.score = 1 - (deltaX / -landSuccJuadgeRight);
                }
                else
                {
                    result.score = 1 - (deltaX / landSuccJuadgeLeft);
                }

                // A score above 0.7 means an offset under 0.18. For example, an offset of 0.15
                // scores 0.75 and is a combo, while an offset of -0.3 scores 0.5.
                if (result.score > 0.7f)
                {
                    result.isCombo = true;
                }
            }
            else
            { 
                result.score = -1;
            }
			
            result.side = isLandInLeft ? LandSide.Left : LandSide.Right;
            return result;			
        }
		
		// 否则使用新的平面距离方式

        Vector3 selfPos = tr.position;
        Vector3 lastLandPos = previousObject.transform.position;


        // Only the log uses realDistance; the decision is based on deltaHorizon.
        float realDistance =  Vector3.Distance(selfPos, lastLandPos);
	    float deltaHorizon = selfPos.x -  lastLandPos.x;

        Debug.Log("deltaHorizon" + ":"
            + deltaHorizon + ", distance" + ":" 
            + realDistance);
		
        bool isLandSuccessHorizon = ((deltaHorizon < landSuccJuadgeLeft) 
            && (deltaHorizon > -landSuccJuadgeRight));
		
		
        if (isLandSuccessHorizon)
        {
            if (isLandInLeft)
            {
                result.score = 1 - (deltaHorizon / -landSuccJuadgeRight);
            }
            else
            {
                result.score = 1 - (deltaHorizon / landSuccJuadgeLeft);
            }

            if (result.score > 0.7f)
            {
                result.isCombo = true;
            }
        }
        else
        { 
            result.score = -1;
        }

        result.side = isLandInLeft ? LandSide.Left : LandSide.Right;
        return result;
    }
    #endregion

    /// <summary>
    /// Sets the tired flag, plays the tired state at once, and plays its sound.
    /// </summary>
    public void ShowTired()
    {
        catAnimator.SetBool("IsTired", true);
        catAnimator.Play("CatTired");
        NGUITools.PlaySound(tiredAudioClip);

    }
}
