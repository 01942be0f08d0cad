/*
 * Three buttons drive the plugin host: open a HelloPlugin under a fresh ID, save the current
 * layout as "example", and reopen it with parameters rebuilt from each plugin's ID.
 */
using System.Windows;
using TORREBEX.WPF.Core;

namespace ExampleHost
{
    public partial class MainWindow : Window
    {
        private int opened;

        public MainWindow()
        {
            InitializeComponent();
        }

        private void Open_Click(object sender, RoutedEventArgs e)
        {
            // Counting up before opening gives each plugin its own ID and text: the first click
            // opens "hello1" with "world 1".
            opened++;
            UcfContext.PluginOper.OpenPlugin(new PluginOpenParam("ExamplePlugin.dll", "ExamplePlugin.HelloPlugin", "hello" + opened, new object[] { "world " + opened }));
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            UcfContext.PluginOper.SaveLayouts("example");
        }

        private void Restore_Click(object sender, RoutedEventArgs e)
        {
            // Each plugin gets the parameters the open button gave it: "helloN" gets "world N".
            UcfContext.PluginOper.OpenLayouts("example", pluginID => new object[] { "world " + pluginID.Substring("hello".Length) });
        }
    }
}
