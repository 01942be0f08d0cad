namespace TORREBEX.WPF.Core
{
    /// <summary>
    ///   扩展名信息
    /// </summary>
    public class ExtenInfo
    {
        /// <summary>
        ///   程序集名称
        /// </summary>
        public string DllName { get; set; }
        /// <summary>
        ///   类名称
        /// </summary>
        public string ClassFullName { get; set; }
    }
}
