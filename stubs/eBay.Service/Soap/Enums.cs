// Stand-in for the eBay .NET SDK (eBay.Service): the Trading API code lists the program uses.
// SiteCodeType keeps eBay's schema order, since the program stores site codes as numbers.
namespace eBay.Service.Core.Soap
{
    internal static class Ebl
    {
        internal const string Ns = "urn:ebay:apis:eBLBaseComponents";
    }

    public enum SiteCodeType
    {
        US, Canada, UK, Australia, Austria, Belgium_French, France, Germany, Italy, Belgium_Dutch, Netherlands,
        Spain, Switzerland, Taiwan, eBayMotors, HongKong, Singapore, India, China, Ireland, Malaysia, Philippines,
        Poland, Sweden, CustomCode, CanadaFrench, Russia
    }

    /// <summary>Currencies of the eBay sites; the program stores them as numbers (USD is 0).</summary>
    public enum CurrencyCodeType
    {
        USD, CAD, GBP, AUD, EUR, CHF, TWD, HKD, SGD, INR, CNY, MYR, PHP, PLN, SEK, RUB
    }

    /// <summary>Countries of the eBay sites.</summary>
    public enum CountryCodeType
    {
        US, CA, GB, AU, AT, BE, FR, DE, IT, NL, ES, CH, TW, HK, SG, IN, CN, IE, MY, PH, PL, SE, RU
    }

    public enum SeverityCodeType { Warning, Error }

    public enum DetailLevelCodeType { ReturnAll }

    public enum DetailNameCodeType
    {
        CountryDetails, SiteDetails, ShippingLocationDetails, ShippingServiceDetails, ShippingCarrierDetails,
        TaxJurisdiction, URLDetails
    }

    public enum ListingTypeCodeType { Chinese, FixedPriceItem }

    public enum EndReasonCodeType { NotAvailable }

    public enum CompleteStatusCodeType { Complete, Incomplete, Pending }

    public enum BuyerPaymentMethodCodeType { None, PayPal, PayPalCredit, CreditCard }

    public enum GalleryTypeCodeType { Gallery }

    public enum ShippingTypeCodeType
    {
        Flat, Calculated, Freight, Free, NotSpecified, FlatDomesticCalculatedInternational,
        CalculatedDomesticFlatInternational, FreightFlat, CustomCode
    }
}
