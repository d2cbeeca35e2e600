/*
 * Holds a duration as raw text: XmlText makes Duration the element's content, with no parsing or
 * checking.
 */
namespace Valrovex.CommLib.eBay.Models.eBayApi
{
    using System;
    using System.Xml.Serialization;
    

    [Serializable]
    public class TimeDurationType
    {

        [XmlText()]
        public string Duration { get; set; }
    }
}
