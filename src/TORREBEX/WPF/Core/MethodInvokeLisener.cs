namespace TORREBEX.WPF.Core
{
    /// <summary>
    /// Host handler that answers a call forwarded by name.
    /// </summary>
    /// <param name="methodName">Name of the forwarded call, such as "UcfContext.BizLogger"</param>
    /// <param name="args">Arguments of the call</param>
    public delegate object MethodInvokeLisener(string methodName, params object[] args);
}
