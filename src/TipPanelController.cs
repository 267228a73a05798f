/*
 * Shows and hides a panel that offers a share action and an item purchase. A successful share
 * notifies the global game manager, updates the share button and hides the panel, while a failed
 * share is only logged. A purchase shows a loading overlay and looks up one configured item before
 * calling the payment manager. On success it records the item, broadcasts a refresh notification,
 * reports the event, opens the gift package panel and hides this one; on error it closes the
 * overlay and logs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DORVARA.Payment;
using DORVARA;

public class TipPanelController : MonoBehaviour {

	public AudioClip BuySuccesSound;
	public UIButton ShareButton;

	/// <summary>
	/// Activating the GameObject is what makes the panel visible; TurnOff reverses it.
	/// </summary>
	public void SHowTipPanel(){
		gameObject.SetActive (true);
	}

	public void TurnOff(){
		gameObject.SetActive (false);
	}

	#region 微信分享
	public void ShareToWxForRecoveringPower()
	{
		string content_message = "前方高能！神经病能量将席卷全球！！！";
		// The first callback runs after a successful share and the second receives the failure
		// message, so only success changes any state.
		MessageShare.ShareMessageWithCallBack(content_message, () =>            
		{  
			GlobalGameManager.Instance.WeiXinShare();  
			// This may already hide the panel when power is full; the TurnOff after it then
			// changes nothing.
			UpdateShareButtonState();
			TurnOff();
		}, (string msg) =>
		{
			Debug.LogError(" share WeiXin: " + msg);

		}); 
	}
	#endregion

	#region 物品购买
	public void BuyItems()
	{
	}

	private void Buy(){
		WindowManager.Instance.ShowLoading();

		IItemIds myitems = ItemConfigSwitchPlatform.Instance.ItemIds;
		List<ItemInfo> iteminfoHashtable = myitems.GetItemInfo();
		
		// Picks the entry whose ItemId equals the platform's ItemId5.
		ItemInfo itemToBuy = iteminfoHashtable.Find(info =>
		                                            info.ItemId == ItemConfigSwitchPlatform.Instance.ItemIds.ItemId5);
		
		LogUtil.Log("Buy Item ID: " + itemToBuy.ItemId);

		PaymentManager.Instance.BuyItem(itemToBuy.ItemId, item =>
		                     {
			// Both callbacks close the loading overlay opened before the request, so it ends
			// whatever the outcome.
			WindowManager.Instance.CloseLoading();
			NGUITools.PlaySound(BuySuccesSound);
			ItemStatusMannager.Instance.BuyItem(itemToBuy);
			
			// The purchased id travels under the "itemId" key so listeners know which entry to
			// refresh.
			Hashtable obj =new Hashtable();
			obj["itemId"] = itemToBuy.ItemId;
			NotificationCenter.DefaultCenter.PostNotification(this,ItemStatusMannager.NOTIFICATION_TABLE_VIEW_REFLESH,obj);
		
			Debug.Log(item.Title + " buy success!");
			MtaUtilExt.MtaBuyGoodsEventReport("BuyGoods",itemToBuy.ItemBaseInfo.Amount,itemToBuy.ItemId);
			
			GameObject obje= GlobalGameManager.Instance.LoadGiftPackagePanelPrefab();
			obje.SetActive(true);
			TurnOff();
		},
		                     msg =>
		                     {
			WindowManager.Instance.CloseLoading();
			Debug.LogError(itemToBuy.ItemBaseInfo.Title + " buy error:" + msg);
			
		});
	}

	/// <summary>
	/// Runs the same steps as Buy's success callback at once, with no payment request.
	/// </summary>
	private void TestBuy(){
		WindowManager.Instance.ShowLoading();
		
		IItemIds myitems = ItemConfigSwitchPlatform.Instance.ItemIds;
		List<ItemInfo> iteminfoHashtable = myitems.GetItemInfo();
		
		ItemInfo itemToBuy = iteminfoHashtable.Find(info =>
		                                            info.ItemId == ItemConfigSwitchPlatform.Instance.ItemIds.ItemId5);
		LogUtil.Log("Buy Item ID: " + itemToBuy.ItemId);

		WindowManager.Instance.CloseLoading();
		NGUITools.PlaySound(BuySuccesSound);
		ItemStatusMannager.Instance.BuyItem(itemToBuy);
		
		Hashtable obj =new Hashtable();
		obj["itemId"] = itemToBuy.ItemId;
		NotificationCenter.DefaultCenter.PostNotification(this,ItemStatusMannager.NOTIFICATION_TABLE_VIEW_REFLESH,obj);
		
		MtaUtilExt.MtaBuyGoodsEventReport("BuyGoods",itemToBuy.ItemBaseInfo.Amount,itemToBuy.ItemId);
		
		GameObject obje= GlobalGameManager.Instance.LoadGiftPackagePanelPrefab();
		obje.SetActive(true);
		TurnOff();
	}
	#endregion

	#region 分享按钮UI
	private void UpdateShareButtonState()
	{
		// Full power disables the share button and hides the panel; otherwise the button is
		// re-enabled.
		if(PowerManager.Instance.IsFullPower){
			ShareButton.isEnabled = false;
			TurnOff();
		}else{
			ShareButton.isEnabled = true;
		}
	}
	#endregion

}
