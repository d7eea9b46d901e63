namespace EvvoVia.Api
{
    /// <summary>
    /// 用户性别
    /// </summary>
    public enum Gender
    {
        /// <summary>  
        /// 未知
        /// </summary>
        Unknown,

        /// <summary>  
        /// 男性
        /// </summary>
        Male,

        /// <summary>  
        /// 女性
        /// </summary>
        Female
    }
}
