/*
 * Plays the opening animation scene and hands off to the "Menu" scene. At start it begins loading
 * Menu in the background with activation held back. In parallel, ApplicationSetup.Initialize runs
 * a callback that picks an offline or online payment service from Config, initialises
 * PaymentManager with it, and then initialises MtaUtil with the device UUID. PlaySound,
 * ShowBeginAnimationText and ShowMenuUI switch on sound and UI pieces when they are called. A
 * Fire1 press or a GotoMenuScene call then finishes the held load.
 */
using UnityEngine;
using System.Collections;
using DORVARA;

public class BeginAnimationController : MonoBehaviour {

		public GameObject BeginAnimationText;

		public GameObject MenuUI;

		/// <summary>
		/// Handle of the background Menu load; while it is set, GotoMenuScene only releases
		/// activation instead of loading the scene a second time.
		/// </summary>
		private AsyncOperation _preload;

		private AudioSource  source;

		void  Awake()
		{

				this.source = gameObject.transform.GetComponent<AudioSource>();

		}

		private  void Start()
		{
			        
		     // The load starts before setup so Menu can stream in while setup and the intro run.
		     StartLoading1();
            

         ApplicationSetup.Initialize(
            () => {

						DORVARA.Payment.IPaymentService service;
						
						// Offline mode pairs the offline service with OfflinePaymentConfig;
						// otherwise the UUID and short version go to the online service with
						// PaymentConfig.
						if(DORVARA.Config.shareInstance.UseOfflineUniyPay)
						{
						   service = new DORVARA.Payment.Services.TencentOfflinePayService("offline", ProjectConfig.TencentOfflinePayOfferId, ProjectConfig.TencentOfflinePayGameName);

						   DORVARA.Payment.PaymentManager.Initialize(new OfflinePaymentConfig(), service);
						   
						}
						else
						{
						      service = new DORVARA.Payment.Services.TencentPayService ("QQ", GlobalGameManager.Instance.UUID, DORVARA.Config.ShortVersion());
						        
						      DORVARA.Payment.PaymentManager.Initialize(new PaymentConfig(), service);
						}
						       
						DORVARA.MtaUtil.InitMta(GlobalGameManager.Instance.UUID);
				});

        }

		void  Update()
		{
				if (Input.GetButtonDown("Fire1"))
				{
       
					 GotoMenuScene();
				}

		}


		public void  PlaySound()
		{       
				// Mute mode also zeroes the global NGUI sound volume, so other UI sounds follow
				// the same setting as this source.
				if (GlobalGameManager.Instance.IsMuteMode)
				{
						source.mute = true;
						NGUITools.soundVolume = 0f;
				}
				else
				{
						source.mute = false;
						NGUITools.soundVolume = 1f;
						source.volume = 1f;
				}

				source.enabled = true;

				source.Play(); 

		}

		public void  ShowBeginAnimationText()
		{    

			BeginAnimationText.SetActive(true);

		}

		public void ShowMenuUI()
		{

			MenuUI.SetActive(true);
		}

		public void  GotoMenuScene()
		{
		     
		     // With no preload handle the scene is loaded synchronously; otherwise setting
		     // allowSceneActivation lets the held load finish and switch scenes.
		     if (this._preload == null)
		     {
           Debug.Log(" Directly to load the menu scene ");

		           Application.LoadLevel("Menu");
					      
		     }
		     else
		     {
							 
           Debug.Log(" Preload menu scene ");

					 _preload.allowSceneActivation = true;
					       
		     }

        
        }

		void  StartLoading1()
		{
						_preload = Application.LoadLevelAsync("Menu");

						// Holding activation keeps the loaded scene from replacing this one until
						// GotoMenuScene releases it.
						_preload.allowSceneActivation = false;

		}

		/// <summary>
		/// Coroutine form that loads Menu, steps a displayed counter toward the load progress one
		/// frame at a time, and activates the scene once progress reaches 0.9, the point where
		/// Unity parks a load held with allowSceneActivation false.
		/// </summary>
		IEnumerator  StartLoading()
		{

				int displayProgress = 0;

				int toProgress = 0;

				_preload = Application.LoadLevelAsync("Menu");

				_preload.allowSceneActivation = false;

				while (_preload.progress < 0.9f)
				{
						toProgress = ((int)_preload.progress * 100);
						while (displayProgress < toProgress)
						{
								++displayProgress;
								yield return new WaitForEndOfFrame();
						}
				}    

				_preload.allowSceneActivation = true;

	    }


       
}
