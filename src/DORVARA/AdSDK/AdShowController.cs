/*
 * Displays a full-screen image ad as a sprite seen through a dedicated orthographic camera, with
 * IMGUI buttons laid over it for closing, following the ad and clicking the background. InitAd
 * pulls the current BigAdInfo, loads its cached image into the SpriteRenderer and sizes it; OnGUI
 * then places its hit areas from the same sprite size and scale. Closing refreshes the ad data,
 * posts the close notification, preloads the next ad and hides this object.
 */
using UnityEngine;

using UniExtensions;

using System.Collections;
using System;
using DORVARA;
namespace DORVARA.AdSDK
{
    public class AdShowController : MonoBehaviour
    {
        public Camera adCamera;
        public GameObject testObject;
        public Texture buttonImg;
        public GameObject adImage;

        /// <summary>
        /// When false, InitAd loads nothing and the view stays hidden.
        /// </summary>
        private bool _isFullScreenAd = true;

        private SpriteRenderer _spriteRenderer;
        private float _imgRectX  ;
        private float _imgRectY  ;
        private float _imgScale ;
        private BigAdInfo _bigadInfo ;
        /// <summary>
        /// True only after InitAd has built a sprite from the cached image; ShowTableScreenAd uses
        /// it to skip reloading.
        /// </summary>
        private bool _isLoadedInit = false;

        public System.Action<BigAdInfo> CustomTableScreenAdJump;
        public System.Action CloseTableScreenAdCallBack;

        public bool IsFullScreenAd
        {
            get{ return _isFullScreenAd;}
            set{ _isFullScreenAd = value;}
        }

        void Start()
        {
            // Half the screen height divided by 100 makes one world unit cover 100 pixels,
            // matching Sprite.Create's default of 100 pixels per unit, so the sprite's on-screen
            // size is its pixel size times its scale; a 1080-pixel-high screen gives 5.4.
            adCamera.orthographicSize = Mathf.Floor(Screen.height) / 2.0f / 100;
            _spriteRenderer = this.adImage.transform.GetComponent<SpriteRenderer>();
            //注册表格全屏广告显示消息,消息由广告数据获取成功发出
            NotificationCenter.DefaultCenter.AddObserver( this, NotificationManager.Notification_ShowTableScreenAd );
            // Hides the view at startup unless an ad was loaded before Start ran.
            if (!_isLoadedInit) {
                this.gameObject.SetActive (false);
                LogUtil.LogWarning(" AD SDK - adInfo Data is not init, the hidden advertising view ");
            }
        }

        void Update()
        {

        }


        public void ShowTableScreenAd(){

            // An ad already prepared, for example by the preload in CloseAdRefresh, is shown
            // without reloading.
            if (_isLoadedInit) {
                LogUtil.Log (" AD SDK table Screen is show ");
                this.gameObject.SetActive (true);
                return;
            }

            if (this.InitAd ()) {     
                LogUtil.Log (" AD SDK table Screen is show ");
                this.gameObject.SetActive (true);
            }
        }

        void OnGUI()
        {
            // 创建一个围绕中心的矩形
            Rect rectTex = new Rect ();
            // Covers the sprite as drawn: its pixel size times the scale from
            // SetTheImageProprotion, centered on the screen.
            rectTex.size =new Vector2(_imgRectX*_imgScale, _imgRectY*_imgScale);
            rectTex.center = new Vector2(Mathf.Floor(Screen.width)/2, Mathf.Floor(Screen.height) / 2);


            // Puts the 80-pixel close button's corner 25 pixels left of the image's right edge and
            // 20 pixels above its top edge.
            float offSetX = rectTex.center.x + (rectTex.size.x/2) - 25;
            float offSetY = rectTex.center.y - (rectTex.size.y/2) -20;

            // Buttons are tested in order: close button, image, then the full-screen background. A
            // click is taken by the first one it hits, so the background only gets clicks that
            // miss the other two.
            GUI.depth = 0;

            //make a close button   广告叉叉按钮
            if (GUI.Button(new Rect(offSetX, offSetY, 80, 80), buttonImg, GUIStyle.none))
            {
                // Clears the current input so the click does not also reach the game beneath the
                // ad.
                Input.ResetInputAxes ();
                CloseAdRefresh();
                LogUtil.Log(" AD_SDK - close the AD ");
            }


            //click image redirect to url 点击图片弹出url(在安卓上弹出视图) ,
            //在web上出现图片打开, 关闭广告界面，刷新广告内容

            GUI.BeginGroup(new Rect(0, 0, Screen.width, Screen.height));
            if (GUI.Button (rectTex, string.Empty, GUIStyle.none)) {
                //vaild touch press mouse
                Input.ResetInputAxes ();
                // Without a custom handler the SDK opens the ad's jump URL itself; with one, the
                // whole BigAdInfo is handed over instead.
                if (CustomTableScreenAdJump == null) {
                    AdSdkUtil.AdDownload (_bigadInfo.ADJumpUrl, _bigadInfo.AdName);
                } else {
                    CustomTableScreenAdJump (_bigadInfo);
                }
                this.CloseAdRefresh ();
                LogUtil.Log (" AD_SDK - Pop-up url and close the AD ");

            }


            //did not touch image close ad page
            if (GUI.Button(new Rect(0,0, Screen.width, Screen.height), string.Empty, GUIStyle.none))
            {
                // Background clicks toggle testObject and leave the ad open.
                testObject.SetActive(!testObject.activeSelf);
                Input.ResetInputAxes ();
                LogUtil.Log(" AD_SDK - Click background ");

            }

            GUI.EndGroup();
        }
            

