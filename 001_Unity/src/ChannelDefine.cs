/// <summary>
/// Groups string constants for distribution channels: lowercase channel type ids, a parallel set of
/// capitalized directory names for each channel's install package, and ids for third-party login
/// types, several of which equal the channel type strings. The directory set has no entry for the
/// unity channel type. AndroidChinaServerName holds the name ChinaServer, and the two integer
/// constants give the codes 1 for QQ and 2 for WeiXin login. All members are constants, so they are
/// used through the class name and the empty constructor is not needed for them.
/// </summary>
public class ChannelDefine
{
    /*渠道类型名称*/
    public const string ChannelTypeUnity = "unity";                    // unity渠道
    public const string ChannelTypeOppo = "oppo";                     // oppo渠道
    public const string ChannelTypeVivo = "vivo";                    // vivo渠道
    public const string ChannelTypeHuaWei = "huawei";                   // 华为渠道
    public const string ChannelTypeXiaoMi = "xiaomi";                 // 小米渠道
    public const string ChannelTypeAppleStore = "applestore";         // AppleStore渠道
    public const string ChannelTypeGooglePlay = "googleplay";         // GooglePlay渠道
    public const string ChannelTypeYingYongBao = "yingyongbao";         // 应用宝渠道

    /*渠道安装包目录名称*/
    public const string ChannelDirOppo = "Oppo";                    // oppo渠道
    public const string ChannelDirVivo = "Vivo";                    // vivo渠道
    public const string ChannelDirHuaWei = "HuaWei";                   // 华为渠道
    public const string ChannelDirXiaoMi = "XiaoMi";                 // 小米渠道
    public const string ChannelDirAppleStore = "AppleStore";         // AppleStore渠道
    public const string ChannelDirGooglePlay = "GooglePlay";         // GooglePlay渠道
    public const string ChannelDirYingYongBao = "YingYongBao";         // YingYongBao渠道

    /*第三方登录类型名称*/
    public const string ThirdTypeOppo = "oppo";
    public const string ThirdTypeVivo = "vivo";
    public const string ThirdTypeHuaWei = "huawei";
    public const string ThirdTypeXiaoMi = "xiaomi";
    public const string ThirdTypeWeiXin = "weixin"; 
    public const string ThirdTypeFacebook = "facebook";
    public const string ThirdTypeQQ= "qq";

    public const string AndroidChinaServerName = "ChinaServer";


    public const int ThirdLoginTypeQQ = 1;
    public const int ThirdLoginTypeWeiXin = 2;

    public ChannelDefine()
    {
    }
}
