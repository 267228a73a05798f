/*
 * Reports a height achievement the first time a completion height reaches the target, then removes
 * its handler from the hub.
 */
using UnityEngine;

public class CompleteTargetHeightAchievement
{
	private int chapterId;
	private int achieveId;
	private float targerHeight;
	public CompleteTargetHeightAchievement(int id, int achieveid, float height)
	{
		chapterId = id;
		achieveId = achieveid;
		targerHeight = height;
	}
	public void CompleteTargetHeightHandler(object sender, CompleteTargetHeightEventArgs e)
	{
		// The test is inclusive: with a target of 10, a height of 10 succeeds, while 9.9 logs a
		// failure.
		if (e.Height >= targerHeight) {
			Debug.Log ("succs  achieve 0!!!!!!");
			Debug.Log ("achieveId  " + achieveId);

			ChapterManager.GetInstance ().achievementEvent.OnCompleteTargetHeightCheck -= (ChapterManager.GetInstance ().EventDict [achieveId] as CompleteTargetHeightAchievement).CompleteTargetHeightHandler;
			ChapterManager.GetInstance().AddSuccsedAchieveMessage(achieveId);

		} else
			Debug.Log ("fail 0!!!!!!");
	}
}
