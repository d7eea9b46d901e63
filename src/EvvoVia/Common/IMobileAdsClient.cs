namespace EvvoVia.Common
{
    using EvvoVia.Api;

    /// <summary>
    /// 初始化MobileAds客户端
    /// </summary>
    public interface IMobileAdsClient
    {
        /// <summary>  
        /// 初始化MobileAds客户端
        /// </summary>
        void Initialize(bool isTest);
    }
}
