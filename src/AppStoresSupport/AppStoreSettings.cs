/*
 * Holds store credentials in a ScriptableObject asset and packs them into a UnityEngine.Store
 * AppInfo. The Unity client ID and key come from the outer fields, and the app ID, app key and
 * test mode come from the nested AppStoreSetting in XiaomiAppStoreSetting. The RSA public key is
 * stored but is not copied into AppInfo.
 */
using UnityEngine.Store;

namespace AppStoresSupport
{
    [System.Serializable]
    public class AppStoreSettings : UnityEngine.ScriptableObject
    {
        //输入在Unity发行服务上创建的游戏的游戏Id，可以在 https://developer.cloud.unity3d.com/cloud/implements 账户下获取
        //这个ID是Unity产品服务中的 游戏ID，而不是我们小米开发者平台生成的游戏ID
        public string UnityClientID = "";

        //输入在Unity发行服务上创建的ClientKey
        //这个KEY是可以我随机生成一个字符串，用途在于对游戏客户端和服务器通讯数据进行签名校验，防止数据篡改
        public string UnityClientKey = "";

        //输入在Unity发行服务上创建的Unity RSA公钥
        //这个密钥是RSA加密算法中的公钥，用于支付成功验签
        public string UnityClientRSAPublicKey = "";

        //输入在小米开发者平台中游戏Id
        public AppStoreSetting XiaomiAppStoreSetting = new AppStoreSetting();
        /// <summary>
        /// Builds a new AppInfo on each call, and debug mirrors IsTestMode, so turning on test mode
        /// on the asset turns on debug.
        /// </summary>
        public AppInfo getAppInfo()
        {
            AppInfo appInfo = new AppInfo();

            appInfo.clientId = UnityClientID;
            appInfo.clientKey = UnityClientKey;
            appInfo.appId = XiaomiAppStoreSetting.AppID;
            appInfo.appKey = XiaomiAppStoreSetting.AppKey;
            appInfo.debug = XiaomiAppStoreSetting.IsTestMode;
            return appInfo;
        }
    }


    [System.Serializable]
    public class AppStoreSetting //appInfo
    {
        //是否开启测试模式运行。
        public bool IsTestMode;

        //输入在小米开发者平台中游戏的AppId
        public string AppID = "";

        // 输入在小米开发者平台中游戏的AppKey
        public string AppKey = "";
    }

}
