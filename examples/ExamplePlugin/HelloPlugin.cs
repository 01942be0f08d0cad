using System.Linq;
using System.Windows.Controls;
using TORREBEX.WPF.Core;

namespace ExamplePlugin
{
    /// <summary>
    /// A plugin that shows a greeting and the parameters it was opened with.
    /// </summary>
    public class HelloPlugin : PluginBase
    {
        /// <summary>
        /// Shows the parameters passed to OpenPlugin.
        /// </summary>
        public override void SetParams(object[] innerParams)
        {
            base.SetParams(innerParams);
            Content = new TextBlock { Margin = new System.Windows.Thickness(12), Text = "Hello " + string.Join(", ", GetParams<string>().ToArray()) };
        }
    }
}
