/*
 * Describes one full-screen ad and keeps its image cached locally under a hashed name. Assigning
 * AdImageCacheName does not store the given text. Instead it hashes the text, and when the hash
 * differs from the name cached for this ad's Identifier, it deletes the old file and starts
 * downloading the new one.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using UnityEngine;

namespace  DORVARA.AdSDK
{
	public class BigAdInfo 
	{
		//广告名称
		public string AdName{ get; set;}

		//广告描述
		public string AdDesc { get; set; }

		//广告唯一标识
		public string Identifier { get; set; }

		//广告资源链接地址前缀
		public string BaseUrl { get; set; }

		//广告图片链接地址
		public string AdImageUrl { get; set; }

		//广告图片命名名称
		public string AdImageName { get; set; }

		//广告弹出链接
		public string ADJumpUrl { get; set; }

		private string _adImageCacheName;
		//广告图片本地命名
		public string AdImageCacheName {
			get{ return _adImageCacheName; }
			// Identifier, BaseUrl, AdImageUrl and AdImageName must already be set, since the cache
			// key, hash and download URL are built from them.
			set{ 
				CheckAdImageUpdrade( value );
			}
		}

		//其他相关数据
		public AdsAdditionalData AdditionalData { get; set; }

		//检查广告是否需要更新
		void CheckAdImageUpdrade( string imageName ){

			DORVARACache cache = DORVARACache.CreateCache;

			string imageCacheNameKey = "big_ad_image_" + Identifier;
			string HImageName = HashImageName( imageName );
			//当前缓存图片名称
			string currentImageName = cache.GetKeyValue<string> ( imageCacheNameKey );

			//缓存图片不存在或者md5不一致
			if(currentImageName != HImageName ) {

				//删除旧图片
				if( !string.IsNullOrEmpty( currentImageName ) ) {
					DORVARAImageFileService.DeleteAdImage( currentImageName );
				}

				DORVARAImageFileService.CreateURLImage(

					BaseUrl + AdImageUrl + AdImageName, HImageName,

					response => {
						//更新广告图片名称
						cache.SetKeyValue( imageCacheNameKey, HImageName );
						cache.Synchronize();
						LogUtil.LogWarning(" AD SDK - big Ad upgrade success, Ad_id = " + this.Identifier );
					},

					msg => {
						LogUtil.LogWarning(" AD SDK - big Ad upgrade error : " + msg );
				});
			}
			// Set right away, before any download finishes; AdShowController checks that the file
			// exists before showing it.
			_adImageCacheName = HImageName;
		}

		//获取 md5 加密的图片名称 name: image url
		string HashImageName( string name ){
			//url md5加密，得到图片名称，防止图片重复请求
			string md5Name = AdSdkUtil.GetMD5 ( "big_ad_image_name_" + name + Identifier);
			md5Name += ".jpg";
			return md5Name;
		}

	}

	public class AdsAdditionalData
	{
        public string ItunesId { get; set;}
	}

}
