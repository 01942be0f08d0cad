namespace TORREBEX.WPF.Core.Dock.Layout
{
    /// <summary>
    /// A document content; read from saved layouts that contain one.
    /// </summary>
    public class LayoutDocument : LayoutContent
    {
    }
}
