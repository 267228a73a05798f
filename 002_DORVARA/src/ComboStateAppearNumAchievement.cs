using UnityEngine;

public class ComboStateAppearNumAchievement
{
	private int chapterId;
	private int achieveId;
	private int targetComboState;
	private int targerComboStateNum;
	private int count;
	private bool isInOneGame;

	/// <summary>
	/// p0 is the combo state to match and p1 is how many times it must appear. p2 true counts in
	/// this instance, false uses stored progress.
	/// </summary>
	public ComboStateAppearNumAchievement(int id, int achieveid, int p0, int p1, bool p2)
	{
		chapterId = id;
		achieveId = achieveid;
		targetComboState = p0;
		targerComboStateNum = p1;
		isInOneGame = p2;
	}

	public void ComboStateAppearNumHandler(object sender, ComboStateAppearNumEventArgs  e)
	{
		if (e.comboState == targetComboState) {
			if(isInOneGame == true)
			{
				CheckAppearNumByCurrentChapter ();
			}else
			{
				CheckAppearNumBycumulation();
			}
		} else
		Debug.Log ("fail 1!!!!!!");
	}

	private void CheckAppearNumByCurrentChapter()
	{
		// Only kept in this instance. It resets to 0 after success.
		count++;
		if (count >= targerComboStateNum) {
			OnSucceedHandler ();
			count = 0;
		}
	}

	private void CheckAppearNumBycumulation()
	{
		// Progress is set before it is read, so this appearance counts toward the total.
		ChapterManager.GetInstance ().SetAchieveProcessInfo(chapterId, achieveId);

		if (ChapterManager.GetInstance ().GetAchieveProcessInfo (chapterId, achieveId) >= targerComboStateNum) {
			OnSucceedHandler ();
		}
	}


	private void OnSucceedHandler()
	{
		Debug.Log ("succs  achieve 1!!!!!!");
		Debug.Log ("achieveId  " + achieveId);

		// Only unregisters if EventDict[achieveId] holds this same instance.
		ChapterManager.GetInstance ().achievementEvent.OnComboStateAppearNumCheck -= (ChapterManager.GetInstance ().EventDict [achieveId] as ComboStateAppearNumAchievement).ComboStateAppearNumHandler;
		ChapterManager.GetInstance().AddSuccsedAchieveMessage(achieveId);
	}
}
