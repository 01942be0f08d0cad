/*
 * Dialog that reads a new plugin title from the pluginTitle box and publishes it through the
 * shared event aggregator, tagged with the source ID "ModifyPluginTitle".
 */
using System.Windows;
using System.Windows.Controls;

namespace TORREBEX.WPF.Core
{
    public partial class ModifyPluginTitle : Window
    {
        public ModifyPluginTitle()
        {
            InitializeComponent();
        }

        #region func
        private void determine_Click(object sender, RoutedEventArgs e)
        {
            // When the box is empty nothing is published, but the window still closes.
            if (!string.IsNullOrEmpty(pluginTitle.Text))
                UcfContext.EventAggregator.Publish<string>(pluginTitle.Text, false, "ModifyPluginTitle", null);
            this.Close();
        }

        private void cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        #endregion
    }
}
