/*
 * Page size and page number. Both are ints and are always written; if unset they are 0.
 */
namespace Valrovex.CommLib.eBay.Models.eBayApi
{
    using System;
    using System.Xml.Serialization;
    

    [Serializable]
    public class PaginationType
    {

        [XmlElement("EntriesPerPage")]
        public int EntriesPerPage { get; set; }

        [XmlElement("PageNumber")]
        public int PageNumber { get; set; }
    }
}
