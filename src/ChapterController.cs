/*
 * Builds the chapter-select screen and routes chapter taps to the info panel or to gameplay. Start
 * resumes a paused time scale, reads the finished-chapter count and paints the first
 * CHAPTER_TOTAL_NUM items as finished, current, unfinished or locked. When ChapterManager flags a
 * pending unlock, the unlock animation plays under a mask and CurrentChapterId advances. Each
 * PlayChapter_N callback sets CurrentChapterId and opens the info panel, which re-registers
 * achievement events for that chapter. GoToPlaying loads TravelMode only if PowerManager reports
 * power.
 */
using UnityEngine;
public class ChapterController : MonoBehaviour {


	public ChapterItem[] chapterItems;

	public ShowChapterInfoController showChapterInfoController;

	public TipPanelController tipPanelController;

    public GameObject mask;

	/// <summary>
	/// Also the loop bound in UpdateChaptersState, so chapterItems needs at least this many
	/// entries.
	/// </summary>
	public static int CHAPTER_TOTAL_NUM = 13;

	private int finishedChapterNum;
	
	// Use this for initialization
	void Start () {

		// The Invoke below runs on scaled time, so with a timeScale of 0 the mask would never
		// close.
		if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
        }

		finishedChapterNum = GlobalGameManager.Instance.GetFinishedChapterNum();
		Debug.Log ("finishedChapterNum:  " + finishedChapterNum);

