/*
 * Shows the end-of-run results panel. Show activates the panel, stores the MissionRecord and
 * counts the score, height and combo labels up in coroutines. After two seconds it pops a
 * new-record icon when the height matches or beats the best. It also lights achievement icons 1 to
 * 4 from ChapterManager for the current chapter. Sharing feeds a share-completed event into the
 * achievement check and redraws the icons. Replay resets achievement tracking before
 * GameLogicManager retries, but only when PowerManager reports power.
 */
using UnityEngine;
using System.Collections;
using torreno;
public class EndlessEndPanelController : MonoBehaviour {

	public UISprite[] AchieveIcons;

	public GameObject[] AchieveLights;

	public GameObject[] Stars;

	public UILabel ScoresLable;

	public UILabel HeightLable;

	public UILabel ComboLable;

	public UISprite NewRecordIcon;

	public GameObject NormalAnimation;

	public GameObject FullAchievementAnimation;

	public AudioClip finishAudioClip;

	public TipPanelController tipPanelController;

	/// <summary>
	/// Kept so the delayed record check and the share message can read the run after UpdateUI
	/// returns.
	/// </summary>
	private MissionRecord missionRecord;

	public void Show(MissionRecord record)
	{
		gameObject.SetActive(true);
		UpdateUI(record);
		NGUITools.PlaySound(finishAudioClip);
	}

	void  Update()
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			GoBackToMenu();
		}
	}

	void  UpdateUI(MissionRecord record)
	{
		missionRecord = record;

		int score = record.CurrentRecord;
		StartCoroutine(RadicalRoutine.Run(ShowNumber(ScoresLable, score, 40)));
		
		float time = 2f;
		TaskUtil taskUtil = TaskUtil.Instance;
		taskUtil.Execute(()=>{
			ShowNewRecordIcon();
		},time, true);

		int height = (int)record.CurrentHeight;
		StartCoroutine(RadicalRoutine.Run(ShowNumber(HeightLable, height, 40)));
		
		int combo = record.CurrentCombo;
		StartCoroutine(RadicalRoutine.Run(ShowNumber(ComboLable, combo, 40)));
		
		ShowAchievementInfo();
	}

	/// <summary>
	/// Counts up in steps of number / addRateFactor, waiting 0.05 seconds per step, then writes the
	/// exact value; e.g. 1000 with factor 40 steps by 25 through 0, 25 … 975 and ends on 1000, and
	/// a value of 0 or less is written at once.
	/// </summary>
	IEnumerator  ShowNumber(UILabel lable, int number, int addRateFactor)
	{
		int scoreAddRate = number / addRateFactor;
		
		// A number below the factor would give a step of 0 and the loop would never end, so the
		// step is raised to 1.
		if (scoreAddRate < 1)
        {
			scoreAddRate = 1;
		}
		for (int i = 0; i < number; i += scoreAddRate)
		{
			lable.text = "" + (i);
			yield return new WaitForRealtimeSeconds(0.05f);
		}
		lable.text = "" + (number);
	}

	void  ShowNewRecordIcon()
	{
		// Matching the best height also shows the icon.
		if (missionRecord.CurrentHeight >= missionRecord.BestHeight)
		{
			NewRecordIcon.gameObject.SetActive(true);
			TweenScale ts = NewRecordIcon.gameObject.GetComponent<TweenScale>();
			ts.ResetToBeginning();
			ts.PlayForward();
		}

	}

	void  ShowAchievementInfo()
	{
		bool getAll = true;
		// Achievement indexes run from 1 to 4 and map to slots 0 to 3, so each of the three arrays
		// needs four entries.
		for (int i = 1; i < 5; i++)
		{
			if (ChapterManager.GetInstance().isAchievementDone(GlobalGameManager.Instance.CurrentChapterId, i))
			{				
				AchieveIcons[i - 1].spriteName = "endlessAchieve_light_" + (i);
				AchieveLights[i - 1].SetActive(true);
				
				// A star appears only for a done achievement that is also in
				// currentFinishedAchieveList; other done achievements light up without a star.
				if (ChapterManager.GetInstance().currentFinishedAchieveList.Contains(i))
				{					
					Stars[i - 1].SetActive(true);
				}
			}
			else
			{				
				AchieveIcons[i - 1].spriteName = "endlessAchieve_gray_" + (i);
				AchieveLights[i - 1].SetActive(false);
				getAll = false;
			}
		}
		// Exactly one of the two animations is shown: the full one when all four achievements are
		// done.
		ShowAnimation(getAll);
	}

	void  ShowAnimation(bool getAll)
	{
		FullAchievementAnimation.SetActive(getAll);
		
		NormalAnimation.SetActive(!getAll);
	}

	void  ResetAchievementInfo()
	{
		ChapterManager.GetInstance().CleanAchieveInfo();
		ChapterManager.GetInstance().RegisterAchievementEventByChapter(AchievementManager.GetInstance().GetConfigByID(GlobalGameManager.Instance.CurrentChapterId));
	}

	/// <summary>
	/// 分享到微信好友
	/// </summary>
	public void  ShareToWX()
	{
        string title = "Share Title";
        string details = string.Empty;
        string message = "我的精神病大军冲破" + missionRecord.CurrentHeight + "米";
        MessageShare.ShareMessageWithCallBack(message,
            () =>
            {

                // The success callback reports a share-completed event to the achievement check
                // and then redraws the icons, so any newly met achievement shows at once.
                CompleteAndShareEventArgs achieveArg = new CompleteAndShareEventArgs(true);
                ArrayList arguments = new ArrayList();
                arguments.Add(achieveArg);
                ChapterManager.GetInstance().AchievementCheck(arguments);
                ShowAchievementInfo();

                GlobalGameManager.Instance.WeiXinShare();
            }, null);

	}

	public void GoBackToMenu()
	{
		GameLogicManager.Instance.GoBack();
	}

	public void Replay()
	{
		if(!PowerManager.Instance.IsHavePower)
        {
            tipPanelController.SHowTipPanel();
        }
        else
        {
            // Achievement tracking is re-registered for the current chapter before the retry, as
            // ChapterController.ShowChapterInfo does before play.
            ResetAchievementInfo();
		    GameLogicManager.Instance.ReTry();
		}
	}
}
