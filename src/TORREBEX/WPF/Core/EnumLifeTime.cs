namespace TORREBEX.WPF.Core
{
    /// <summary>
    /// Lifetime of a container registration: Multi gives a new instance per resolve, Singleton
    /// one shared instance.
    /// </summary>
    public enum EnumLifeTime
    {
        Multi,
        Singleton
    }
}
