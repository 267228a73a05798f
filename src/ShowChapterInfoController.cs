/*
 * Fills and animates the chapter info panel for GlobalGameManager's current chapter. Awake caches
 * the ChapterManager and GlobalGameManager singletons, which ShowChapterInfoPanel needs. That
 * method activates the panel, replays its scale and alpha tweens from the start and writes the
 * name sprite, score line, stars and four achievement rows. BackToChapterPanel only hides the
 * panel.
 */
using UnityEngine;

public class ShowChapterInfoController : MonoBehaviour {

	public UILabel targetAndHigthestLable;
	public UISprite[] achieveLableBg;
	public UILabel[] achieveLables;
	public UISprite chapterName;
	public UISprite[] achieveIcon;
	public UILabel scoreLable;
	public UISprite[] stars;
	public TweenScale tweenscale;
	public TweenAlpha tweenalpha;
	public UISlider starProcessBar;
	private ChapterManager chapterManager;
	private GlobalGameManager gm;


	void Awake () {
		chapterManager = ChapterManager.GetInstance();
		gm = GlobalGameManager.Instance;
	
	}
	
	public void ShowChapterInfoPanel () {
		this.gameObject.SetActive(true);
		tweenscale.ResetToBeginning();
		tweenscale.PlayForward();
		tweenalpha.ResetToBeginning();
		tweenalpha.PlayForward();
		ShowInfoAndAchievement();
	}	
	
	private void ShowInfoAndAchievement(){
		chapterName.spriteName = "chapterNamePic"+gm.CurrentChapterId;
		chapterName.MakePixelPerfect();
		// An unfinished chapter shows its StageHeight with an M suffix under one caption; a
		// finished chapter shows the stored highest score under the other.
		if(!chapterManager.GetChapterDone(gm.CurrentChapterId)){
			targetAndHigthestLable.text = "过关高度: ";
			scoreLable.text = ChapterInfosManager.GetInstance().GetConfigByID(gm.CurrentChapterId).StageHeight.ToString() + "M" ;
		}else{
			targetAndHigthestLable.text = "最高分数: ";
			scoreLable.text = chapterManager.GetChapterHighestScore(gm.CurrentChapterId).ToString();
		}

		//Init Stars
		for(int i = 0; i < 3; i++){
			// All three stars are blackened first so lit stars from another chapter do not carry
			// over. The earned count, at most 3, is then lit.
			stars[i].color = Color.black;
		}
		for(int i = 0; i < gm.GetChapterStars(gm.CurrentChapterId); i++){
			stars[i].color = Color.white;
		}
		// Each star fills 0.33 of the bar, so 3 stars give 0.99.
		starProcessBar.value = (float)(gm.GetChapterStars(gm.CurrentChapterId) * 0.33);


		//Init Achievement info;
		for(int i = 1; i < 5; i++){
			achieveLableBg[i - 1].color = Color.black;
			// Achievement ids 1 to 4 map to indices 0 to 3. A progress suffix such as (2/5)
			// appears for id 1 in every chapter and for id 4 only in chapters 6, 8, 10 and 11, and
			// only while that achievement is not done.
			if(((gm.CurrentChapterId == 6 || gm.CurrentChapterId == 8 || gm.CurrentChapterId == 10 || gm.CurrentChapterId == 11) && i == 4) || i == 1){
				if(!chapterManager.isAchievementDone(gm.CurrentChapterId, i)){
					achieveLables[i - 1].text = chapterManager.GetDescriptionOfPerAchievement(i) + "(" + chapterManager.GetAchieveProcessInfo(gm.CurrentChapterId, i).ToString() + "/" + chapterManager.GetInfoOfPerAchievement(i)._targetNum.ToString() + ")";
				}else{
					achieveLables[i - 1].text = chapterManager.GetDescriptionOfPerAchievement(i);
				}
			}else{
				achieveLables[i - 1].text = chapterManager.GetDescriptionOfPerAchievement(i);
			}
			// Each row is reset to gray text with a black icon and background before finished rows
			// are recolored, so state from an earlier chapter is overwritten.
			achieveLables[i - 1].color = new Color(0x5b/(float)0xff, 0x5b/(float)0xff, 0x5b/(float)0xff);
			achieveIcon[i - 1].color = Color.black;
			//Show finisheded achievement
			if(chapterManager.isAchievementDone(gm.CurrentChapterId, i)){
				achieveLables[i - 1].color = new Color(0x6b/(float)0xff, 0x41/(float)0xff, 0x0a/(float)0xff);
				achieveIcon[i - 1].color = Color.white;
				achieveLableBg[i - 1].color = Color.white;
			}
			
		}
	}

	
	public void BackToChapterPanel () {
		this.gameObject.SetActive(false);
	}
}
