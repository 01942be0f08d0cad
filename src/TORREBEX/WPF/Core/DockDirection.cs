namespace TORREBEX.WPF.Core
{
    /// <summary>
    /// Where a plugin opens: Normal (the default) and Document open in the document pane, the Out
    /// values dock it at that side of the panel.
    /// </summary>
    public enum DockDirection
    {
        Normal,
        Document,
        OutLeft,
        OutTop,
        OutRight,
        OutBottom
    }
}
