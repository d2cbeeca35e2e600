namespace Valrovex.BaseDLL
{
    /// <summary>
    /// Callbacks handed to the event listeners (CommEvents), called when the event they wait for
    /// is signalled.
    /// </summary>
    public delegate void DelegateFunction();

    public delegate void DelegateFunctionWithParam(object param);
}
