/*
 * Runs one play session of a cat-stacking game. Awake publishes the scene's instance. Start builds
 * the achievement tip panel, sets the lives, readies the first cat and calls StartGame, and Update
 * scrolls the camera upward and launches a cat when input and state allow. Landing results arrive
 * as NotificationCenter messages, and CatLandFinishNotificationHandler turns each one into score,
 * height, combo and achievement updates, or into a lost life with up to three reborn offers.
 * Reaching the stage height leads to ShowGameSuccessed, running out of lives leads to
 * ShowGameOver, and bonus rounds pass through StartBonus and the reward notifications. The flags
 * isGameFinished, isGameOver, IsGamePaused and IsLastJumpFinished gate Update and StartBonus.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DORVARA;
using UniExtensions;

/*
 * This is a singliton class, which control the logic of game logic
 */
public class GameLogicManager : MonoBehaviour {
	
	#region fields	
	/// <summary>
	/// Upward camera speed in world units per second while the room above the tower is short; at 60
	/// frames per second the default 3 moves about 0.05 per frame.
	/// </summary>
	[HideInInspector]
	public float cameraFollowSpeed = 3.0f;

	/// <summary>
	/// Used instead of cameraFollowSpeed while catRewarder is rewarding cats, so the camera climbs
	/// three times faster by default.
	/// </summary>
	[HideInInspector]
	public float cameraFollowSpeedWhenCombo = 9.0f;
	
	/// <summary>
	/// Minimum vertical room between the screen top and buildTopY; Update raises the camera while
	/// the room is smaller, and GetCameraTargetY adds it to the tower top.
	/// </summary>
	[HideInInspector]
	public float minCatJumpDistance = 8.0f;

	/// <summary>
	/// Seconds that must pass after lastJumpTime before Update accepts another tap.
	/// </summary>
	[HideInInspector]
	public float minJumpInterval = 1.0f;

    public NewGuidePanelController newGuidePanelController;

	public AlertPanelController alertPanelController;

	public RebornPanelController rebornPanelController;

	public GameFinishPanelController gameFinishPanelController;

	public ComboPowerBarController comboPowerBarController;

    public GuidePanelController guidePanelController;

    public GuideBonusController guideBonusController;

    public GuideFirstComboController guideFirstComboController;

	public StartClickTipController startClickTipController;

	public EndlessEndPanelController endlessEndPanelController;

    public CatRewardTipController catRewardTipController;

    public NewBonusPanelController bonusPanelController;

    public CatComboPanelController comboPanelController;

    public CatRewarder catRewarder;

	/// <summary>
	/// Start sets its total, and its IsGameOver decides when a fall leads to the reborn or game
	/// over path.
	/// </summary>
	public LifeManager lifeManager;

	public Transform cameraTransform;

	public CatProducer catProducer;

	public CameraShake cameraShaker;

	public Transform floor;

	/// <summary>
	/// Parent for the spawned combo kiss effects, see ShowCatKiss.
	/// </summary>
	public Transform dynamicObjectTransform;
	
	/// <summary>
	/// Time.time of the most recent jump, stamped in JumpACatAndPrepareNext.
	/// </summary>
	private float lastJumpTime = 0.0f;

	/// <summary>
	/// World Y of the tower top. Start replaces this initial value with the floor height, and each
	/// successful landing sets it to the landed height plus 0.4.
	/// </summary>
	private float buildTopY = 0.2f;

	/// <summary>
	/// Counts reborn offers shown; once it reaches 3, the next game over goes straight to
	/// ShowGameOver.
	/// </summary>
	private int rebornCount = 0;

	public FailPanelController failPanelController;

	public ShowSuccessPanelController successPanelController;

	public BackgroundManagerController backgroundController;

	public ScoreController scoreController;

	/// <summary>
	/// Loaded only in chapter mode by StartGame; endless mode leaves it null.
	/// </summary>
	private ChapterInfo currentChapterInfo;

	private ScoreCounter scoreCounter;

	/// <summary>
	/// Set in Awake, so the Instance getter returns null before that.
	/// </summary>
	private static GameLogicManager instance;

    public GameObject catComboKissPrefab;

    /// <summary>
    /// Picked by combo count minus one, with the last clip reused for longer combos.
    /// </summary>
    public AudioClip[] comboAudioClip;

    public AudioClip normalLandAudioClip;

    public AudioClip gameFinishAudioClip;

	/// <summary>
	/// Raised for half a second after a reborn and read by CanProduceNewCat.
	/// </summary>
	private bool isBusyForAnimation = false;

	/// <summary>
	/// Set when the final cat lands; it stops Update's camera scroll and input and makes StartBonus
	/// return early.
	/// </summary>
	private bool isGameFinished = false;

	/// <summary>
	/// Set by ShowGameOver; makes StartBonus return early.
	/// </summary>
	private bool isGameOver = false;

	public BackgroundMusicManager backgroundMusicManager;
	
	public TipPanelController tipPanelController;

    public GameObject pauseButton;

	public PausePanelController pausePanelController;

