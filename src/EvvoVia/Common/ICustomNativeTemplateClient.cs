namespace EvvoVia.Common
{
    using EvvoVia.Api;
    using System.Collections.Generic;

    /// <summary>
    /// 自定义原生模板广告客户端，业务相关
    /// — Custom Native Ads
    /// </summary>
    public interface ICustomNativeTemplateClient 
    {
        /// <summary>  
        /// 模板ID
        /// </summary>
        /// <returns>模板字符串ID</returns>
        string GetTemplateId();

        /// <summary>  
        /// 获取图片数组
        /// </summary>
        /// <returns>图片数组</returns>
        /// <param name="key">键值.</param>
        byte[] GetImageByteArray(string key);

        /// <summary>  
        /// 获取所有可用组件名称
        /// </summary>
        /// <returns>资源名称集合</returns>
        List<string> GetAvailableAssetNames();

        /// <summary>  
        /// 获得文本域字符串
        /// </summary>
        /// <returns>返回文本域字符串</returns>
        /// <param name="key">键值.</param>
        string GetText(string key);

        /// <summary>  
        /// 资源点击
        /// </summary>
        /// <param name="assetName">资源.</param>
        void PerformClick(string assetName);

        /// <summary>  
        /// 展示
        /// </summary>
        void RecordImpression();
    }

}
