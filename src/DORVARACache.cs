using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using MiniJSON;
using DORVARA;


	/// <summary>
	/// Ad SDK cache.
	/// </summary>
	public class DORVARACache  {

		/// <summary>
		/// Shared instance created by the static constructor. It loads AD_SDK_JSON from
		/// AdSdkUtil.CacheFilePath.
		/// </summary>
		private static DORVARACache Cache ;
	
		/// <summary>
		/// The json string.
		/// </summary>
		private string jsonString;
		/// <summary>
		/// The file path.
		/// </summary>
		private string filePath;
		/// <summary>
		/// The jsoni.
		/// </summary>
		private Dictionary<string ,object > jsonIdict = new Dictionary<string, object> ();
		// construction 
		public DORVARACache ()
		{
			// SetFilePath() also calls Init, so both constructors load the file.
			SetFilePath ();
		}
		public DORVARACache (string fileName)
		{
			SetFilePath (fileName);
			Init ();
		}
		static DORVARACache ()
		{
			Cache = new DORVARACache ();
		}
		public static DORVARACache CreateCache {
			get{ return Cache ; }
		}
		private void SetFilePath ()
		{
			SetFilePath (string.Empty);
			Init ();
		}
		/// <summary>
		/// Init this instance.
		/// </summary>
		private void Init ()
		{ 

			// Initialize json  and Dictionary <string ,object >
			jsonString = loadJsonString ();

			// A missing or empty file keeps the empty dictionary from the field initializer.
			if (string.IsNullOrEmpty (jsonString)) {
				LogUtil.Log ("AD SDK content is null");
			} else {
				// The file must hold a JSON object; any other content keeps the empty dictionary.
				jsonIdict = (Json.Deserialize (jsonString) as Dictionary<string, object>) ?? jsonIdict;
				LogUtil.Log ("AD SDK Initialize the success");
			}
		}
		/// <summary>
		/// Sets the file path.
		/// </summary>
		/// <param name="fileName">File name.</param>
		private void SetFilePath (string fileName)
		{
			if (string.IsNullOrEmpty (fileName)) {
				fileName = "AD_SDK_JSON";
			}
			filePath = System.IO.Path.Combine (AdSdkUtil.CacheFilePath, fileName);
		}
		/// <summary>
		/// Loads the json string.
		/// </summary>
		/// <returns>The json string.</returns>
		private string loadJsonString ()
		{
			return DORVARAFile.LoadFile (filePath);
		}
		/// <summary>
		/// Finds the key value.
		/// </summary>
		/// <returns>The key value.</returns>
		/// <param name="key">Key.</param>
		private object findKeyValue (string key)
		{
			return jsonIdict [key];
		}
		/// <summary>
		/// Convert json to file 
		/// </summary>
		/// 

		private void save ()
		{
			// Writes the whole dictionary, replacing the file contents.
			DORVARAFile.saveFile (filePath, Json.Serialize (jsonIdict));
		}
		/// <summary>
		/// Sets the key value.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		public void SetKeyValue<T> (string key, T value)
		{
			// Only the in-memory dictionary changes; nothing reaches disk until Synchronize.
			if (!jsonIdict.ContainsKey (key)) {

				jsonIdict.Add (key, value);
			} else {
				jsonIdict [key] = value;
				LogUtil.LogWarning ("AD SDK Key already exists, will cover before the value");
			}
		}
		/// <summary>
		/// Gets the key value.
		/// </summary>
		/// <returns>The key value.</returns>
		/// <param name="key">Key.</param>
		public T GetKeyValue<T> (string key)
		{
			if (jsonIdict.ContainsKey (key)) {

				// The stored object is cast directly, so T must match its runtime type. After a
				// reload, values are MiniJSON types: an int saved earlier comes back as long, and
				// reading it as int throws InvalidCastException.
				return (T)jsonIdict [key];

			} else {
				LogUtil.LogWarning ("AD SDK the Key is not present, will return false");
				// An absent key gives default(T), for example null for string.
				return default(T);
			}
		
		}

		/// <summary>
		/// Same cast rule as GetKeyValue; value is default(T) when the key is absent.
		/// </summary>
		public bool TryGetKeyValue<T> (string key, out T value)
		{  
			value = default (T);
			if (jsonIdict.ContainsKey (key)) {
				
				value = (T)jsonIdict [key];
				return true;
			}
			return false;
			
		}
		/// <summary>
		/// Synchronize this instance.
		/// </summary>
		public void Synchronize ()
		{
			save ();
		}

	}
	
	
	
	/// <summary>
	/// Ad SDK file.
	/// </summary>
	public class DORVARAFile
	{
		public DORVARAFile ()
		{
		}
		/// <summary>
		/// Loads the file.
		/// </summary>
		/// <returns>The file.</returns>
		/// <param name="filePath">File path.</param>
		public static string LoadFile (string filePath)
		{
			// A missing file is created empty and "" is returned. Any exception is logged and also
			// yields "".
			string returnContent = string.Empty;
			try {
				if (File.Exists (filePath)) {
					returnContent = File.ReadAllText (filePath);
					return returnContent;
				}

				CreateFile (filePath);
			} catch (Exception e) { 
				LogUtil.LogError (" AD SDK Not Fount the path , please set path . systemError : " + e.Message);
				return string.Empty;

			} 
			return returnContent;

		}
		/// <summary>
		/// Creates the file.
		/// </summary>
		/// <param name="filePath">File path.</param>
		public static void CreateFile (string filePath)
		{
			//  Determine whether the folder exists (Directory)
			string dirPath = filePath.Substring (0, filePath.LastIndexOf ("/"));
			
			// dirPath is cut at the last '/', so filePath must contain one. The directory is
			// created if absent.
			if (!Directory.Exists (dirPath)) {
				
				Directory.CreateDirectory (dirPath);
			}
			
			FileInfo file = new FileInfo (filePath);
			// Determine whether the file exists
			
			if (!file.Exists) {
				
				FileStream fs = File.Create (filePath);
				// System refresh stream 
				fs.Flush ();
				// close the stream
				fs.Close ();
				
			}
			
		}
		/// <summary>
		/// Saves the file.
		/// </summary>
		/// <param name="filePath">File path.</param>
		/// <param name="content">Content.</param>
		public static void saveFile (string filePath, string content)
		{
			
			try {
				
				// false overwrites the existing file. Errors are logged, not thrown; the writer is
				// closed either way.
				using (StreamWriter writer = new StreamWriter (filePath, false)) {
					// write json into file
					writer.Write (content);
					// Brush to disk
					writer.Flush ();
					// close the stream
					writer.Close ();
				}
				LogUtil.Log (" AD SDK - Save the file successfully  ");

				
				
			} catch (Exception e) {
				
				LogUtil.LogError (" AD SDK - Save the file Failed , the path = " + filePath +
				"    systemError : " + e.Message);
			}
			
		}
		/// <summary>
		/// Createds the img file.
		/// </summary>
		/// <returns><c>true</c>, if img file was createded, <c>false</c> otherwise.</returns>
		/// <param name="path">Path.</param>
		/// <param name="content">Content.</param>
		public static bool createImgFile (string path, byte[] content)
		{ 
			
			// Never overwrites: an existing file makes this return false, so the old image must be
			// deleted first.
			if (File.Exists (path)) {
				LogUtil.LogError (" AD SDK - The file name already exists, File storage failure ");
				return false;
			}
			try {
				using (FileStream stream = File.Create (path)) {
					stream.Write (content, 0, content.Length);
					stream.Close ();
					stream.Dispose ();
				}
				LogUtil.Log (" AD SDK - create the file successfully ");
				return true;
			} catch (Exception e) {
				
				LogUtil.LogError (" AD SDK - Write to file failed, the path = "+path+"  systemError : " + e.Message);
				return false;
			}
			
		}
		/// <summary>
		/// Deletes the image file.
		/// </summary>
		/// <returns><c>true</c>, if image file was deleteded, <c>false</c> otherwise.</returns>
		/// <param name="path">Path.</param>
		public static bool deleteImgFile (string path)
		{
			// Determine whether the file exists
			if (File.Exists (path)) {
				// Delete the file
				try {
					File.Delete (path);
					LogUtil.Log (" AD SDK - delete the file successfully ");
					return true;
				} catch (Exception e) {
					LogUtil.LogError (" AD SDK - delete the file failed , the path = " + path+
					"   systemError : " + e.Message);
					return false;
				}
			} else {
				
				// A missing file is reported as false, not as an exception.
				LogUtil.Log (" AD SDK - the file does not exist, Delete failed ");
				return false;
			}
			
		}
		/// <summary>
		/// File the exists.
		/// </summary>
		/// <returns><c>true</c>, if exists was filed, <c>false</c> otherwise.</returns>
		/// <param name="path">Path.</param>
		public static bool FileExists (string path)
		{
			if (File.Exists (path)) {
				return true;
			} else {
				return false;
			}
			
		}
		

	}
