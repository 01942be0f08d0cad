// Stand-in for the maker's TORREBEX.WPF.Controls window and button, as LogCollectionWnd.xaml uses them.
using System.Windows;
using System.Windows.Controls;

namespace TORREBEX.WPF.Controls
{
    /// <summary>
    /// The maker's window; a plain Window here.
    /// </summary>
    public class HsWindow : Window
    {
    }

    /// <summary>
    /// The maker's button; a plain Button here.
    /// </summary>
    public class HsButton : Button
    {
    }
}