		UpdateChaptersState ();
	
	}

	void  Update()
	{
		if(Input.GetKey(KeyCode.Escape))
		{
			GoBack();
		}
		
	}
	
	public void GoBack()
	{ 
		Application.LoadLevel("Menu");
	}


	public void  UpdateChaptersState()
	{
      // Item index i shows chapter i + 1; e.g. with finishedChapterNum 3, items 0 to 2 look
      // finished when ChapterManager marks that chapter done and unfinished otherwise, item 3 is
      // the current chapter, and items 4 onward are locked.
      for (int i = 0; i < CHAPTER_TOTAL_NUM; i++)
		{
			if (i <= finishedChapterNum)
			{

				if (i != finishedChapterNum && ChapterManager.GetInstance().GetChapterDone(i + 1))
				{ 
					chapterItems[i].ShowFinishedChapter(i);
				}
				else
				{ 						

					if (i == finishedChapterNum)
					{
						// A pending unlock is cleared here so its animation plays once; the mask
						// stays up until CloseMaskPanel runs 1.5 seconds later.
						if (ChapterManager.GetInstance().isPlayUnlockAnimation())
						{ 
							GlobalGameManager.Instance.CurrentChapterId += 1;
	                        ChapterManager.GetInstance().SetPlayUnlockAnimation(false);


	                        mask.SetActive(true);
	                        chapterItems[i].ShowLockedChapter();

	                        StartCoroutine(chapterItems[i].ShowUnlockAnimation(0.7F, i));

	                        Invoke("CloseMaskPanel",1.5f);

	                        // Skips the achievement-info check below; CloseMaskPanel performs it
	                        // after the animation instead.
	                        continue;

							
						}
						else
						{ 
							chapterItems[i].ShowCurrentUnfinishedChapter(i);
						}
					}
					else
					{ 
						chapterItems[i].ShowUnfinishedChapter(i);
					}

					// When the show-achievement flag is set and the current chapter is done, the
					// id moves to the next chapter before the panel opens; clearing the flag first
					// keeps this from firing again later in the same loop.
					if( ChapterManager.GetInstance().isShowAchievementInfo() && ChapterManager.GetInstance().GetChapterDone(GlobalGameManager.Instance.CurrentChapterId))
					{						
						ChapterManager.GetInstance().SetShowAchievementInfo(false);
						GlobalGameManager.Instance.CurrentChapterId += 1;
						ShowChapterInfo();		
					}
				}
			}
			else
			{
				chapterItems[i].ShowLockedChapter();
			}
		}
	}

    private void CloseMaskPanel()
    {
        mask.SetActive(false);

        if (ChapterManager.GetInstance().isShowAchievementInfo())
        {
            ChapterManager.GetInstance().SetShowAchievementInfo(false);
            ShowChapterInfo();
        }
    }

	public void GoToPlaying()
	{ 
        // Without power, the tip panel opens and the info panel closes instead of the level
        // loading.
        if(!PowerManager.Instance.IsHavePower)
        {
            Debug.Log(" User Power is < 0, Cannot start the game ");
            tipPanelController.SHowTipPanel();
            showChapterInfoController.BackToChapterPanel();
            return;
        }

        Application.LoadLevel("TravelMode");
	}

	public void ShowChapterInfo()
	{
        if (mask.activeSelf)
        {
            mask.SetActive(false);
        }

		// Achievement tracking is reset and re-registered for whatever CurrentChapterId holds, so
		// callers set that id before calling.
		ChapterManager.GetInstance().CleanAchieveInfo();

		ChapterManager.GetInstance().RegisterAchievementEventByChapter(AchievementManager.GetInstance().GetConfigByID(GlobalGameManager.Instance.CurrentChapterId));

		showChapterInfoController.ShowChapterInfoPanel();
	}

	/*
	 * chapter 1 callBack
	 */
	public void  PlayChapter_1()
	{


		GlobalGameManager.Instance.CurrentChapterId = 1;

		ShowChapterInfo();
	}

	/*
	 * chapter 2 callBack
	 */
	public void  PlayChapter_2()
	{


		GlobalGameManager.Instance.CurrentChapterId = 2;

        ShowChapterInfo();
	}

	/*
	 * chapter 3 callBack
	 */
	public void  PlayChapter_3()
	{


		GlobalGameManager.Instance.CurrentChapterId = 3;

        ShowChapterInfo();
	}

	/*
	 * chapter 4 callBack
	 */
	public void  PlayChapter_4()
	{


		GlobalGameManager.Instance.CurrentChapterId = 4;

        ShowChapterInfo();
	}

	/*
	 * chapter 5 callBack
	 */
	public void  PlayChapter_5()
	{


		GlobalGameManager.Instance.CurrentChapterId = 5;

        ShowChapterInfo();
	}

	/*
	 * chapter 6 callBack
	 */
	public void  PlayChapter_6()
	{


		GlobalGameManager.Instance.CurrentChapterId = 6;
        
        ShowChapterInfo();
	}

	/*
	 * chapter 7 callBack
	 */
	public void  PlayChapter_7()
	{


		GlobalGameManager.Instance.CurrentChapterId = 7;

        ShowChapterInfo();
	}

	/*
	 * chapter 8 callBack
	 */
	public void  PlayChapter_8()
	{


		GlobalGameManager.Instance.CurrentChapterId = 8;

        ShowChapterInfo();
	}

	/*
	 * chapter 9 callBack
	 */
	public void  PlayChapter_9()
	{


		GlobalGameManager.Instance.CurrentChapterId = 9;
        
        ShowChapterInfo();
	}

	/*
	 * chapter 10 callBack
	 */
	public void  PlayChapter_10()
	{
		GlobalGameManager.Instance.CurrentChapterId = 10;

        ShowChapterInfo();
	}

	/*
	 * chapter 11 callBack
	 */
	public void  PlayChapter_11()
	{
		GlobalGameManager.Instance.CurrentChapterId = 11;
        
        ShowChapterInfo();
	}

	/*
	 * chapter 12 callBack
	 */
	public void  PlayChapter_12()
	{
		GlobalGameManager.Instance.CurrentChapterId = 12;
        
        ShowChapterInfo();
	}

	/*
	 * chapter 13 callBack
	 */
	public void  PlayChapter_13()
	{
		GlobalGameManager.Instance.CurrentChapterId = 13;
        
        ShowChapterInfo();
	}
}
