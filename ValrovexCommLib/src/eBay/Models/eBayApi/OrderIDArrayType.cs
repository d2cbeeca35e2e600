/*
 * List of order IDs, written as repeated OrderID elements.
 */
namespace Valrovex.CommLib.eBay.Models.eBayApi
{
    using System.Collections.Generic;
    using System.Xml.Serialization;
    

    public class OrderIDArrayType
    {
        [XmlElement("OrderID")]
        public List<string> OrderID { get; set; }

        /// <summary>
        /// Creates the list up front so callers can Add without a null check.
        /// </summary>
        public OrderIDArrayType() {
            OrderID = new List<string>();
        }
    }
}
