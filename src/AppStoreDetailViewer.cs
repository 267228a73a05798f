using System.Runtime.InteropServices;

public static class AppStoreDetailViewer {

	#if UNITY_IOS

	[DllImport("__Internal")]
	private static extern void UM_AppStoreDetailViewerShowAppStoreDetail(string itunesAppId);

	#endif

	public static void ShowAppStoreDetail(string itunesAppId){
		#if UNITY_IOS
		UM_AppStoreDetailViewerShowAppStoreDetail(itunesAppId);	
		#endif	
	}
}
