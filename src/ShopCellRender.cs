/*
 * Fills one shop row through the buy logic for its item id, and buys that item on a tap; a
 * successful purchase marks the item bought and posts the table view refresh with the item's id.
 */
using System.Collections;
using UnityEngine;
using DORVARA.Payment;

/// <summary>
/// Table cell for one shop item: its buy logic fills the row, and a tap on the row buys the item.
/// </summary>
public class ShopCellRender : DORVARATableViewCellRender
{
	public UISprite cellBg;

	public UISprite icon;

	public UILabel nameLabel;

	public UILabel dictLabel;

	/// <summary>
	/// Kept from the last RenderWithData call; OnClick buys this item.
	/// </summary>
	private ItemInfo itemInfo;

	public override void RenderWithData (object data, int index)
	{
		itemInfo = data as ItemInfo;
		ShopCellModel cell = new ShopCellModel ();
		cell.CellObject = gameObject;
		cell.CellBg = cellBg;
		cell.Icon = icon;
		cell.NameLabel = nameLabel;
		cell.DictLabel = dictLabel;
		// The buy logic made for this item id fills the row's sprites and labels from the model.
		new ItemFactory ().CreateItemBuyLogic (itemInfo.ItemId).CellRender (cell);
	}

	void OnClick ()
	{
		WindowManager.Instance.ShowLoading ();
		PaymentManager.Instance.BuyItem (itemInfo.ItemId, item =>
		{
			// The loading view shown by OnClick is closed on success here and on failure below.
			WindowManager.Instance.CloseLoading ();
			ItemStatusMannager.Instance.BuyItem (itemInfo);
			Hashtable obj = new Hashtable ();
			obj ["itemId"] = itemInfo.ItemId;
			NotificationCenter.DefaultCenter.PostNotification (this, ItemStatusMannager.NOTIFICATION_TABLE_VIEW_REFLESH, obj);
			Debug.Log (item.Title + " buy success!");
			MtaUtilExt.MtaBuyGoodsEventReport ("BuyGoods", itemInfo.ItemBaseInfo.Amount, itemInfo.ItemId);
		},
		msg =>
		{
			WindowManager.Instance.CloseLoading ();
			Debug.LogError (itemInfo.ItemBaseInfo.Title + " buy error:" + msg);
		});
	}
}
