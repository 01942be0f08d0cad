using System;
using System.Windows;

namespace TORREBEX.WPF.Core
{
    /// <summary>
    ///   <see cref="PluginBase"/>类的 PluginTitleChanged 事件数据类。 此类提供发生的插件标题变更事件的相关信息
    /// </summary>
    public class PluginBasePluginTitleChangedEventArgs : EventArgs
    {
        /// <summary>
        ///   初始化<see cref="PluginBasePluginTitleChangedEventArgs"/>类的新实例
        /// </summary>
        /// <param name="sourceVal"></param>
        /// <param name="targetProperty"></param>
        public PluginBasePluginTitleChangedEventArgs(object sourceVal, DependencyProperty targetProperty)
        {
            // Both values are stored as given, with no null check. SourceValue is object, so
            // handlers must cast it themselves, and TargetProperty tells which dependency property
            // the new title belongs to.
            this.SourceValue = sourceVal;
            this.TargetProperty = targetProperty;
        }

        /// <summary>
        ///   获取变更的标题值，可能为<see langword="null"/>
        /// </summary>
        public object SourceValue { get; set; }

        /// <summary>
        ///   获取标题的所属的对象的依赖属性
        /// </summary>
        public DependencyProperty TargetProperty { get; set; }
    }
}
