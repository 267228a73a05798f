/*
 * String names for NotificationCenter messages and keys into their data dictionaries. Each
 * notification name equals a handler method name that GameLogicManager registers. The landing keys
 * match what its landing handler reads, where a present height marks a cat that stayed on the
 * tower.
 */
using UnityEngine;

public class GameLogicNotifications
{

	public const string CAT_FINISH_JUMP_NOTIFICATION = "CatLandFinishNotificationHandler";
	public const string kCatFinishJumpNotification_CatHeight = "height";
	public const string kCatFinishJumpNotification_Score = "score";
	public const string kCatFinishJumpNotification_IsCombo = "isCombo";
	public const string kCatFinishJumpNotification_IsLandSucc = "land_succ";
	public const string kCatFinishJumpNotification_CatType = "cat_type";
	public const string kCatFinishJumpNotification_CatObject = "cat";


    public const string COMBO_PROGRESS_OVER_NOTIFICATION = "ComboProgressOverNotificationHandler";

    public const string READY_FOR_REWARD_CATS_NOTIFICATION = "ReadyForRewardCatsNotificationhandler";
    public const string CAT_REWARD_FINISH_NOTIFICATION = "CatRewardFinishNotificationHandler";
    
    public const string WILL_REWARD_A_CAT_NOTIFICATION = "WillRewardACatNotificationHandler";

    public const string kWillRewardACatNotification_CatIndex = "index";

    public const string GAME_OVER_NOTIFICATION = "GameOverNotificationHandler";

}
