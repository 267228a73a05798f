/*
 * Drives the end-of-chapter success panel. Show starts the ads and activates the panel.
 * UpdateUIWithRecord computes the final score, starts the score count-up and the heart and
 * achievement animations, and stores stars, highest score and completion. Shared fields link the
 * coroutines to public callbacks: LifeHeartMove fills lifeHeartList and AddscoreByLifeHeart
 * empties it from the front, while ShowAchievementInfo sets currentIdOfAchieveToShow for
 * LightAchieveIcon. The remaining public methods leave the panel, and LoadNextLevel and Replay
 * reset achievement tracking first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShowSuccessPanelController : MonoBehaviour {
	
	public GameObject nextChapterButton;
	public Transform replayButton;
	public Transform backButton;
	public UILabel[] achieveLables;
	public UILabel scoresLable;
	public TweenScale[] starsTweenScale;
	public AudioClip[] rewardStar;
	public AudioClip victory;
	public AudioClip achieveSound;
	public UISlider starProcessBar;
	public UISprite[] achieveIcon;
	public UILabel achieveDetailLable;
	public TweenScale  achieveDetailContainer;
	public TweenPosition achieveDetailPosContainer;
	public TweenScale[] achieveIconContainer;
	public GameObject[] lifeHeart;
	public ParticleSystem particle;
	public GameObject[] chunHuaAnimationContainer;
	public GameObject[] achieveIconStars;
	public TipPanelController tipPanelController;
	public BackgroundMusicManager backgroundMusicController;
	public GameCenterPanelController GameCenterController;
	private List<GameObject> lifeHeartList = new List<GameObject>();
	/// <summary>
	/// Score added per count-up tick, recomputed in UpdateUIWithRecord as lastScore / 40.
	/// </summary>
	private int scoreAddRate = 11;
	private float starProcessAddRate;
	/// <summary>
	/// Bar values at which the first, second and third star light during the count-up.
	/// </summary>
	private float[] _starScore = new float[]{0.2f, 0.5f, 0.8f};
	private int lastScore;
	/// <summary>
	/// Points for each remaining life, kept as text and parsed where used.
	/// </summary>
	private string lifeRewardScore = "100";
	private int currentIdOfAchieveToShow;

	void start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void Show(){
		
		GameAdsManager.GameOver(1.5f);
		//banner

		GameAdsManager.ShowBannerAdsWithPosition();

		this.gameObject.SetActive(true);
	}


	public void test(){
		GlobalGameManager.Instance.CurrentChapterId = 1;
		ChapterManager.GetInstance().currentFinishedAchieveList.Add(1);
		ChapterManager.GetInstance().currentFinishedAchieveList.Add(2);
		ChapterManager.GetInstance().currentFinishedAchieveList.Add(3);
		ChapterManager.GetInstance().currentFinishedAchieveList.Add(4);


		ChapterManager.GetInstance().SetChapterDone(GlobalGameManager.Instance.CurrentChapterId);
		for(int i = 1; i< 5; i++){
			achieveIcon[i - 1].color = Color.black;
		}
		
		for(int i = 2; i< 5; i++){
		}
		Time.timeScale = 0;
		Show();
		UpdateUIWithRecord(3,string.Empty, 9000, 5);

	}


	public void UpdateUIWithRecord(int starNum, string msg, int score, int leftLife){
		Debug.Log("starNum: "+starNum);
		Debug.Log("msg: "+msg);
		Debug.Log("score: "+score);
		NGUITools.PlaySound(victory);
		for(int i =0; i < 3; i++){
			this.starsTweenScale[i].gameObject.GetComponent<UISprite>().color = Color.black;
		}

		ShowAnimationsByStarAndAchievement(starNum);
	
		lifeHeartList.Clear();
		// For example, score 9000 with 5 lives left gives lastScore 9500. The count-up, the stored
		// highest score and the heart bonus cap all use this value.
		lastScore = score + leftLife * int.Parse(lifeRewardScore);
		starProcessBar.value = 0;


		// Achievements are counted before the award check because the award needs all four. Hearts
		// are set up next, and the count-up rates are fixed before the coroutine starts.
		int  completedAchievement =	AchievementInfoInit();
		ThreeStarAndAllAchievementAward(starNum, completedAchievement);
		InitLifeHeart(leftLife);
		// 9500 / 40 is 237, and ShowSocres steps by that plus the loop's own 1, so it takes 40
		// ticks. Below 40 the rate is 0 and the label steps by 1.
		scoreAddRate = lastScore / 40;

		// Over 40 ticks these rates fill the bar to 0.33, 0.66 or 1.0, crossing one, two or all
		// three of the 0.2, 0.5 and 0.8 star marks.
		if(starNum == 1){
			starProcessAddRate =0.33f / 40;
		}else if(starNum == 2){
			starProcessAddRate = 0.33f * 2 / 40;
		}else if(starNum == 3){
			starProcessAddRate = 0.025f;
		}

		//Start
		StartCoroutine(RadicalRoutine.Run(ShowSocres(lastScore, starNum)));

		GlobalGameManager.Instance.SetFinishedChapterNum();
		GlobalGameManager.Instance.SetChapterStars(GlobalGameManager.Instance.CurrentChapterId,starNum);
		ChapterManager.GetInstance().SetChapterHighestScore(GlobalGameManager.Instance.CurrentChapterId, lastScore);
		// The reveal of achievements finished this run starts 1 s later, and only when the list
		// holds any.
		if(ChapterManager.GetInstance().currentFinishedAchieveList.Count != 0){
			TaskUtil.Instance.Execute(delegate(){StartCoroutine(RadicalRoutine.Run(ShowAchievementInfo()));},1f,true);
		}

		//Update Button State
		UpdateButtonState();
		// The chapter is marked done only if it was not already, so replaying a finished chapter
		// leaves the flag as is.
		if(!ChapterManager.GetInstance().GetChapterDone(GlobalGameManager.Instance.CurrentChapterId)){
			ChapterManager.GetInstance().SetChapterDone(GlobalGameManager.Instance.CurrentChapterId);
		}
	}



	/// <summary>
	/// The reborn pill needs 3 stars and all 4 achievements, plus the per-chapter check on
	/// GlobalGameManager. After the grant that chapter is marked received, and the feedback shows
	/// 1.5 s later.
	/// </summary>
	private void ThreeStarAndAllAchievementAward(int star, int achievement){
		if(star >= 3 && achievement >= 4){
			GlobalGameManager ggm = GlobalGameManager.Instance;
			if(ggm.CheckThreeStarAndAllAchievementCanReceive(ggm.CurrentChapterId)){
				ggm.SetThreeStarAndAllAchievementReceiveWithStageId(ggm.CurrentChapterId);
				ggm.RebornPillCount += 1;
				ggm.SavePillCount();
				TaskUtil.Instance.Execute(delegate{ggm.ShowPillFeedBack();},1.5f,true);
			}
		}
	}
	

	private void CalculateScoreAddRate(){
	}
	/// <summary>
	/// Every heart is hidden and its current local position saved as its TweenPosition start. Then
	/// the first lifenum hearts are shown and animated; lifenum must not exceed lifeHeart.Length.
	/// </summary>
	private void InitLifeHeart(int lifenum){
		foreach( GameObject heart in lifeHeart){
			heart.SetActive(false);
			TweenPosition heartTween = heart.GetComponent<TweenPosition>();
			heartTween.from = heart.transform.localPosition;

		}
		for(int i = 0; i < lifenum; i++){
				lifeHeart[i].SetActive(true);
		}

		StartCoroutine(RadicalRoutine.Run(LifeHeartMove(lifenum)));

	}


	[ContextMenu("StartAnim")]
	public void StartAnim(){
		StartShowAnim(5);
	}
	private void StartShowAnim(int lifenum){
		StartCoroutine(RadicalRoutine.Run(LifeHeartMove(lifenum)));
	}


	/// <summary>
	/// Hearts are walked from index lifenum - 1 down to 0, 0.5 s apart, so lifeHeartList holds the
	/// highest index first. With 5 lives, heart 4's delay drops by 0.05, heart 3's by 0.10 and
	/// heart 0's by 0.25.
	/// </summary>
	private IEnumerator LifeHeartMove(int lifenum){

			int count = lifenum - 1;
			while( count > -1){
				Debug.Log("i:  "+count);
				lifeHeartList.Add(lifeHeart[count]);
				TweenPosition tweenpos = lifeHeart[count].GetComponent<TweenPosition>();
				TweenScale tweens = lifeHeart[count].GetComponent<TweenScale>();
				tweenpos.delay = tweenpos.delay - 0.05f * (lifenum - count);
				tweens.ResetToBeginning();
				tweenpos.ResetToBeginning();
				tweens.PlayForward();
				tweenpos.PlayForward();
				yield return new WaitForRealtimeSeconds(0.5f);
				count--;
			}



	}
	/// <summary>
	/// Hearts are consumed in the order LifeHeartMove queued them, so at least one must remain. The
	/// particle is restarted through Simulate with restart before Play, and its object is activated
	/// first if needed.
	/// </summary>
	public void AddscoreByLifeHeart(){
		lifeHeartList[0].SetActive(false);
		lifeHeartList.RemoveAt(0);
		if(particle.gameObject.activeSelf){
			particle.Simulate(UnpauseParticleSystem._UnpauseParticledeltaTime, withChildren: false, restart: true);
			particle.Play();
		}else{
			particle.gameObject.SetActive(true);
			particle.Simulate(UnpauseParticleSystem._UnpauseParticledeltaTime, withChildren: false, restart: true);
			particle.Play();
		}
		// lastScore already holds the life reward, so a heart that lands after the count-up adds
		// nothing past it.
		scoresLable.text =	Mathf.Min(int.Parse(scoresLable.text) + int.Parse(lifeRewardScore), lastScore).ToString();		
	}





	/// <summary>
	/// The label counts up from 0 while the bar rises each tick. At most one star lights per tick,
	/// in order, each with its own sound. The exact score is written at the end because the stepped
	/// value stops short of it.
	/// </summary>
	private IEnumerator ShowSocres(int score, int starnum){
		int _count = 0;
		 string str = score.ToString().Substring(0,1);
		int p = int.Parse(str);
		for(int i = 0; i < score; i++){
			scoresLable.text = i.ToString();
			i += scoreAddRate;
			starProcessBar.value += starProcessAddRate;
			if(_count < 3 && starProcessBar.value > _starScore[_count]){

				starsTweenScale[_count].gameObject.GetComponent<UISprite>().color = Color.white;
				starsTweenScale[_count].ResetToBeginning();
				starsTweenScale[_count].PlayForward();
				NGUITools.PlaySound(rewardStar[_count]);
				if(_count < 3){
					_count++;
				}
			}
			yield return new WaitForRealtimeSeconds(0.05f);
		}

		scoresLable.text = score.ToString();
	}

	void ShowAnimationsByStarAndAchievement(int starnum){
		// Three stars activate the first celebration container; any other count activates the
		// second.
		if(starnum == 3){
			chunHuaAnimationContainer[0].SetActive(true);
		}else{
			chunHuaAnimationContainer[1].SetActive(true);
		}
	}
	/// <summary>
	/// Next is hidden only when every chapter is finished and the current one is the last. The 0.15
	/// shifts are paired: the buttons move right when Next hides and move back only if Next was
	/// hidden, so repeated calls do not drift them.
	/// </summary>
	private void UpdateButtonState(){
		if(GlobalGameManager.Instance.GetFinishedChapterNum() == ChapterController.CHAPTER_TOTAL_NUM && GlobalGameManager.Instance.CurrentChapterId == ChapterController.CHAPTER_TOTAL_NUM){
			
			nextChapterButton.SetActive(false);
			replayButton.position = new Vector3(replayButton.position.x + 0.15f, replayButton.position.y, replayButton.position.z);
			backButton.position = new Vector3(backButton.position.x + 0.15f, backButton.position.y, backButton.position.z);
			
		}else{
			if(!nextChapterButton.activeSelf){
				
				nextChapterButton.SetActive(true);
				replayButton.position = new Vector3(replayButton.position.x - 0.15f, replayButton.position.y, replayButton.position.z);
				backButton.position = new Vector3(backButton.position.x - 0.15f, backButton.position.y, backButton.position.z);
				
			}
		}
	}

	/// <summary>
	/// All four achievements done in this chapter are counted, but only those done before this run
	/// are lit. Those in currentFinishedAchieveList stay black so LightAchieveIcon can light them
	/// during the reveal.
	/// </summary>
	private int AchievementInfoInit(){
		int completedAchievement = 0;
		for(int i = 1; i< 5; i++){
			achieveIcon[i - 1].color = Color.black;
			if(ChapterManager.GetInstance().isAchievementDone(GlobalGameManager.Instance.CurrentChapterId, i)){
				completedAchievement++;
				if(ChapterManager.GetInstance().currentFinishedAchieveList.Contains(i)){continue;}
				achieveIcon[i - 1].color = Color.white;
			}
		}
		return completedAchievement;
	}

	/// <summary>
	/// Finished achievements are shown in id order, 0.8 s apart, and each id is stored for
	/// LightAchieveIcon.
	/// </summary>
	IEnumerator ShowAchievementInfo(){
		ChapterManager.GetInstance().currentFinishedAchieveList.Sort();
		// A copy is walked, so a share that refills the list meanwhile does not break this loop.
		foreach(int id in ChapterManager.GetInstance().currentFinishedAchieveList.ToArray()){
			currentIdOfAchieveToShow = id;

			Debug.Log("currentIdOfAchieveToShow:   "+currentIdOfAchieveToShow);
			achieveDetailPosContainer.gameObject.SetActive(true);
			achieveDetailLable.text = ChapterManager.GetInstance().GetDescriptionOfPerAchievement(id);
			achieveDetailPosContainer.ResetToBeginning();
			achieveDetailPosContainer.PlayForward();
			achieveDetailPosContainer.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
			achieveDetailPosContainer.gameObject.GetComponent<TweenAlpha>().PlayForward();
			yield return new WaitForRealtimeSeconds(0.8f);
		}

	}
	/// <summary>
	/// Uses the id last set by ShowAchievementInfo, mapping ids 1 to 4 to indices 0 to 3.
	/// </summary>
	public void LightAchieveIcon(){
		achieveIcon[currentIdOfAchieveToShow - 1].color = Color.white;
		achieveIconStars[currentIdOfAchieveToShow - 1].SetActive(true);
		achieveIconContainer[currentIdOfAchieveToShow - 1].ResetToBeginning();
		achieveIconContainer[currentIdOfAchieveToShow - 1].PlayForward();
	}

	/// <summary>
	/// The gift pack purchase state is passed to AchievementCheck inside an ArrayList, the same
	/// shape the share callback uses.
	/// </summary>
	public void CheckBigPresentAchievement(){
		BuyBigPresentEventArgs e = new BuyBigPresentEventArgs(ItemStatusMannager.Instance.IsBuyAddGiftPacks);
		System.Collections.ArrayList DataContainer = new System.Collections.ArrayList();
		DataContainer.Add(e);
		ChapterManager.GetInstance().AchievementCheck(DataContainer);
	}

	/// <summary>
	/// Clears achievement progress and registers the achievement events again from the config for
	/// the current chapter id.
	/// </summary>
	public void ResetAchievementInfo(){
		ChapterManager.GetInstance().CleanAchieveInfo();
		ChapterManager.GetInstance().RegisterAchievementEventByChapter(AchievementManager.GetInstance().GetConfigByID(GlobalGameManager.Instance.CurrentChapterId));

	}

	public void LoadNextLevel(){
		GameAdsManager.CloseBannerAds();
		ResetAchievementInfo();
		ChapterManager.GetInstance().SetShowAchievementInfo(true);
		Application.LoadLevel("ChapterScene");
		backgroundMusicController.PlayMenuBackgroundAudio();
	}

	/// <summary>
	/// Chapter 2 shares through WeiXinService with a link whose parameters carry m=stage and the
	/// chapter message; other chapters use MessageShare.
	/// </summary>
	public void ShareToWX(){
		if(GlobalGameManager.Instance.CurrentChapterId != 2){

			MessageShare.ShareStagePassMessage(GlobalGameManager.Instance.CurrentChapterId);
		}else{
			
			Dictionary<string, object> param = new Dictionary<string,object>();
			string shareStr = ChapterInfosManager.GetInstance().GetConfigByID(GlobalGameManager.Instance.CurrentChapterId).Message;
			param.Add("m", "stage");
			param.Add("msg", shareStr);
			
			DORVARA.WeiXinService.SendMessageToCircle(
				title: shareStr,
				imagePath: DORVARA.Config.shareInstance.Icon,
				text: string.Empty,
				level: string.Empty,
				url: DORVARA.DORVARAUtils.MakeURLByParams(ProjectConfig.JumpShareLink, param),
				successAction: () => {
					// The finished list is cleared first, so the reveal 1.2 s later shows only
					// what the list holds after AchievementCheck handles the share event.
					ChapterManager.GetInstance().currentFinishedAchieveList.Clear();

					CompleteAndShareEventArgs e = new CompleteAndShareEventArgs (true);

					System.Collections.ArrayList DataContainer = new System.Collections.ArrayList ();
					DataContainer.Add (e);
					ChapterManager.GetInstance ().AchievementCheck (DataContainer);			


					TaskUtil.Instance.Execute (delegate() {
						StartCoroutine (RadicalRoutine.Run (ShowAchievementInfo ()));
						NGUITools.PlaySound(achieveSound);
					}, 1.2f, true);
					GlobalGameManager.Instance.WeiXinShare ();
				}, failAction: null
			);
		}

	}
	public void GoBackToChapter(){
		GameAdsManager.ShowBannerAdsWithPosition();
		GameLogicManager.Instance.GoBack();
		
	}
	
	/// <summary>
	/// Without power only the tip panel opens, and nothing is reset.
	/// </summary>
	public void Replay(){

		if(!PowerManager.Instance.IsHavePower){
			tipPanelController.SHowTipPanel();
		}else{
			GameAdsManager.CloseBannerAds();		
			ResetAchievementInfo();
			GameLogicManager.Instance.ReTry();
		}
	}
}
