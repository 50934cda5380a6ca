/*
 * Exposes sharing through a lazily created singleton that forwards each call unchanged to an
 * Android bridge. Registration with the WeChat app id happens once, when Instance is first read,
 * before any share call can run.
 */
using UnityEngine;

namespace Fancy {
	public class HandyShare {
		public enum RegisterPlatformType {
			WeChat,
			Weibo,
		}

		public enum ShareTo {
			WeChatSession,
			WeChatTimeline,
		}

		private static HandyShare _instance;
		private IHandyShareNativeApi nativeApi;
		/// <summary>
		/// Private, so Instance is the only way to get an object.
		/// </summary>
		private HandyShare () {
			nativeApi = new HandyShareAndroid ();
			nativeApi.RegisterSocailApp (RegisterPlatformType.WeChat, HandyShareConfig.kWeixinAppId);
		}

		public static HandyShare Instance {
			get { 
				if (_instance == null) {
					_instance = new HandyShare ();
				}
				return _instance;
			}
		}

		public void ShareWebContent(ShareTo shareTo, string title, string mainText, 
			string webURL, string thumbImageFileName) {
			nativeApi.ShareWebContent (shareTo, title, mainText, webURL, thumbImageFileName);
		}

		public void ShareImage(ShareTo shareTo, string imageFileName, string text) {
			nativeApi.ShareImage (shareTo, imageFileName, text);
		}
	}
}
