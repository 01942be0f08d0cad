namespace TORREBEX.WPF.Core
{
    /// <summary>
    /// Shape of the document tabs.
    /// </summary>
    public enum TabStyle
    {
        Trapezoid,
        Rectangle
    }
}
