namespace EvvoVia.Common
{
    using EvvoVia.Api;
    using System;

    /// <summary>
    /// 插页广告客户端，业务相关
    /// — Interstitial
    /// </summary>
    public interface IInterstitialClient
    {
        /// <summary>  
        /// 创建插页广告
        /// </summary>
        /// <param name="adUnitId">广告ID</param>
        void CreateInterstitialAd(string adUnitId);

        /// <summary>  
        /// 加载广告
        /// </summary>
        /// <param name="request">发起加载广告的请求</param>
        void LoadAd(AdRequest request);

        /// <summary>  
        /// 广告是否加载完成
        /// </summary>
        /// <returns>true:加载完毕</returns>
        bool IsLoaded();

        /// <summary>  
        /// 显示广告
        /// </summary>
        void ShowInterstitial();

        /// <summary>  
        /// 销毁广告
        /// </summary>
        void DestroyInterstitial();
      
        /// <summary>  
        /// 插屏广告加载成功
        /// </summary>
        event EventHandler<EventArgs> OnAdLoaded;

        /// <summary>  
        /// 插屏广告加载失败
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>  
        /// 插屏广告打开
        /// </summary>
        event EventHandler<EventArgs> OnAdOpening;

        /// <summary>  
        /// 插屏广告关闭
        /// </summary>
        event EventHandler<EventArgs> OnAdClosed;

        /// <summary>  
        /// 进入广告
        /// </summary>
        event EventHandler<EventArgs> OnAdLeavingApplication;
    }

}