	/// <summary>
	/// Created in SetupAchievementDetector; gathers per-landing data that is passed to the
	/// detector.
	/// </summary>
	private AchievementParams achievementParams;

	private GameAchievementDetector achievementDetector;

	private GameObject AchievementTipPanelObject;
	#endregion

	#region properties
	public static GameLogicManager Instance {
		get {
			return instance;
		}
	}

	/// <summary>
	/// Set by PauseGame and cleared by ResumeGame; while true, Update does nothing.
	/// </summary>
	public bool IsGamePaused;

	/// <summary>
	/// False from a jump until CatLandFinishNotificationHandler runs, so Update launches no other
	/// cat until that landing is reported.
	/// </summary>
	public bool IsLastJumpFinished {
		get;
		private set;
	}

	/// <summary>
	/// The newest cat that landed on the tower, replaced on each successful landing.
	/// </summary>
	public GameObject PreviousLandedCatObject {
		get;
		set;
	}

    /// <summary>
    /// Null until the first cat is attached; CanProduceNewCat and GetCatTowerRotation treat null as
    /// an empty tower.
    /// </summary>
    private CatsWobbleController landedCatsWobbleController;

	/// <summary>
	/// Incremented only on successful landings; LetCatJump checks it for zero.
	/// </summary>
	public int LandedCatCount {
		get;
		set;
	}

    public float GetFloorHeight() {
        return floor.position.y;
    }

	public void ShowAlert(string msg, AlertPanelController.ButtonType btnType, System.Action<bool> cb)
	{
		alertPanelController.ShowAlert (msg, btnType, cb);
	}

	/// <summary>
	/// Identity while no tower exists yet.
	/// </summary>
	public Quaternion GetCatTowerRotation() {
        if (landedCatsWobbleController == null) {
            return Quaternion.identity;
        }
        return landedCatsWobbleController.gameObject.transform.rotation;

	}

    /// <summary>
    /// The first attached cat creates the wobble container at its own position, with easy mode
    /// taken from the range item purchase, and hands it to catRewarder; later cats join the same
    /// container.
    /// </summary>
    public void AttachLandedCat(GameObject catObj) {
        if (landedCatsWobbleController == null) {
            GameObject rotationContainer = new GameObject("CatsWobbleContainer");
            rotationContainer.transform.position = catObj.transform.position;
            landedCatsWobbleController = rotationContainer.AddComponent<SimpleCatsWobbleController>();

			bool isExtendEasyMode = ItemStatusMannager.Instance.IsBuyRangeMinish;
			landedCatsWobbleController.SetEasyMode(isExtendEasyMode);

            catRewarder.CurrentCatsWobbleController = landedCatsWobbleController;
        }

        landedCatsWobbleController.AttachCat(catObj);

	}

	public void ShakeCamera() {
        StartCoroutine(cameraShaker.Shake(0.2f));
	}

	/// <summary>
	/// Height of the newest landed cat above the floor, e.g. a cat at y 7.5 with the floor at -1.5
	/// gives 9; 0 before any landing.
	/// </summary>
	public float GetLastJumpedCatHeight()
	{
		if (PreviousLandedCatObject != null) {
			return PreviousLandedCatObject.transform.position.y - floor.position.y;
		} else {
			return 0f;
		}
	}

	/// <summary>
	/// Restores normal time first, because a paused or finished game leaves timeScale at 0, then
	/// loads the menu scene in endless mode or the chapter scene otherwise.
	/// </summary>
	public void GoBack()
	{
		Time.timeScale = 1.0f;

		backgroundMusicManager.PlayMenuBackgroundAudio ();
        
		if (GlobalGameManager.Instance.IsEndlessMode) {
			Application.LoadLevel("Menu");
		} else {
			Application.LoadLevel("ChapterScene");
		}

	}

	/// <summary>
	/// A temporary power hold taken before the first landing is turned into a real deduction here;
	/// if no power remains, the tip panel is shown and the scene is not reloaded.
	/// </summary>
	public void ReTry()
	{
		if (PowerManager.Instance.IsTemPower) {
			PowerManager.Instance.TempPowerClear();
			PowerManager.Instance.PowerDeduct();
		}


		if (!PowerManager.Instance.IsHavePower) 
		{
			Debug.Log(" User Power is < 0, Cannot start the game ");

			tipPanelController.SHowTipPanel();

			return;
		}


		Application.LoadLevel(Application.loadedLevel);
	}

	public void IncreaseScore(int score) {
		scoreController.IncreaseScore(score);
	}

    public void ShowGuideTip(int guideIndex) {
        StartCoroutine(_ShowGuideTip(guideIndex));
    }

    /// <summary>
    /// Waits for the frame end so the tower wobble can update, then pauses and shows the guide
    /// page, resuming when the page closes.
    /// </summary>
    private IEnumerator _ShowGuideTip(int guideIndex) {
        // wait for comboTower wobble action. 
        yield return new WaitForEndOfFrame();
        PauseGame();
        newGuidePanelController.ShowGuide(guideIndex, () => {
            ResumeGame();
        });
    }

