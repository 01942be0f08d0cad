namespace TORREBEX.WPF.Core
{
    /// <summary>
    /// Lock state of a plugin's float window.
    /// </summary>
    public enum WndLockStatus
    {
        Lock,
        Unlock
    }
}
