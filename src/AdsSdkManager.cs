/*
 * Wraps the ad SDK singleton behind static state that gates and times a full-screen table screen
 * ad. A blacklist check comes first, and only when the device is not blacklisted does it
 * initialize the ad. The init success callback marks init as finished and creates a new GameObject
 * carrying a controller whose per-frame Update re-shows the ad on an interval. ShowTableScreenAd
 * drives the AdShowController found on adSdkPrefab, and the close handler hides the prefab and
 * restarts the interval timer.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using UnityEngine;
using DORVARA;
using DORVARA.AdSDK;

public class AdsSdkManager
{
	public static GameObject adSdkPrefab;

	/// <summary>
	/// Seconds between automatic shows; zero or less turns automatic showing off.
	/// </summary>
	private static int _showAdInterval = 0;

	private static bool _isInitTableScreenAdFinish = false;
	private static bool _isNetworkConnectionNormal = false;

	private static float _preShowAdTime;

	private static DORVARA.AdSDK.AdSDK _adSDK;
	/// <summary>
	/// Starts true, so ShowTableScreenAd refuses to show until CheckWhetherInBlackList reports
	/// false.
	/// </summary>
	private static bool _isBlackList = true;

	private static int _showAdTimes;

	public static bool IsShowTableScreen{ get; set; }

    public static int ShowAdInterval { 
		get{ return _showAdInterval; } 
		set{ _showAdInterval = value; }
	}

	public static bool IsInitTableScreenAdFinish{
		get{ return _isInitTableScreenAdFinish; }
	}

	public static bool IsNetworkConnectionNormal{
		get{ return _isNetworkConnectionNormal; }
	}
		
    private class AdsSdkManagerController : MonoBehaviour
    {
		void Start(){
			//注册关闭表格全屏广告消息
			NotificationCenter.DefaultCenter.AddObserver( this, NotificationManager.Notification_CloseTableScreen );
		}

		void Update(){

			// Example: with an interval of 30 and the last show at 10 s, the first frame after 40
			// s shows the ad again and moves the timer to now.
			if ( _showAdInterval > 0 && Time.time - _preShowAdTime > _showAdInterval && _isInitTableScreenAdFinish) {
				_preShowAdTime = Time.time;
				AdsSdkManager.ShowTableScreenAd ();
			}
		}

		//关闭表格全屏广告消息 观察者
		public void NotofocationCloseTableScreen()
		{
			// Restarting the timer here makes the interval count from when the ad was closed.
			// Clearing IsShowTableScreen lets the next ShowTableScreenAd pass its guard.
			_preShowAdTime = Time.time;
			adSdkPrefab.SetActive( false );
			//是否展示恢复
            if (IsShowTableScreen)
            {
                IsShowTableScreen = false;
            }

			LogUtil.Log( "AD SDK NotificationCenter Observer => Close table screen " );
		}
    }

	/* 配置广广告工具类  adSdkConfigs */
	private static void AdSdkConfigs(){

		// Fetches the SDK instance once; later calls return early.
		if( _adSDK == null ) {	
			_adSDK = DORVARA.AdSDK.AdSDK.Instance;
		}else {
			return;
		}

	}


    //调用接口，初始化各种广告检测
	public static void InitAds( int interval = 0 ) {

	
		AdSdkConfigs();

        _showAdInterval = interval;

 		_adSDK.InitTableScreenAd (

 			tableScreenList => { 
				_isInitTableScreenAdFinish = true;
				_isNetworkConnectionNormal = true;

				// Created only in the success callback, so the interval timer never runs before
				// the ad has initialized.
				GameObject adSdkControllerObject = new GameObject( "External<AdsSdkManager>" );
				adSdkControllerObject.AddComponent<AdsSdkManagerController>();
	 		},

			msg =>{
			LogUtil.Log( " AD SDK - The network connection is normal ");
			_isInitTableScreenAdFinish = false;
			}
		);
		_isInitTableScreenAdFinish = false;
	}

	//在黑名单的手机不会出广告
	public static void IsBlackList( int interval = 0 ){

		AdSdkConfigs ();

		_adSDK.CheckWhetherInBlackList( isBlack => {
			_isBlackList = isBlack;
			if(isBlack == false)
			{
				InitAds( interval );
			}
		}, msg =>{
			LogUtil.Log( " AD SDK - the ad in black list => " + msg );
		});
	}

    //调用接口显示表格全屏
    public static void ShowTableScreenAd( )
	{
		// adSdkPrefab must be assigned before this passes, since its AdShowController does the
		// actual display.
		if (_isInitTableScreenAdFinish && !_isBlackList && !IsShowTableScreen) {

			AdShowController showAdControll = 
				adSdkPrefab.transform.GetComponent< AdShowController >();
			showAdControll.ShowTableScreenAd();
			IsShowTableScreen = true;
			LogUtil.Log( "AD SDK show table screen " );
				
		} else{
			LogUtil.LogWarning( "AD SDK TableScreenAd No initialization is complete, or Ad allready show, can't show the AD  " );
		}
	}
}
