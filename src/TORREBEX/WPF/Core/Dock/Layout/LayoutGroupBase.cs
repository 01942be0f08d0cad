using System.Windows;
using System.Xml.Serialization;
using TORREBEX.WPF.Core.Dock.Layout;

/// <summary>
/// Base of the layout groups and panes: the size they take in their parent and the size they were
/// last rendered at.
/// </summary>
public abstract class LayoutGroupBase : LayoutElement
{
    private GridLength dockWidth = new GridLength(1, GridUnitType.Star);
    private GridLength dockHeight = new GridLength(1, GridUnitType.Star);
    private double dockMinWidth;

    public GridLength DockWidth
    {
        get { return dockWidth; }
        set { SetProperty(ref dockWidth, value); }
    }

    public GridLength DockHeight
    {
        get { return dockHeight; }
        set { SetProperty(ref dockHeight, value); }
    }

    public double DockMinWidth
    {
        get { return dockMinWidth; }
        set { SetProperty(ref dockMinWidth, value); }
    }

    /// <summary>
    /// Rendered width, written by the pane control on every layout pass.
    /// </summary>
    [XmlIgnore]
    public double ActualWidth { get; set; }

    /// <summary>
    /// Rendered height, written by the pane control on every layout pass.
    /// </summary>
    [XmlIgnore]
    public double ActualHeight { get; set; }
}
