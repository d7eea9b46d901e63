namespace EvvoVia.Common
{
    using EvvoVia.Api;
    using System;

    /// <summary>
    /// 原生广告客户端，业务相关
    /// — Native Ads
    /// </summary>
    public interface INativeExpressAdClient
    {
        /// <summary>  
        /// 填充广告
        /// </summary>
        /// <param name="adUnitId">广告ID</param>
        /// <param name="adSize">填充广告大小</param>
        /// <param name="position">填充广告位置（相对定位）</param>
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, AdPosition position);

        /// <summary>  
        /// 填充广告
        /// </summary>
        /// <param name="adUnitId">广告ID</param>
        /// <param name="adSize">填充广告大小</param>
        /// <param name="x">填充广告位置（坐标）</param>
        /// <param name="y">填充广告位置（坐标）</param>
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, int x, int y);

        /// <summary>  
        /// 加载广告
        /// </summary>
        /// <param name="request">发起加载广告的请求</param>
        void LoadAd(AdRequest request);

        /// <summary>  
        /// 展示原生广告
        /// </summary>
        void ShowNativeExpressAdView();

        /// <summary>  
        /// 隐藏原生广告
        /// </summary>
        void HideNativeExpressAdView();

        /// <summary>  
        /// 销毁原生广告
        /// </summary>
        void DestroyNativeExpressAdView();

        /// <summary>  
        /// 填充成功
        /// </summary>
        event EventHandler<EventArgs> OnAdLoaded;

        /// <summary>  
        /// 填充失败
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>  
        /// 打开广告
        /// </summary>
        event EventHandler<EventArgs> OnAdOpening;

        /// <summary>  
        /// 关闭广告
        /// </summary>
        event EventHandler<EventArgs> OnAdClosed;

        /// <summary>  
        /// 进入广告
        /// </summary>
        event EventHandler<EventArgs> OnAdLeavingApplication;
    }
}