    public void RewardACat() {

        // Cat rewarding task.
        catRewarder.RewardACat();
    }

	/// <summary>
	/// Returns true once the accumulated height meets the stage target, which marks the landing cat
	/// as the final one.
	/// </summary>
	private bool IncreaseHeight(float height) {
		scoreController.IncreaseHeight(height);
		return scoreController.isHeightCompleted();
	}

	/// <summary>
	/// Tower top plus minCatJumpDistance minus the camera's orthographic half height, clamped at 0;
	/// e.g. top 10, distance 8 and size 6 give 12, while top 0.2 with size 10 gives -1.8 and so 0.
	/// </summary>
	private float GetCameraTargetY() {
		float targetY = buildTopY + minCatJumpDistance - Camera.main.orthographicSize;
		if (targetY < 0f) {
			targetY = 0f;
		}
		return targetY;
	}

    #endregion

    /// <summary>
    /// Set to the first cat that lands successfully.
    /// </summary>
    private GameObject firstLandedCat;

    public GameObject FirstLandedCat
    {
        get
        {
            return firstLandedCat;
        }
        set
        {
            firstLandedCat = value;
        }
    }

	#region mono functions
	private void Awake()
	{
		// Other scripts reach this object through Instance, so this must run before they use it.
		instance = this;
	}

	private void Start()
	{
		// Loads the achievement tip panel from Resources and adds it under UI Root; the
		// achievement handlers below depend on this object.
		GameObject g = Resources.Load<GameObject> ("Backgrounds/AchievementTipsPanel");
		this.AchievementTipPanelObject = NGUITools.AddChild (GameObject.Find ("UI Root"), g);
		this.AchievementTipPanelObject.GetComponent<AchievementTIpsPanelController> ().SetPanelDepth ();

		GameAdsManager.CloseBannerAds ();

		// Allows the first tap.
		this.IsLastJumpFinished = true;
		

		Cat cat = catProducer.GetCurrentCat();  
		cat.SetReadyToJump();
		// The tower starts at floor level.
		this.buildTopY = floor.position.y;
		
		RegisterNotifications();
		// Must run before the maxLife assignment and StartGame, which use the achievementParams
		// and achievementDetector created here.
		SetupAchievementDetector();
		
		scoreCounter = new ScoreCounter();


		bool isBuyAddTwoLife = ItemStatusMannager.Instance.IsBuyAddTwoLife;

		// Three lives, or five when the extra-life item was bought; the total is also stored as
		// maxLife for achievements and the lives-lost report.
		int lifeCount = 3;


		if (isBuyAddTwoLife) {

			lifeCount = 3+2;

		}

		this.lifeManager.SetTotalLives (lifeCount);
		this.achievementParams.maxLife = lifeCount;

		this.backgroundMusicManager.MuteMenuBackgroundAudio ();

		StartGame();

		MtaUtilExt.MtaStageTimesEventReport ("StageTimes", GlobalGameManager.Instance.CurrentChapterId);
		
	}
	
	#endregion
	#region achievement logic


	private void SetupAchievementDetector() {
		achievementParams = new AchievementParams ();
		
		
		achievementDetector = new GameAchievementDetector ();
		achievementDetector.OnAchievementOccurHandler += this.OnAchievementOccurEventHandler;
	}

	/// <summary>
	/// Shows one tip per achievement and checks each for a pill reward, then resets the tip panel's
	/// count; a null list does nothing.
	/// </summary>
	private void OnAchievementOccurEventHandler(List<AchieveSuccessMessageInfo> list) {
		if (list != null) {
			foreach (AchieveSuccessMessageInfo info in list) {
				LoadAchievementTip(info.message);
				ShowPillFeedBack(info.achieveId);
				Debug.LogWarning("info:" + info.message);
			}
			AchievementTipPanelObject.GetComponent<AchievementTIpsPanelController>().CleanTipCount();
		}
	}

	private void LoadAchievementTip(string msg) {
		AchievementTipPanelObject.GetComponent<AchievementTIpsPanelController>().ShowTips(msg);
	}

	private void ShowPillFeedBack(int achieveId) {
		GlobalGameManager ggm = GlobalGameManager.Instance;
		// Only for chapter 3 and achievement 4, and only while that chapter still allows the
		// three-star-and-all-achievements reward, the reward is marked received and one pill is
		// added a second later.
		if (ggm.CurrentChapterId == 3 && achieveId == 4 && ggm.CheckThreeStarAndAllAchievementCanReceive(ggm.CurrentChapterId)) {
			ggm.SetThreeStarAndAllAchievementReceiveWithStageId(ggm.CurrentChapterId);
			TaskUtil.Instance.Execute(delegate {
				ggm.AddOnePillFeedBack();
			}, 1f, true);
		}
	}
	
