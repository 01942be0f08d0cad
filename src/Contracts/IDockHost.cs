namespace Contracts
{
    /// <summary>
    /// Marks a control that hosts docked plugins (the DockingManager).
    /// </summary>
    public interface IDockHost
    {
    }
}
