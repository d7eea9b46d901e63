namespace EvvoVia.Common
{
    using EvvoVia.Api;
    using System;

    /// <summary>
    /// 横幅广告客户端扩展类，业务相关
    /// — Banner
    /// </summary>
    public interface IBannerClient
    {
        /// <summary>  
        /// 创建横幅广告
        /// </summary>
        /// <param name="adUnitId">广告ID</param>
        /// <param name="adSize">横幅广告尺寸</param>
        /// <param name="position">横幅广告显示位置</param>
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        /// <summary>  
        /// 创建横幅广告
        /// </summary>
        /// <param name="adUnitId">广告ID</param>
        /// <param name="adSize">横幅广告尺寸</param>
        /// <param name="x">横幅广告显示位置</param>
        /// <param name="y">横幅广告显示位置</param>
        void CreateBannerView(string adUnitId, AdSize adSize, int x, int y);

        /// <summary>  
        /// 加载广告
        /// </summary>
        /// <param name="request">广告请求信息</param>
        void LoadAd(AdRequest request);

        /// <summary>  
        /// 显示横幅广告
        /// </summary>
        void ShowBannerView();

        /// <summary>  
        /// 隐藏横幅广告
        /// </summary>
        void HideBannerView();

        /// <summary>  
        /// 销毁横幅广告
        /// </summary>
        void DestroyBannerView();
        
        /// <summary>  
        /// 填充横幅广告成功
        /// </summary>
        event EventHandler<EventArgs> OnAdLoaded;

        /// <summary>  
        /// 填充横幅广告失败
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
        /// 进入广告(用户点击了广告后离开应用)
        /// </summary>
        event EventHandler<EventArgs> OnAdLeavingApplication;
    }
}
