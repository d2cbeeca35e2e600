using System.Collections.Generic;

namespace PelritixLib.HttpClientService.Models
{
    /// <summary>
    /// Body sent when the app opens; product_list feeds pro detection, which matches ids ignoring
    /// case.
    /// </summary>
    public class OpenEvvaviaRequest
    {
        /// <summary>
        ///    Get or set the product list
        /// </summary>
        public List<string> product_list { get; set; }

        /// <summary>
        /// Get or set the seller
        /// </summary>
        public UserRequest user { get; set; }

        public string evvavia_id { get; set; }
    }
}
