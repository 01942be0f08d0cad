using System.Windows;
using System.Windows.Controls;

namespace TORREBEX.WPF.Core
{
    /// <summary>
    ///   插件右键菜单
    /// </summary>
    [System.ComponentModel.DesignTimeVisible(false)]
    [System.ComponentModel.Description("自定义插件右键菜单项")]
    [System.ComponentModel.Browsable(false)]
    public class PluginContextMenuItem : MenuItem
    {
        /// <summary>
        ///   对应的插件
        /// </summary>
        public PluginBase Plugin { get; internal set; }

        /// <summary>
        ///  是否在浮动窗口的标题栏中显示当前菜单,默认为false
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool ShowInFloatWindowCaption { get; set; } = false;
    }
}
