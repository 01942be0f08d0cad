using System;

namespace TORREBEX.WPF.Core
{
    /// <summary>
    ///   定义了一个插件的信息，通常用于记录插件的激活信息
    /// </summary>
    public class ActiveInfo
    {
        /// <summary>
        ///   更新时间
        /// </summary>
        public DateTime UpdateTime { get; set; }

        /// <summary>
        ///   插件
        /// </summary>
        public PluginBase Plugin { get; set; }

    }
}
