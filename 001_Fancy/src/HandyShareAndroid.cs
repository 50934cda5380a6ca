/*
 * Implements the native API by calling static methods on a Java class through Unity's Android
 * interop, passing each enum as its int value.
 */
using UnityEngine;

namespace Fancy {
	public class HandyShareAndroid : IHandyShareNativeApi {
		private AndroidJavaClass handyShareBridge;

		public HandyShareAndroid() {
			handyShareBridge = new AndroidJavaClass ("com.jalrovio.androidutils.HandyShareAndroidUtils");
		}

		public void RegisterSocailApp(HandyShare.RegisterPlatformType type, string appId) {
			// Enums go as their int values: WeChat is 0 and Weibo is 1; WeChatSession is 0 and
			// WeChatTimeline is 1.
			handyShareBridge.CallStatic ("registerApp", (int)type, appId);
		}

		public void ShareWebContent(HandyShare.ShareTo shareTo, string title, string mainText, 
			string webURL, string thumbImageFileName) {
			handyShareBridge.CallStatic ("shareWebContent", (int)shareTo, title, mainText, webURL, thumbImageFileName);
		}

		public void ShareImage(HandyShare.ShareTo shareTo, string imageFileName, string text) {
			handyShareBridge.CallStatic ("shareImage", (int)shareTo, imageFileName);
		}
	}
}
