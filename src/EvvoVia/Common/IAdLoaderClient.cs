namespace EvvoVia.Common
{
    using EvvoVia.Api;
    using System;

    /// <summary>
    /// 原生广告加载客户端，业务相关
    /// —Native Ads
    /// </summary>
    public interface IAdLoaderClient
    {
        /// <summary>  
        /// 加载广告
        /// </summary>
        /// <param name="request">Request.</param>
        void LoadAd(AdRequest request);

        /// <summary>
        /// 加载自定义广告失败
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        
        /// <summary>
        /// 加载自定义广告成功
        /// </summary>
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;
    }
}
