using Valrovex.PelritixLib;
using Newtonsoft.Json;

namespace PelritixLib.HttpClientService.Models
{
    /// <summary>
    /// User details sent with events; property names are the JSON keys expected by the dashboard.
    /// </summary>
    public class UserRequest
    {
        /// <summary>
        /// Get or set the username
        /// </summary>
        public string username { get; set; }

        /// <summary>
        /// Get or set the email
        /// </summary>
        public string email { get; set; }

        /// <summary>
        /// Get or set the store url
        /// </summary>
        public string store_url { get; set; }

        /// <summary>
        /// Get or set the store name
        /// </summary>
        public string store_name { get; set; }

        public object location { get; set; }

        /// <summary>
        /// Integer value of a LangType member.
        /// </summary>
        public int language { get; set; }

        /// <summary>
        /// Integer value of an OsVersionType member.
        /// </summary>
        public int os { get; set; }

        public bool pro { get; set; }
    }
}