	#endregion
	#region game logic
	
	
	/// <summary>
	/// Endless mode uses -1 as max height and the endless chapter id for background and music.
	/// Chapter mode checks start achievements with the remaining lives and sizes the background and
	/// height target from the chapter config. ResumeGame then starts time and music.
	/// </summary>
	public void StartGame() {

        if (GlobalGameManager.Instance.IsEndlessMode) {
            scoreController.InitWithMaxHeight(-1);
            backgroundController.InitBackgroundManager(GlobalDefine.ENDLESS_MODE_CHAPTER_ID, 0);
            this.backgroundMusicManager.InitBackgroundMusic(GlobalDefine.ENDLESS_MODE_CHAPTER_ID);   
        } else {
			this.achievementDetector.CheckOnGameStart (lifeManager.GetLeftLife());
            this.currentChapterInfo = GetCurrentChapterInfo();
            this.backgroundController.InitBackgroundManager(currentChapterInfo.Id, currentChapterInfo.StageHeight);
            scoreController.InitWithMaxHeight(this.currentChapterInfo.StageHeight);

            this.backgroundMusicManager.InitBackgroundMusic(this.currentChapterInfo.Id);

        }
		
		ResumeGame();

        // show the guide panel if is start for the first time.
        bool isGuideFinished = GlobalGameManager.Instance.isGuide;
        // On a first play, guide page 0 is shown, and its close callback tells the producer
        // swinger to pause for the guide while swinging.
        if (!isGuideFinished) {

            newGuidePanelController.ShowGuide(0, delegate {
                ProducerSwinger pSwinger = catProducer.gameObject.GetComponent<ProducerSwinger>();
                pSwinger.SetShouldPauseForGuideWhenSwing();

			});

        }

        
	}
	
	/// <summary>
	/// Returns null, after logging an error, when no config matches the current chapter id.
	/// </summary>
	public ChapterInfo GetCurrentChapterInfo() {
		int chapterId = GlobalGameManager.Instance.CurrentChapterId;
		
		Debug.Log ("=======  CHAPTER ID:" + chapterId);

		ChapterInfo info = ChapterInfosManager.GetInstance().GetConfigByID(chapterId);
		
		if (info == null) {
			Debug.LogError("chapter info is null");
		}
		
		return info;
	}

	private void ShowGuide() {
		Time.timeScale = 0f;

		guidePanelController.EnterByFirst ();
	}
	
	/// <summary>
	/// Each name equals a private handler method below and a constant in GameLogicNotifications.
	/// </summary>
	private void RegisterNotifications() {
		NotificationCenter.DefaultCenter.AddObserver(this, "CatLandFinishNotificationHandler");
		NotificationCenter.DefaultCenter.AddObserver(this, "ComboProgressOverNotificationHandler");
		NotificationCenter.DefaultCenter.AddObserver(this, "ReadyForRewardCatsNotificationhandler");
		NotificationCenter.DefaultCenter.AddObserver(this, "WillRewardACatNotificationHandler");
		NotificationCenter.DefaultCenter.AddObserver(this, "CatRewardFinishNotificationHandler");
	}
	
	private void Update() {
        // Nothing runs while paused, in the first half second after the scene loads, or after the
        // final cat.
        if (IsGamePaused == false && Time.timeSinceLevelLoad > 0.5 && !isGameFinished) {
            float topY = GetTopScreenY();
            // The camera climbs a step each frame until the screen top is minCatJumpDistance above
            // the tower top; e.g. screen top 12 and tower top 6 leave 6, which is under 8, so it
            // moves.
            if (topY - buildTopY < minCatJumpDistance) {
                if (catRewarder.IsRewardingCats) {
                    // if is in combo bonus period.
                    Vector3 offset = Vector3.up * cameraFollowSpeedWhenCombo * Time.deltaTime;
                    cameraTransform.Translate(offset);

                    // move the background camera synchronously.
					if (!GlobalGameManager.Instance.IsEndlessMode) {
						backgroundController.UpdateBackgroundPosition(scoreController.GetTotalHeight(), GetCameraTargetY(), cameraFollowSpeedWhenCombo);
					}
                }
                else {
                    // if is in normall mode.

					
                    Vector3 offset = Vector3.up * cameraFollowSpeed * Time.deltaTime;
                    cameraTransform.Translate(offset);

                    // move the background camera synchronously.
					if (!GlobalGameManager.Instance.IsEndlessMode) {
						backgroundController.UpdateBackgroundPosition(scoreController.GetTotalHeight(), GetCameraTargetY(), cameraFollowSpeed);
					}
                }

            }

			// when click UI button
			if (UICamera.hoveredObject != null) {
				// Input is ignored while the pointer is over a UI object, but the camera step
				// above has already run this frame.
				return;
			}


            bool isGuideFinished = GlobalGameManager.Instance.isGuide;

			
			// A cat is launched only when the guide is finished, the tower can take a cat,
			// minJumpInterval has passed since lastJumpTime, the producer has a cat ready and the
			// previous jump has landed. GetButton is true while Fire1 is held, so a held button
			// launches again as soon as these hold.
			bool IsOkToTab = isGuideFinished && CanProduceNewCat() && Input.GetButton("Fire1") && (Time.time - lastJumpTime) > minJumpInterval && catProducer.IsCatPreparedToJump() && this.IsLastJumpFinished;

			// input control

            if (IsOkToTab)
            {
                JumpACatAndPrepareNext();
            }
            
        }
	}

