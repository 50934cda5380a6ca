/*
 * Holds the WeChat app id registered when the HandyShare singleton is built.
 */
namespace Fancy {
	
	public class HandyShareConfig {
		public const string kWeixinAppId = "YOUR_WECHAT_APP_ID";
	}

}
