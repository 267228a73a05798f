/*
 * Downloads ad images over HTTP into the SDK cache folder, then loads, checks for or deletes them
 * by file name. Every public method passes its name through GetFilePath, so a name given to
 * CreateURLImage is the same one ReadImage, imgExists and DeleteAdImage need.
 */
using UnityEngine;
using System;
using System.IO;
using DORVARA;
using DORVARA.AdSDK;

	/// <summary>
	/// Image file service.
	/// </summary>

	public class DORVARAImageFileService
	{

		// construction 
		public DORVARAImageFileService ()
		{

		}

	
		private static string GetFilePath (string fileName)
		{
			return System.IO.Path.Combine (AdSdkUtil.CacheFilePath, fileName);
		}
		/// <summary>
		/// Creates the UR limage.
		/// </summary>
		/// <returns>The UR limage.</returns>
		/// <param name="url">URL.</param>
		public static void CreateURLImage (string url, string imageName, Action<HttpResponse> successAction, Action<string> failAction)
		{
			HttpService www = new HttpService ();
			www.Request (url, null, "GET", (HttpResponse response) => {
				try {
					if (response.Data != null) {
						// If a file with this name already exists, createImgFile returns false
						// without overwriting it, yet successAction still runs with the older file
						// left in place.
						DORVARAFile.createImgFile ( GetFilePath ( imageName), response.Data);
						LogUtil.Log (" AD SDK - image write success ");
						successAction (response);
					} else {
						LogUtil.LogWarning ("Loading Image From Remote Error!");
						LogUtil.LogError (" AD SDK - The url to access failure, there is no image data ");
					}
				
				} catch (NullReferenceException e) {
					LogUtil.LogError (" AD SDK - Picture write failure . systemError : " + e.Message);
				}
				
			}, (string msg, Exception ex) => {
				failAction (msg); 
				LogUtil.LogError (" AD SDK - image write failure ");
				return;
			}, timeoutSeconds: 10); 
		}
		
		/// <summary>
		/// Deletes the ad image.
		/// </summary>
		/// <param name="imageName">Image name.</param>
		public static void DeleteAdImage (string imageName)
		{ 
			DORVARAFile.deleteImgFile (GetFilePath (imageName));
		}
		/// <summary>
		/// Reads the image.
		/// </summary>
		/// <returns>The image.</returns>
		/// <param name="name">Name.</param>
		public static Texture2D ReadImage (string name)
		{

			LogUtil.Log (" AD SDK Load Big Ad Image name = " + name);
			// LoadImage resizes the texture to the decoded image, so the 500x500 starting size
			// does not cap the result.
			Texture2D texture2d = new Texture2D (500, 500);
			// ReadAllBytes throws when the file is missing, so callers can check imgExists before
			// reading.
			byte[] readBinary = System.IO.File.ReadAllBytes (GetFilePath (name));
			texture2d.LoadImage (readBinary);
			return texture2d;
		}
		public static bool imgExists (string fileName)
		{
			return DORVARAFile.FileExists (GetFilePath (fileName));
		}
	
	}