        /// <summary>
        /// Refreshes the ad data before InitAd so the preload picks up the next ad. InitAd may
        /// already hide the view on failure, and the final SetActive hides it in every case.
        /// </summary>
        private void CloseAdRefresh(){
            BigAdInfoData infoData = BigAdInfoData.Inctance;
            infoData.refreshAdInfo ();

            //发出关闭表格界面的消息
            NotificationCenter.DefaultCenter.PostNotification(this,NotificationManager.Notification_CloseTableScreen);

            this.InitAd (); //banner refresh requester 准备下一次刷新
            if (CloseTableScreenAdCallBack != null) {//call back to close table screen ad
                CloseTableScreenAdCallBack ();
            }

            this.gameObject.SetActive (false);
        }

        IEnumerator CloseAd(){
            // Waits a hundredth of a second before hiding the view.
            yield return new WaitForSeconds(0.01f);
            this.gameObject.SetActive (false);
        }


     public bool InitAd(){
            
            // Each failure path hides the view, clears the loaded flag and returns false, so
            // callers only activate the view on true.
            if(_isFullScreenAd){

            BigAdInfoData infoData = BigAdInfoData.Inctance;
            _bigadInfo = infoData.CurrentAdInfo();

                if (_bigadInfo == null) {
                    this.gameObject.SetActive (false);
                    LogUtil.LogWarning (" AD SDK - adInfo Data is null, the hidden advertising view ");
                    _isLoadedInit = false;
                    return false;
                }

                // The image may still be downloading, since BigAdInfo starts the download without
                // waiting; until the file exists, nothing is shown.
                if( !DORVARAImageFileService.imgExists(_bigadInfo.AdImageCacheName) ){
                    this.gameObject.SetActive (false);
                    LogUtil.LogWarning( " AD SDK - Image is not loaded, cannot display ");
                    _isLoadedInit = false;
                    return false;

                }

                Texture2D adImageCache =  DORVARAImageFileService.ReadImage(_bigadInfo.AdImageCacheName);

                Rect rect = new Rect(0, 0, adImageCache.width, adImageCache.height);

                // A centered pivot keeps the sprite centered on its transform when scaled.
                Vector2 pivot = new Vector2(0.5f, 0.5f);
                _spriteRenderer.sprite = Sprite.Create(adImageCache, rect, pivot);

                adImage.transform.localScale = SetTheImageProprotion();

                _imgRectX = _spriteRenderer.sprite.rect.size.x;
                _imgRectY = _spriteRenderer.sprite.rect.size.y;
                _isLoadedInit = true;

                return true;
            }
            _isLoadedInit = false;
            return false;
        }

        Vector3 SetTheImageProprotion(){

            // Fits the image inside 80% of the screen at its own aspect ratio with one uniform
            // scale. Example: on 1920×1080 the box is 1536×864. A 1000×500 image is 768 high at
            // full width, which fits, so the scale is 1.536. A 1000×800 image would be 1228 high,
            // too tall, so the height-based 1.08 is used.
            Vector3 scale = Vector3.one;
            Texture2D imgoTexture =  _spriteRenderer.sprite.texture;
            int imgWidth = imgoTexture.width;
            int ingHeight = imgoTexture.height;

            float imgFactor = 0.8f;
            float screenImgW = Screen.width * imgFactor;
            float screenImgH = Screen.height * imgFactor;

            float hScale = Mathf.Floor( screenImgW ) / Mathf.Floor(imgWidth);
            float wScale = Mathf.Floor( screenImgH ) / Mathf.Floor(ingHeight);  

            float imgRatios = Mathf.Floor(imgWidth) / Mathf.Floor(ingHeight);

            float imgOrLength = screenImgW;
            float imgChangeLength = Mathf.FloorToInt(imgOrLength / imgRatios);

            float widthScale = scale.x * hScale;

            // out of height boundary
            if (imgChangeLength > screenImgH) {

                widthScale = scale.y * wScale; 
                imgChangeLength = screenImgH;
                imgOrLength = imgChangeLength / imgRatios;

                LogUtil.Log("AD_SDK - ad image rate is versa = true ");
            }

            LogUtil.Log("AD_SDK - ad image widthScale = " + widthScale);
            scale.x = widthScale;
            scale.y = widthScale;

            // Kept for OnGUI so the clickable rectangle matches the scaled sprite.
            _imgScale = widthScale;

            return scale;
        }
    }
}
