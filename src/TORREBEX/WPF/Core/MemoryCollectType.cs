namespace TORREBEX.WPF.Core
{
    /// <summary>
    /// How memory is freed after a plugin closes.
    /// </summary>
    public enum MemoryCollectType
    {
        Default
    }
}
