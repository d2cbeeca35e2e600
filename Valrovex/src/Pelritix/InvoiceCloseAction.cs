using System;

namespace Valrovex.Pelritix
{
    /// <summary>
    /// What InvoiceDetails has to send and write when it is saved; the flags add up.
    /// </summary>
    [Flags]
    public enum InvoiceCloseAction
    {
        none = 0,
        paid = 1,
        cancelled = 2,
        rated = 4
    }
}
