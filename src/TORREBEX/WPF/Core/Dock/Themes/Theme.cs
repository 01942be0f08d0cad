using System.Windows;

namespace TORREBEX.WPF.Core.Dock.Themes
{
    /// <summary>
    /// 工作区主题：一组资源，设为DockingManager.Theme时合并到工作区的资源中
    /// </summary>
    public class Theme : ResourceDictionary
    {
    }
}
