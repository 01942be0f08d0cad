using System;
using System.Collections.Generic;
using System.Windows;

namespace TORREBEX.WPF.Core
{
    /// <summary>
    ///   布局信息
    /// </summary>
    public class LayoutInfo
    {
        /// <summary>
        ///   布局名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        ///   更新时间
        /// </summary>
        public DateTime UpdateTime { get; set; }
        /// <summary>
        ///   包含的插件列表
        /// </summary>
        public List<string> PluginIDs { get; set; }
        /// <summary>
        ///   插件数量
        /// </summary>
        public int PluginCount
        {
            // A null PluginIDs list counts as zero plugins instead of throwing, so a layout record
            // loaded without a list still reports a count. Duplicate IDs are each counted, e.g.
            // two entries of one ID give 2.
            get { return this.PluginIDs == null ? 0 : this.PluginIDs.Count; }
        }
    }
}
