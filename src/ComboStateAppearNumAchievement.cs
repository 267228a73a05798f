/*
 * Counts appearances of one target combo state and reports the achievement once the required
 * number is reached. The count is kept either in this instance or as progress stored through
 * ChapterManager. The handler is added to the hub's combo-appearance delegate and removes itself
 * on success.
 */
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
	/// comboState is the combo state to match and appearNum is how many times it must appear.
	/// inOneGame true counts in this instance, false uses stored progress.
	/// </summary>
	public ComboStateAppearNumAchievement(int id, int achieveid, int comboState, int appearNum, bool inOneGame)
	{
		chapterId = id;
		achieveId = achieveid;
		targetComboState = comboState;
		targerComboStateNum = appearNum;
		isInOneGame = inOneGame;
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

	/// <summary>
	/// With appearNum 3, the third matching event brings count to 3, triggers success and resets
	/// count to 0.
	/// </summary>
	private void CheckAppearNumByCurrentChapter()
	{
		count++;
		if (count >= targerComboStateNum) {
			OnSucceedHandler ();
			count = 0;
		}
	}

	private void CheckAppearNumBycumulation()
	{
		// Progress is updated before it is read back, so the comparison sees whatever this call
		// stored.
		ChapterManager.GetInstance ().SetAchieveProcessInfo(chapterId, achieveId);

		if (ChapterManager.GetInstance ().GetAchieveProcessInfo (chapterId, achieveId) >= targerComboStateNum) {
			OnSucceedHandler ();
		}
	}


	private void OnSucceedHandler()
	{
		Debug.Log ("succs  achieve 1!!!!!!");
		Debug.Log ("achieveId  " + achieveId);

		// Unsubscribes the handler of the object stored in EventDict under this achievement id, so
		// no further events reach it, and then queues the success message.
		ChapterManager.GetInstance ().achievementEvent.OnComboStateAppearNumCheck -= (ChapterManager.GetInstance ().EventDict [achieveId] as ComboStateAppearNumAchievement).ComboStateAppearNumHandler;
		ChapterManager.GetInstance().AddSuccsedAchieveMessage(achieveId);
	}
}
