namespace EvvoVia.Api
{
    /// <summary>
    /// 显示广告的位置（显示广告的相对位置）
    /// </summary>
    public enum AdPosition
    {
        /// <summary>  
        /// 顶部中间
        /// </summary>
        Top,

        /// <summary>  
        /// 底部中间
        /// </summary>  
        Bottom,

        /// <summary>  
        /// 左上角
        /// </summary>
        TopLeft,

        /// <summary>  
        /// 右上角
        /// </summary>
        TopRight,

        /// <summary>  
        /// 左下角
        /// </summary>
        BottomLeft,

        /// <summary>  
        /// 右下角
        /// </summary>
        BottomRight,

        /// <summary>  
        /// 正中
        /// </summary>
        Center
    }
}
