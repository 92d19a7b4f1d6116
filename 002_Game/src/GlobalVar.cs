/*
 * Holds process-wide static settings: area and sub-area, the channel string and the checks derived
 * from it, service and CDN addresses, keys, and culture objects. Several checks query SDKManager
 * on every read, so their results follow whatever the SDK reports at that moment. centerUrl,
 * sdkUrl and devServerIp are writable statics, and _G_CENTER_URL resolves the center address from
 * centerUrl and the channel.
 */
using System;
using SDK;
using System.Globalization;
using LGame;

public class GlobalVar
{
	public static EnumSubArea subArea = EnumSubArea.CN;

	public const EnumArea area = EnumArea.CN;

	public const int GAME_UPDATE_OVER = 1000;

	/// <summary>
	/// Every isChannel check below compares CHANNEL by exact, case-sensitive string equality, so
	/// changing it at runtime changes their results on the next read.
	/// </summary>
	public static string CHANNEL = "test";

	public static int GameID => 729;

	public static bool isSDKLogin = true;

	public static string txtPublish = "";

	public static string userAgreementUrl = "";

	public static string privacyPolicyUrl = "";

	public static bool isShowLogo = true;

	public static bool isWhite = false;

	public static bool isChannelPrd => CHANNEL == "sun_cn_prd" || CHANNEL == "sun_cn_prd_ios";

	public static bool isChannelStore => "sun_cn_store" == CHANNEL;

	/// <summary>
	/// True only when the store channel is active and the SDK reports this exact app name.
	/// </summary>
	public static bool isChannelStoreLeidian => isChannelStore && MonoSingleton<SDKManager>.Instance.GetAppName() == "com.qjsjqy.ld";

	public static bool isChannelYouma => CHANNEL == "sun_cn_youma" || CHANNEL == "sun_cn_youma2";

	public static bool isChannelYouxin => CHANNEL == "sun_cn_youxin";

	public static bool isChannelYouxinTianying
	{
		get
		{
			string appName = MonoSingleton<SDKManager>.Instance.GetAppName();
			// Requires the Youxin channel plus one of three app names reported by the SDK.
			return isChannelYouxin && (appName == "com.qjsjaz.ty" || appName == "com.qjsjios.ty" || appName == "com.tyqjsjqy.dy");
		}
	}

	public static bool isChannelIP => "sun_cn_ip" == CHANNEL;

	public static bool isChannelSeltavia => CHANNEL == "sun_cn_seltavia";

	public static bool isChannelZalsafen => CHANNEL == "sun_cn_zalsafen";

    public static bool isChannelBanshu => false;

	/// <summary>
	/// isAndroidSH matches the literal id "1", while isSH parses the id as an integer:
	/// Convert.ToInt32 gives 0 for null and throws FormatException for non-numeric text.
	/// </summary>
	public static bool isAndroidSH => MonoSingleton<SDKManager>.Instance.GetCpServerId() == "1";

	public static bool isSH => Convert.ToInt32(MonoSingleton<SDKManager>.Instance.GetCpServerId()) > 0;

	/// <summary>
	/// 中心服地址，game.json 的 center_url 设置时优先使用
	/// </summary>
	public static string centerUrl = "";

	/// <summary>
	/// SDK 网页接口（手机绑定）地址，game.json 的 sdk_url 可改
	/// </summary>
	public static string sdkUrl = "https://sdk.example";

	/// <summary>
	/// 游戏服地址，game.json 的 dev_server_ip 设置时代替服务器信息里的地址（开发服写死的地址）
	/// </summary>
	public static string devServerIp = "";

	public static string _G_CENTER_URL
	{
		get
		{
			// Priority order: a non-empty centerUrl wins, then the Youma address, then Youxin,
			// then the default. For example, with centerUrl empty and CHANNEL = "sun_cn_youma2",
			// the Youma address is returned.
			if (!string.IsNullOrEmpty(centerUrl))
			{
				return centerUrl;
			}
			if (isChannelYouma)
			{
				return "https://center-um.example:9001";
			}
			if (isChannelYouxin)
			{
				return "https://center-yx.example:9001";
			}
			return "https://center.example:9001";
		}
	}

	public static string Package_Version = "0.0.0.0";

	public static string SIGN_KEY => "YOUR_SIGN_KEY";

	public static string CDN_Root_Path => "https://cdn-source.example/sun";

	public static string CDN_Source_Root_Path => "https://cdn-data.example/sun";

    public const string IP_CDN_Source_Root_Path = "https://cdn-data.example/sun_IP";

	public const string Youma_CDN_Root_Path = "https://cdn-um-source.example/sun";

	public const string Youxin_CDN_Root_Path = "https://cdn-yx-source.example/sun";

	public static string Test_CDN_Source_Root_Path => "https://cdn-data.example/sun_test";

	public static string MONEY_SYMBOL => "￥";

	public static ServerInfo serverInfo = null;

	public static bool IsMotherPackage()
	{
		return MonoSingleton<SDKManager>.Instance.GetAppName() == "com.brivavio.sun";
	}

	public static CultureInfo invariantCulture = CultureInfo.InvariantCulture;

	/// <summary>
	/// GetCultureInfo returns a cached, read-only CultureInfo for zh-CN, built once when the class
	/// is initialised.
	/// </summary>
	public static CultureInfo cultureInfoCN = CultureInfo.GetCultureInfo("zh-CN");

	/// <summary>配置里以逗号分隔的字段用它来切分</summary>
	public const char splitDouHaoChar = ',';

	public static string AppKey => "YOUR_APP_KEY";
}
