/*
 * Defines the platform calls HandyShare forwards to; HandyShareAndroid is the implementation it
 * constructs.
 */
namespace Fancy {
	public interface IHandyShareNativeApi {
		void RegisterSocailApp(HandyShare.RegisterPlatformType type, string appId);
		void ShareWebContent(HandyShare.ShareTo shareTo, string title, string mainText, 
			string webURL, string thumbImageFileName);

		void ShareImage(HandyShare.ShareTo shareTo, string imageFileName, string text);
	}
}
