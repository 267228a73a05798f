using UnityEngine;

/// <summary>
/// The shop scene: a table of the items of the current item table, reloaded when a purchase posts
/// the table view refresh.
/// </summary>
public class ShopController : MonoBehaviour
{
	public DORVARATableViewController tableViewController;

	void Start ()
	{
		NotificationCenter.DefaultCenter.AddObserver (this, ItemStatusMannager.NOTIFICATION_TABLE_VIEW_REFLESH);
		tableViewController.dataSource.SetData (ItemConfigSwitchPlatform.Instance.ItemIds.GetItemInfo ());
	}

	void HandleTableViewReflesh ()
	{
		tableViewController.Reload ();
	}

	public void BackToMenu ()
	{
		Application.LoadLevel ("Menu");
	}
}
