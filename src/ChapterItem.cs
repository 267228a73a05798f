/*
 * Sets up one chapter button on a chapter-select screen. The Show methods choose the button's
 * enabled state, lock icon, background and road sprites for a finished, current, unfinished or
 * locked chapter. ShowUnlockAnimation is a coroutine that shakes the lock, plays the unlock frames
 * and then applies the current-chapter look.
 */
using UnityEngine;
using System.Collections;
using System.Text;
public class ChapterItem : MonoBehaviour {
	public int StarLevel;
	public UISprite[] stars;
	public UISprite icon;
	public UISprite road;
	public GameObject lockobj;
	public UISprite bgCircle;
	public UIButton button;
	public UISprite unLockAnimation;
	float timer;
	void Awake()
	{
	
	}
	public void ShowFinishedChapter(int index)
	{
		// index is 0-based, while the star and achievement lookups take 1-based chapter numbers.
		// Stars are only switched on here, never off.
		StarLevel = GlobalGameManager.Instance.GetChapterStars(index+1);
		for(int i=0;i<StarLevel;i++)
		{
			stars[i].gameObject.SetActive(true);
		}
		StringBuilder sb = new StringBuilder("road_light_");
		sb.Append((index+1).ToString());
		road.spriteName = sb.ToString();
		button.isEnabled = true;
		lockobj.SetActive(false);
		// D2 pads to two digits: index 0 gives the suffix 01, and index 11 gives 12.
		bgCircle.spriteName = "chapter_icon_bg___normal_"+(index+1).ToString("D2");

		//任务全部做完，切换到新图标
		if (StarLevel == 3)
		{
			int done = 0;
			// The all-done look is applied when the fourth finished achievement is counted. It
			// therefore needs achievements 1 to 4 all done, on top of three stars.
			for (int i = 0; i < 4; i++)
			{
				if (ChapterManager.GetInstance().isAchievementDone(index + 1, i + 1))
				{
					done++;
					if (done >= 4)
					{
						bgCircle.spriteName = "chapterIcon_AllDone";
						icon.spriteName = "chapter_icon___all_done_" + (index + 1).ToString("D2");
                        icon.gameObject.GetComponent<UIButton>().normalSprite = "chapter_icon___all_done_" + (index + 1).ToString("D2");
						foreach (UISprite sprite in stars)
						{
							sprite.gameObject.SetActive(false);
						}
					}
				}
			}
		}

	}

	public void ShowCurrentUnfinishedChapter(int index)
	{
		button.isEnabled = true;
		bgCircle.spriteName = "chapter_icon_bg___normal_"+(index+1).ToString("D2");
		lockobj.SetActive(false);


	}
	public void ShowLockedChapter()
	{
		button.isEnabled = false;
		bgCircle.spriteName = "chapterIcon_gray";
		lockobj.SetActive(true);
	}
	public void ShowUnfinishedChapter(int index)
	{
		button.isEnabled = true;
		bgCircle.spriteName = "chapter_icon_bg___normal_"+(index+1).ToString("D2");
		lockobj.SetActive(false);
		StringBuilder sb = new StringBuilder("road_light_");
		sb.Append((index+1).ToString());
		road.spriteName = sb.ToString();
	}

	/// <summary>
	/// Steps through frames Unlock_001 to Unlock_009 at 0.08 s each, about 0.72 s in all, then
	/// hides the animation sprite.
	/// </summary>
	IEnumerator PlayUnlockAnimation()//播放解锁动画
	{
		for(int i=1;i<10;i++)
		{
			unLockAnimation.spriteName = "Unlock_00"+i;
			yield return new WaitForSeconds(0.08f);
		}
		unLockAnimation.gameObject.SetActive(false);
	}
	public IEnumerator ShowUnlockAnimation(float gap,int index)
	{
		timer = Time.time;
		Vector3 originPos = lockobj.transform.position;
		// Runs for gap seconds. For the first 0.2 s the lock stays still. After that it jitters by
		// up to 0.008 units, on x and y at different sine rates.
		while(Time.time - timer <= gap)//抖动
		{
			if(Time.time - timer >= 0.2f)
			{
			Vector3 pos = Vector3.zero;
			pos.x = originPos.x+Mathf.Sin(Time.time*120)*0.008f;
			pos.y = originPos.y+Mathf.Sin(Time.time*150)*0.008f;
			lockobj.transform.position = pos;
			}
			yield return new WaitForSeconds(0.01f);
		}
		// Putting back the saved position undoes the jitter before the unlock frames start and the
		// chapter switches to its current look.
		lockobj.transform.position = originPos;
		unLockAnimation.gameObject.SetActive(true);
		StartCoroutine(PlayUnlockAnimation());
		ShowCurrentUnfinishedChapter(index);
	}
	



}
