/*
 * One store category. Child categories nest through ChildCategory to any depth, each written as a
 * repeated ChildCategory element.
 */
namespace Valrovex.CommLib.eBay.Models.eBayApi
{
    using System;
    using System.Xml.Serialization;
    

    [Serializable]
    public class StoreCustomCategoryType
    {

        /// <summary>
        /// The ID is 64-bit, so values beyond the int range fit.
        /// </summary>
        [XmlElement("CategoryID")]
        public Int64 CategoryID { get; set; }

        [XmlElement("Name")]
        public string Name { get; set; }

        [XmlElement("Order")]
        public int Order { get; set; }

        [XmlElement("ChildCategory")]
        public StoreCustomCategoryType[] ChildCategory { get; set; }
    }
}