	/// <summary>
	/// Marks the jump in flight and stamps lastJumpTime before launching, which closes Update's
	/// gate from now on, then has the producer ready the next cat.
	/// </summary>
	public void JumpACatAndPrepareNext()
	{
		this.IsLastJumpFinished = false;
		lastJumpTime = Time.time;
		LetCatJump();
		catProducer.PrepareACat();
	}
	
	/// <summary>
	/// World Y of the screen's top edge, sampled 10 units in front of the main camera.
	/// </summary>
	private float GetTopScreenY() {
		Vector3 topScreenCoord = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height, 10));
		return topScreenCoord.y;
	}
	
	/// <summary>
	/// &amp;&amp; binds tighter than ||, so this is true when not busy and no tower exists yet, or
	/// when a tower exists and its status is Normal, whatever isBusyForAnimation holds.
	/// </summary>
	private bool CanProduceNewCat() {
        return !isBusyForAnimation && landedCatsWobbleController == null || (landedCatsWobbleController != null && landedCatsWobbleController.CurrentStatus == CatsWobbleController.Status.Normal);
	}
	
	public float GetBuildingTopY() {
		return buildTopY;
	}
	
	/// <summary>
	/// While no cat has landed yet, a temporary power hold is taken before the jump; ReTry,
	/// ShowGameOver and the final landing clear it.
	/// </summary>
	public void LetCatJump() {
		if (LandedCatCount == 0) {
			PowerManager.Instance.TempPowerDeduct();
		}

		catProducer.LetCurrentCatJump();
	}

	public void PauseGameAndShowPausePanel() {
		PauseGame ();
		pausePanelController.Show ();
	}

	/// <summary>
	/// A timeScale of 0 also zeroes Time.deltaTime, which freezes the camera scroll and other
	/// frame-based motion.
	/// </summary>
	public void PauseGame() {
		IsGamePaused = true;
		
		Time.timeScale = 0.0f;
	}
	
	public void ResumeGame() {
		IsGamePaused = false;
		Time.timeScale = 1.0f;

		backgroundMusicManager.PlayBackgroundMusic ();
	}
	
    
	/// <summary>
	/// A landing carries a height key when the cat stayed on the tower; without it the cat fell to
	/// the floor. The cat type is recorded for achievements in both cases.
	/// </summary>
	private void CatLandFinishNotificationHandler(NotificationCenter.Notification aNotification) {

		this.IsLastJumpFinished = true;

		var data = aNotification.data;
        Cat.CatType catType = (Cat.CatType)(int)data["cat_type"];

		achievementParams.currentCatType = catType;
		this.achievementParams.IncreaseUsedAnimal (catType);

		if (data != null && data.ContainsKey("height") ) {
			// if land right.
			LandedCatCount++;

			float currentCatBuildHeight = (float)data["height"];
			this.buildTopY = currentCatBuildHeight + 0.4f; // 0.4f是一只小猫的大概高度
			
			bool isFinalCat = false;
			// Each landed cat adds 2 to the stage height in endless mode, or the chapter's per-cat
			// height otherwise; IncreaseHeight reports whether the target is now met.
			float increaseHeight = 2f;

			if (!GlobalGameManager.Instance.IsEndlessMode) {
				increaseHeight = currentChapterInfo.HeightOfOerCat;
			}
			isFinalCat = IncreaseHeight(increaseHeight);
		

			float score = (float)data["score"];
			bool isCombo = (bool)data["isCombo"];
			
			// The cat that landed before this one is kept before PreviousLandedCatObject is
			// replaced; the combo animation, kiss effect and tired check use it.
			GameObject previousLandedCat = PreviousLandedCatObject;
			PreviousLandedCatObject = data["cat"] as GameObject;
			
			if (PreviousLandedCatObject == null) {
				Debug.LogError("previous landed cat object is null");
			}

			if (LandedCatCount == 1) {
                firstLandedCat = PreviousLandedCatObject;
			}
           
			int calculatedScore = 0;

			if (isCombo) {
				// combo scenario
				if (!CanProduceNewCat()) {
					// not in combo progress.
					calculatedScore = scoreCounter.GetScore(0);
					NGUITools.PlaySound(normalLandAudioClip);
				}
				else {


                    // The combo panel's callback adds power for the reached level and shows the
                    // first-combo guide once the power is enough for a bonus and the guide is not
                    // yet finished.
                    GameObject comboContainer = this.comboPowerBarController.gameObject;
					comboPanelController.ShowCombo(scoreCounter, PreviousLandedCatObject.transform.position, comboContainer, new System.Action<int>( delegate(int comboLevel) {
						comboPowerBarController.IncreasePower(scoreCounter.GetComboPower(comboLevel));
						if (comboPowerBarController.IsPowerEnoughToBonus() && !GlobalGameManager.Instance.isGuide) {
							guideFirstComboController.Show();
						}
					}), true);
					
					int comboCountValue = comboPanelController.GetComboCount();
					// Score is scaled by the combo count read after ShowCombo.
					calculatedScore = scoreCounter.GetScore(comboCountValue);
                    previousLandedCat.GetComponent<Animator>().Play("CatCombo");

					Debug.LogWarning("CURR COMBO:"+comboCountValue);
					achievementParams.currentComboCount = comboCountValue;

                    AudioClip comboClip = null;
                    // The clip index is count minus one, capped at the last clip; with 3 clips, a
                    // count of 2 plays clip 1 and a count of 5 plays clip 2.
                    if ((comboCountValue - 1) >= comboAudioClip.Length)
                    {
                        comboClip = comboAudioClip[comboAudioClip.Length - 1];
                    }
                    else {

                        comboClip = comboAudioClip[comboCountValue - 1];
                    }
                    NGUITools.PlaySound(comboClip);
                    if (previousLandedCat)                    
                        ShowCatKiss(previousLandedCat.transform.position);
				}
			 
			}
			else {
				// not combo scenario
				calculatedScore = scoreCounter.GetScore(0);
                NGUITools.PlaySound(normalLandAudioClip);
				
				// The tired animation plays on the new cat only when another cat had landed before
				// it and the tower can take cats.
				if (PreviousLandedCatObject != null && CanProduceNewCat() && previousLandedCat != null) {
					// can produce a new cat, means has cat landed before.
					Cat cat = PreviousLandedCatObject.GetComponent<Cat>();
					cat.ShowTired();
				}

			}


			scoreController.IncreaseScore(calculatedScore);

			this.achievementParams.isCombo = isCombo;
			this.achievementParams.height = scoreController.GetTotalHeight ();
			this.achievementParams.isFinalLand = isFinalCat;

			this.achievementDetector.CheckOnLandSuccess (this.achievementParams);

			// The final cat sets isGameFinished to stop Update, runs the success achievement
			// check, clears the temporary power hold without deducting, and reports lives lost
			// (maxLife minus lives left) and the score. During a bonus reward, the success
			// sequence waits for CatRewardFinishNotificationHandler.
			if (isFinalCat) {

				isGameFinished = true;
				this.achievementParams.isLastLandCombo = isCombo;
				this.achievementDetector.CheckOnSuccess(scoreCounter.CurrentBestCombo, this.achievementParams.maxLife, isCombo,comboPanelController.GetComboCount(),this.achievementParams.gameBounsNumber);


				PowerManager.Instance.TempPowerClear ();

				int LifeDeduction  = this.achievementParams.maxLife - lifeManager.GetLeftLife();

                MtaUtilExt.MtaPassStageDiedAFewTimesEventReport("PassStageDiedAFewTimes", LifeDeduction, GlobalGameManager.Instance.CurrentChapterId);
                MTA_TotalScore(scoreController.GetTotalScore());

                if (!catRewarder.IsRewardingCats) {
                    // Not in bonus period.
                    ShowGameSuccessed();
                }




			}

		} else {
			// landed on floor 
			lifeManager.LostLife();

            // A fall ends any running combo.
            if (comboPanelController.IsInComboProgress()) {
                comboPanelController.CancelCombo();
            }
			
		 	this.achievementParams.IncreaseDeadAnimal (catType);
			
			this.achievementDetector.CheckOnLandFail (this.achievementParams);


            // Up to three reborn offers are made per session, and any open bonus panel is closed
            // before an offer.
            if (lifeManager.IsGameOver()) {
			
			
                // game is over
                if (rebornCount >= 3) {
				
                    ShowGameOver();
			
                }
                else {

                    if (bonusPanelController.isShowing) {
                        bonusPanelController.CloseImmediately();
                    }

                    rebornCount++;
                    // Accepting sets isBusyForAnimation for half a second, after which the lives
                    // are refilled; refusing ends the game.
                    rebornPanelController.ShowRebornTip(rebornCount, delegate(bool reborned) {
                        if (reborned) {
                            this.isBusyForAnimation = true;
                            // when used reborn action.
                            TaskUtil.Instance.Execute(delegate {
                                this.isBusyForAnimation = false;
                                lifeManager.ResetLifes(null);
					
                            }, 0.5F, true);

                        } else {
                            // rebond fail.
				
                            ShowGameOver();
                        }


                    });
			
                }
            }
			
			
		}
		
		
	}
	
	/// <summary>
	/// Marks the game over, closes any bonus panel, pauses, and posts the game over notification
	/// before showing results.
	/// </summary>
	private void ShowGameOver() {
		isGameOver = true;
        if (bonusPanelController.isShowing) {
            bonusPanelController.CloseImmediately();
        }

		PauseGame();

		NotificationCenter.DefaultCenter.PostNotification(this, "GameOverNotificationHandler");

		if (GlobalGameManager.Instance.IsEndlessMode) {
			// endless mode

			int comboBonusScore = comboPowerBarController.GetBonusScore(comboPowerBarController.GetCurrentPower());
			// In endless mode the remaining combo power is turned into bonus score first, so the
			// saved record includes it.
			comboPowerBarController.ShowScoreAdded(comboBonusScore);
			scoreController.IncreaseScore(comboBonusScore);
			comboPowerBarController.EmptyPower();
		

			// Score, height and combo are each compared with the stored best and saved only when
			// beaten; a new best height is also sent to the rank service, cut to an int.
			MissionRecord record = new MissionRecord();
			record.CurrentRecord = scoreController.GetTotalScore();
			int bestRecord = GetEndlessModeBestRecord();
			
			if (bestRecord < record.CurrentRecord) { 
				bestRecord = record.CurrentRecord;
				SetEndlessModeBestRecord(bestRecord);
			}

			record.BestRecord = bestRecord;

			record.CurrentHeight = scoreController.GetTotalHeight();
			float bestHeight = GetEndlessModeBestHeight();
			if (bestHeight < record.CurrentHeight) {
				bestHeight = record.CurrentHeight;
				SetEndlessModeBestHeight(bestHeight);
                UpdateBestRecordToServer((int)bestHeight);
			}
			record.BestHeight = bestHeight;

			record.CurrentCombo = scoreCounter.CurrentBestCombo;
			int bestCombo = GetEndlessModeMaxCombo();
			if (bestCombo < record.CurrentCombo) { 
				bestCombo = record.CurrentCombo;
				SetEndlessModeMaxCombo(bestCombo);
			}

			backgroundMusicManager.StopBackgroundMusic();
			endlessEndPanelController.Show(record);
		}
		else {

            // Chapter mode only shows the fail panel and stops the music.
            failPanelController.Show();
            backgroundMusicManager.StopBackgroundMusic();

        }
		// Both modes clear the temporary power hold and then call PowerDeduct.
		PowerManager.Instance.TempPowerClear ();
		PowerManager.Instance.PowerDeduct();
        MTA_TotalScore(scoreController.GetTotalScore());

    }




	/// <summary>
	/// Hides pause and plays the finish panel and sound. After 1.5 seconds the combo power is
	/// turned into score; after 3 seconds the finish panel closes, the game pauses, lives are
	/// emptied, and the success panel shows stars from the total score.
	/// </summary>
	private void ShowGameSuccessed() {

		pauseButton.SetActive (false);

		gameFinishPanelController.Show();

        NGUITools.PlaySound(gameFinishAudioClip);
		
		TaskUtil.Instance.Execute( delegate {
			int bonusScore = comboPowerBarController.GetBonusScore(comboPowerBarController.GetCurrentPower());

			comboPowerBarController.ShowScoreAdded(bonusScore);

			scoreController.IncreaseScore(bonusScore);
			
			comboPowerBarController.EmptyPower();

		}, 1.5f, false); //end show power score
		
		TaskUtil.Instance.Execute( delegate {
			gameFinishPanelController.Close();
			
			this.PauseGame();
			this.lifeManager.EmptyAllLife();
			this.backgroundMusicManager.StopBackgroundMusic();
			this.successPanelController.Show();
			
			// save game process.
			int star = GetStar(scoreController.GetTotalScore());
			
			this.successPanelController.UpdateUIWithRecord(star, currentChapterInfo.Message, scoreController.GetTotalScore(), this.lifeManager.GetLeftLife());


			NotificationCenter.DefaultCenter.PostNotification(this, "GameOverNotificationHandler");
			
		}, 3, false); // end player succ panel
		

	}

	private void MTA_TotalScore(int score)
	{
		MtaUtilExt.MtaScoreEventReport("Score", GlobalGameManager.Instance.CurrentChapterId, score);
	}

	/// <summary>
	/// Spawns the kiss effect at the cat, parents it under dynamicObjectTransform, and shifts it by
	/// (-1.07, 0.5) along its own local axes.
	/// </summary>
	private void ShowCatKiss(Vector3 pos) {
		GameObject com = Instantiate(catComboKissPrefab, pos, Quaternion.identity) as GameObject;
		com.transform.parent = dynamicObjectTransform;
		com.transform.Translate(-1.07f, 0.5f, 0f);
		
	}
	
	/// <summary>
	/// These endless-mode best-value helpers only read or write through GlobalGameManager.
	/// </summary>
	private int GetEndlessModeBestRecord() {
		GlobalGameManager ggm = GlobalGameManager.Instance;
        return (int)ggm.GetHighestScore();
	}
	
	private float GetEndlessModeBestHeight() {
		GlobalGameManager ggm = GlobalGameManager.Instance;
        return ggm.GetHighestHeight();
	}

	private int GetEndlessModeMaxCombo() {
		GlobalGameManager ggm = GlobalGameManager.Instance;
        return ggm.GetMaxCombo();
	}
	
	private void SetEndlessModeBestRecord(int rec) {
		GlobalGameManager ggm = GlobalGameManager.Instance;
        ggm.SaveScore(rec);
	}

	private void SetEndlessModeBestHeight(float height) {
		GlobalGameManager ggm = GlobalGameManager.Instance;
        ggm.SaveHeight(height);
	}

	private void SetEndlessModeMaxCombo(int combo) {
		GlobalGameManager ggm = GlobalGameManager.Instance;
        ggm.SaveMaxCombo(combo);
	}

    /// <summary>
    /// The result callbacks only log, and only in debug mode.
    /// </summary>
    private void UpdateBestRecordToServer(int record) {
        UpdateBestSocreToServer(record, delegate(long rank, string rate) {
            if (Config.IsDebugMode()) {
                Debug.Log("Update Best Record Success!");
            }
        }, delegate(string msg) {
            if (Config.IsDebugMode()) {
                Debug.LogWarning("Update Best Record Fail! "+msg);
            }
        });
    }

	/// <summary>
	/// Submits the device UUID as the nickname and the score as a float to the rank service, with
	/// the project's rank key and rank name.
	/// </summary>
	private void UpdateBestSocreToServer(int score, System.Action<long, string> successAction, System.Action<string> failAction) {
		string regKey = ProjectConfig.RankRegKey();
		string rankName = ProjectConfig.RankName();
        GlobalGameManager ggm = GlobalGameManager.Instance;
        string nickName = ggm.UUID;
        float highScore = score;
        new DORVARA.RankService().RequestRank(nickName, highScore, regKey, rankName, successAction, failAction);    
    }

    //保存存档
    private void SaveRecord() {
        ObscuredUserDefaults.Instance.Synchronize();
    }

	/// <summary>
	/// The highest threshold met wins; e.g. Star1 100, Star2 200, Star3 300 and a score of 250 give
	/// 2, and a score under Star1 gives 0. Reads currentChapterInfo, so it needs chapter mode.
	/// </summary>
	private int GetStar(int totalScore) {
		
		if (totalScore >= currentChapterInfo.Star3) {
			return 3;
		}
		else if (totalScore >= currentChapterInfo.Star2) {
			return 2;
		}
		else if (totalScore >= currentChapterInfo.Star1) {
			return 1;
		}
		
		return 0;
	}
	
	/// <summary>
	/// Keeps the largest combo count seen when a combo run ends.
	/// </summary>
	private void ComboProgressOverNotificationHandler(NotificationCenter.Notification aNotification) {
		int comboValue = comboPanelController.GetComboCount();
		if (comboValue > scoreCounter.CurrentBestCombo) {
			scoreCounter.CurrentBestCombo = comboValue;
		}
		
	}
	
    /// <summary>
    /// Bonus duration saved by StartBonus and passed to catRewarder when the ready-for-reward
    /// notification arrives, so StartBonus must come first.
    /// </summary>
    private float nextBonusTime = 0f;
	
	/// <summary>
	/// Ignored once the game has finished or ended. The bonus score is added and any combo is
	/// cancelled even without a tower; the bonus panel, tips, reward preparation, bonus count and
	/// best combo update need one.
	/// </summary>
	public void StartBonus(float bonusTime, int bonusScore)// start the Bonus count down putting from GameLogicManager
	{

        if (isGameFinished || isGameOver)
        {
            return;
        }

		pauseButton.SetActive (false);

		scoreController.IncreaseScore(bonusScore);

        if (comboPanelController.IsInComboProgress()) {
            comboPanelController.CancelCombo();
        }


        this.nextBonusTime = bonusTime;

        if (landedCatsWobbleController != null) {
            
			achievementParams.gameBounsNumber ++;

			int comboCount = comboPanelController.GetComboCount();
			bonusPanelController.ShowBonus();
			
			startClickTipController.ShowTip();

            guideBonusController.Show();
			
            landedCatsWobbleController.PrepareRewardCats();
            landedCatsWobbleController.HideCatComboEffect();
			
			if (comboCount > scoreCounter.CurrentBestCombo) {
				scoreCounter.CurrentBestCombo = comboCount;
			}

			MtaUtilExt.MtaComboTimeEventReport ("ComboTime", comboCount);
        }
	}
	
	
	private void ReadyForRewardCatsNotificationhandler(NotificationCenter.Notification aNotification) {
        catRewarder.PrepareRewardCats(this.nextBonusTime);
	}
	
	private void WillRewardACatNotificationHandler(NotificationCenter.Notification aNotif) {

        // 显示当前奖励的index
		int orderIndex = (int)aNotif.data["index"];
        bonusPanelController.ShowBonusNumber(orderIndex);
		
	}
	
	/// <summary>
	/// Runs after the bonus panel closes. It shows the good-luck guide page on a first play and
	/// marks the guide finished when that page closes, restores the pause button, and starts the
	/// success sequence if the final cat landed during the bonus.
	/// </summary>
	private void CatRewardFinishNotificationHandler(NotificationCenter.Notification aNotification) {

        bonusPanelController.CloseBonus(delegate {
           
            bool isGuideFinished = GlobalGameManager.Instance.isGuide;
            if (!isGuideFinished) {
                newGuidePanelController.ShowGuide(NewGuidePanelController.GOOD_LUCK_PAGE_INDEX, delegate {
                    GlobalGameManager.Instance.isGuide = true;
				});
            } 
            pauseButton.SetActive(true);


            if (isGameFinished) {
                ShowGameSuccessed();
            }
		});
	}

    #endregion

}
