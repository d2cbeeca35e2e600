/*
 * Holds a listing's deposit settings. Every value is nullable, so "not given" stays distinct from
 * zero or false.
 */
namespace Valrovex.CommLib.eBay.Models.eBayApi
{
    using System;
    using System.Xml.Serialization;
    

    [Serializable]
    public class DepositDetailsType
    {

        [XmlElement("HoursToDeposit")]
        public Nullable<Int32> HoursToDeposit { get; set; }

        [XmlElement("DepositAmount")]
        public Valrovex.CommLib.eBay.Models.LMSFeedXMLs.AmountType DepositAmount { get; set; }

        [XmlElement("DepositType")]
        public Nullable<Valrovex.CommLib.eBay.Models.LMSFeedXMLs.DepositTypeCodeType> DepositType { get; set; }

        [XmlElement("DepositPercent")]
        public Nullable<decimal> DepositPercent { get; set; }

        [XmlElement("Refundable")]
        public Nullable<bool> Refundable { get; set; }

        [XmlElement("IsDepositRequired")]
        public Nullable<bool> IsDepositRequired { get; set; }
    }
}
