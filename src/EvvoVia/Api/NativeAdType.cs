namespace EvvoVia.Api
{
    /// <summary>
    /// 原生广告类型
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>  
        /// 自定义模板原生广告
        /// </summary>
        CustomTemplate
    }
}
