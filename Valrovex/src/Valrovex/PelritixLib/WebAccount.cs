using System;

namespace Valrovex.PelritixLib
{
    /// <summary>
    /// An account of the web server (JSON): the seller's own or another user's.
    /// </summary>
    public class WebAccount
    {
        public string accountName;
        public WebOrderShipping shippingAddress;
        public string EBayToken;
    }
}
