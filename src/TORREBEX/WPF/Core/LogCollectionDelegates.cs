namespace TORREBEX.WPF.Core
{
    /// <summary>
    /// The user refused the log collection.
    /// </summary>
    public delegate void RefuseDelegate();

    /// <summary>
    /// The user agreed to this log collection only.
    /// </summary>
    public delegate void OnceAgreeDelegate();

    /// <summary>
    /// The user agreed to every log collection.
    /// </summary>
    public delegate void AlwaysAgreeDelegate();
}
