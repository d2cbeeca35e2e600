// Stand-in for the eBay .NET SDK (eBay.Service): the calls that read from eBay (items, orders,
// the seller's lists, site details, category specifics, discount profiles).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using eBay.Service.Core.Sdk;
using eBay.Service.Core.Soap;

namespace eBay.Service.Call
{
    /// <summary>Declared by the token code, which never sends it.</summary>
    public class FetchTokenCall : ApiCall
    {
        /// <summary>
        /// The SDK's FetchTokenCall has a FetchToken method that asks eBay for the user token; this
        /// class has only its constructor, so it cannot fetch one.
        /// </summary>
        public FetchTokenCall(ApiContext context) : base(context) { }
    }

    public class GetItemCall : ApiCall
    {
        public GetItemCall(ApiContext context) : base(context) { }

        public ItemType Item { get; private set; }

        public ItemType GetItem(string itemId)
        {
            XElement root = Send("GetItem", new XElement(X + "ItemID", itemId));
            return Item = Read<ItemType>(root.Element(X + "Item"));
        }
    }

    public class GetOrdersCall : ApiCall
    {
        public GetOrdersCall(ApiContext context) : base(context) { }

        public DateTime ModTimeFrom { get; set; }
        public DateTime ModTimeTo { get; set; }
        public PaginationType Pagination { get; set; }

        /// <summary>The request Execute sends.</summary>
        public XElement ApiRequest => BuildRequest("GetOrders",
            new XElement(X + "ModTimeFrom", ModTimeFrom), new XElement(X + "ModTimeTo", ModTimeTo),
            new XElement(X + "OrderRole", "Seller"), Write("Pagination", Pagination));

        public GetOrdersResponseType ApiResponse { get; private set; }
        public PaginationResultType PaginationResult => ApiResponse?.PaginationResult;

        public void Execute()
        {
            ApiResponse = Read<GetOrdersResponseType>(Send(ApiRequest));
        }
    }

    public class GetMyeBaySellingCall : ApiCall
    {
        public GetMyeBaySellingCall(ApiContext context) : base(context) { }

        public bool HideVariations { get; set; }
        public ItemListCustomizationType ActiveList { get; set; }
        public ItemListCustomizationType SoldList { get; set; }
        public ItemListCustomizationType UnsoldList { get; set; }

        public PaginatedItemArrayType ActiveListReturn { get; private set; }
        public PaginatedOrderTransactionArrayType SoldListReturn { get; private set; }
        public PaginatedItemArrayType UnsoldListReturn { get; private set; }

        public void GetMyeBaySelling()
        {
            XElement root = Send("GetMyeBaySelling", new XElement(X + "HideVariations", HideVariations),
                Write("ActiveList", ActiveList), Write("SoldList", SoldList), Write("UnsoldList", UnsoldList));
            ActiveListReturn = Read<PaginatedItemArrayType>(root.Element(X + "ActiveList"));
            SoldListReturn = Read<PaginatedOrderTransactionArrayType>(root.Element(X + "SoldList"));
            UnsoldListReturn = Read<PaginatedItemArrayType>(root.Element(X + "UnsoldList"));
        }
    }

    public class GeteBayDetailsCall : ApiCall
    {
        public GeteBayDetailsCall(ApiContext context) : base(context) { }

        public List<CountryDetailsType> CountryDetailList { get; private set; }
        public List<SiteDetailsType> SiteDetailList { get; private set; }
        public List<ShippingLocationDetailsType> ShippingLocationDetailList { get; private set; }
        public List<ShippingServiceDetailsType> ShippingServiceDetailList { get; private set; }
        public List<ShippingCarrierDetailsType> ShippingCarrierDetailList { get; private set; }
        public List<TaxJurisdictionType> TaxJurisdictionList { get; private set; }
        public List<URLDetailsType> URLDetailList { get; private set; }

        public void GeteBayDetails(DetailNameCodeTypeCollection detailNames)
        {
            XElement root = Send("GeteBayDetails", detailNames?.Select(d => new XElement(X + "DetailName", d.ToString())));
            CountryDetailList = ReadAll<CountryDetailsType>(root, "CountryDetails").ToList();
            SiteDetailList = ReadAll<SiteDetailsType>(root, "SiteDetails").ToList();
            ShippingLocationDetailList = ReadAll<ShippingLocationDetailsType>(root, "ShippingLocationDetails").ToList();
            ShippingServiceDetailList = ReadAll<ShippingServiceDetailsType>(root, "ShippingServiceDetails").ToList();
            ShippingCarrierDetailList = ReadAll<ShippingCarrierDetailsType>(root, "ShippingCarrierDetails").ToList();
            TaxJurisdictionList = ReadAll<TaxJurisdictionType>(root, "TaxJurisdiction").ToList();
            URLDetailList = ReadAll<URLDetailsType>(root, "URLDetails").ToList();
        }
    }

    public class GetCategorySpecificsCall : ApiCall
    {
        public GetCategorySpecificsCall(ApiContext context) : base(context) { }

        public List<RecommendationsType> RecommendationList { get; private set; }

        public List<RecommendationsType> GetCategorySpecifics(StringCollection categoryIds)
        {
            XElement root = Send("GetCategorySpecifics", categoryIds?.Select(c => new XElement(X + "CategoryID", c)));
            return RecommendationList = ReadAll<RecommendationsType>(root, "Recommendations").ToList();
        }
    }

    public class GetShippingDiscountProfilesCall : ApiCall
    {
        public GetShippingDiscountProfilesCall(ApiContext context) : base(context) { }

        public FlatShippingDiscountType FlatShippingDiscount { get; private set; }

        public void GetShippingDiscountProfiles()
        {
            XElement root = Send("GetShippingDiscountProfiles");
            FlatShippingDiscount = Read<FlatShippingDiscountType>(root.Element(X + "FlatShippingDiscount"));
        }
    }
}
