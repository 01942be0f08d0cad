using System.Windows;
using System.Windows.Controls;

namespace TORREBEX.WPF.Core
{
    /// <summary>
    ///   插件大小改变的事件
    /// </summary>
    public class PluginScaleEventArgs : RoutedEventArgs
    {
        /// <summary>
        ///   初始化<see cref="PluginScaleEventArgs"/>类的新实例。 此实例指定可满足的新 X 比例
        /// </summary>
        /// <param name="routedEvent"></param>
        /// <param name="source"></param>
        /// <param name="scaleX"></param>
        /// <param name="scaleY"></param>
        /// <param name="canAnimation">是否支持动画</param>
        public PluginScaleEventArgs(RoutedEvent routedEvent, object source, double scaleX, double scaleY, bool canAnimation)
            : base(routedEvent, source)
        {
            // ScaleX and ScaleY are first set to 1 and then overwritten by the arguments, so the 1
            // values never survive construction. No range check is made: zero, negative or NaN
            // scales pass through unchanged to handlers, and since both setters are public, a
            // handler may replace them later.
            this.ScaleX = 1;
            this.ScaleY = 1;
            this.ScaleX = scaleX;
            this.ScaleY = scaleY;
            this.CanAnimation = canAnimation;
        }

        /// <summary>
        ///   获取X比例
        /// </summary>
        public double ScaleX { get; set; }

        /// <summary>
        ///   获取Y比例
        /// </summary>
        public double ScaleY { get; set; }

        /// <summary>
        ///   是否支持动画，如果为true，会启动一个故事板，插件可以利用这个故事板展示动画效果
        /// </summary>
        public bool CanAnimation { get; set; }
    }
}
