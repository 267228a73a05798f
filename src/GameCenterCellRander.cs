/*
 * Fills one ad-list cell from an AdMission and handles its button. ShowInfo sets the name, the
 * reward text and a download or claim label, then loads the icon. It reads the icon from the image
 * store when the cached URL matches, and fetches it otherwise. ClickButton uses the same reward
 * rule to start a download or to ask the ad SDK to mark the reward drawn, and keeps the button
 * disabled until the reply comes back.
 */
using UnityEngine;
using DORVARA;
using DORVARA.AdSDK;
using System.Text;
using System;

public class GameCenterCellRander:DORVARATableViewCellRender
{
	//广告图标
	public UITexture appIcon;
	
	public UILabel nameLabel;
	
	public UILabel dictLabel;
	
	public UIButton downloadBtn;
	
	/// <summary>
	/// ShowInfo sets this field, so ClickButton needs a prior render.
	/// </summary>
	public AdMission missionItem;

    private static Action<string> mf;

	public override void RenderWithData(object data, int index)
	{
		AdMission mission = data as AdMission;
		if(mission != null)
		{
			ShowInfo(mission, index);
		}else
		{
			Debug.LogError("AdMission dModel is null");
		}
	}
	
	private void ShowInfo(AdMission item,int index)
	{
		this.missionItem = item;
		nameLabel.text = item.appName;
		
		dictLabel.text = item.reward != null ? item.reward.description : string.Empty;
		
		if(item.reward == null || item.drawStatus == 0)
		{
			downloadBtn.GetComponentInChildren<UILabel>().text = "立即下载";
		}else
		{
			downloadBtn.GetComponentInChildren<UILabel>().text = "领取奖励";
		}
		
		downloadBtn.isEnabled = true;
		// deal with image
        DORVARACache cache = DORVARACache.CreateCache;
        // The key is appId plus "_icon_url" and holds the URL of the icon last saved for that app.
        string cachedString = cache.GetKeyValue<string>(item.appId + "_icon_url");
        if (cachedString != item.appIconUrl)
        {
            // When the URL has changed, the stored image is dropped first. The cached URL is
            // written only on success, so a failed fetch is tried again on the next render.
            DORVARAImageFileService.DeleteAdImage(item.appIcon);
            DORVARAImageFileService.CreateURLImage(item.appIconUrl,item.appIcon,
			(response) =>{
                cache.SetKeyValue<string>(item.appId + "_icon_url", item.appIconUrl);
                cache.Synchronize();
				// The callback writes to this cell's texture only if the cell still shows this
				// app; a cell reused for another row keeps that row's icon.
				if(this.missionItem == item)
					appIcon.mainTexture = DORVARAImageFileService.ReadImage(item.appIcon);				
			},
			(msg) =>{
				Debug.Log(msg);
			}
			);
        }
		else
		{
			appIcon.mainTexture = DORVARAImageFileService.ReadImage(item.appIcon);
		}
	}
	
	public void ClickButton()
	{
		// The same rule as the button's label: no reward, or drawStatus 0, is a download.
		if(this.missionItem.reward == null || this.missionItem.drawStatus == 0)
		{
			downloadBtn.GetComponentInChildren<UILabel>().text = "下载中";
			downloadBtn.isEnabled = false;
            AdSdkUtil.AdDownload(this.missionItem.downLoadURL,this.missionItem.appName);
		}else
		{
            WindowManager.Instance.ShowLoading();
			downloadBtn.SetState(UIButtonColor.State.Disabled,true);
			downloadBtn.isEnabled = false;
            AdSDK adSDK = AdSDK.Instance;
			adSDK.UpdateDrawStatus(this.missionItem.appId,
			(status)=>{
				// Status 0 marks the reward as claimed and leaves the button disabled. Any other
				// status enables the button again for another try.
				if(status == 0)
				{
					downloadBtn.GetComponentInChildren<UILabel>().text = "已领取";
				}else
				{
					downloadBtn.SetState(UIButtonColor.State.Normal,true);
					downloadBtn.isEnabled = true;
				}
                WindowManager.Instance.CloseLoading();
			},
			(msg) =>
            {
                downloadBtn.SetState(UIButtonColor.State.Normal,true);
				downloadBtn.isEnabled = true;
                WindowManager.Instance.CloseLoading();
                Debug.Log(msg);
			}
			);
		}
	}
	
	public string DescriptionForReward(string appName,AdReward reward)
	{
		StringBuilder sbuilder = new StringBuilder("安装“");
		sbuilder.Append(appName);
		sbuilder.Append("”，奖励:宝石x");
		sbuilder.Append(GetRewardGold(reward.gold));
		
		return sbuilder.ToString();
	}
	
	public int GetRewardGold(float rmb)
	{
		// For example, 2.5 * 16 = 40 gems, and 1.3 * 16 = 20.8 floors to 20.
		return Mathf.FloorToInt(rmb * GetRMBRate());
	}

	public int GetRMBRate()
	{
		return 16;
	}
	
}
