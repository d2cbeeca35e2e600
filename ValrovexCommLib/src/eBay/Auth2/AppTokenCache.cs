using System;
using System.Collections.Generic;
using Valrovex.CommLib.eBay.Auth2.Models;

namespace Valrovex.CommLib.eBay.Auth2
{
    /// <summary>
    /// Keeps the last token answer of each environment with the time it expires.
    /// </summary>
    public class AppTokenCache
    {
        private readonly Dictionary<OAuthEnvironment, KeyValuePair<OAuthResponse, DateTime>> _values = new Dictionary<OAuthEnvironment, KeyValuePair<OAuthResponse, DateTime>>();

        public void UpdateValue(OAuthEnvironment environment, OAuthResponse value, DateTime expiresAt)
        {
            lock (_values)
            {
                _values[environment] = new KeyValuePair<OAuthResponse, DateTime>(value, expiresAt);
            }
        }
    }
}
