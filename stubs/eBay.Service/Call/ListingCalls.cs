// Stand-in for the eBay .NET SDK (eBay.Service): the calls that list, verify, revise, relist and
// end an item. Each sends the item and keeps the ItemID, times and fees eBay answers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using eBay.Service.Core.Sdk;
using eBay.Service.Core.Soap;

namespace eBay.Service.Call
{
    public abstract class ListingCall : ApiCall
    {
        protected ListingCall(ApiContext context) : base(context) { }

        public ItemType Item { get; set; }
        public string ItemID { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public FeeTypeCollection FeeList { get; set; }

        protected FeeTypeCollection SendItem(string callName, ItemType item, params object[] fields)
        {
            Item = item;
            XElement root = Send(callName, Write("Item", item), fields);
            ItemID = (string)root.Element(X + "ItemID") ?? ItemID;
            StartTime = (DateTime?)root.Element(X + "StartTime") ?? StartTime;
            EndTime = (DateTime?)root.Element(X + "EndTime") ?? EndTime;
            FeeList = new FeeTypeCollection();
            FeeList.AddRange(ReadAll<FeeType>(root.Element(X + "Fees"), "Fee"));
            return FeeList;
        }

        protected static IEnumerable<XElement> DeletedFields(StringCollection fields)
        {
            return fields?.Select(f => new XElement(X + "DeletedField", f));
        }
    }

    public class AddItemCall : ListingCall
    {
        public AddItemCall(ApiContext context) : base(context) { }
        public FeeTypeCollection AddItem(ItemType item) => SendItem("AddItem", item);
    }

    public class AddFixedPriceItemCall : ListingCall
    {
        public AddFixedPriceItemCall(ApiContext context) : base(context) { }
        public FeeTypeCollection AddFixedPriceItem(ItemType item) => SendItem("AddFixedPriceItem", item);
    }

    public class VerifyAddItemCall : ListingCall
    {
        public VerifyAddItemCall(ApiContext context) : base(context) { }
        public FeeTypeCollection VerifyAddItem(ItemType item) => SendItem("VerifyAddItem", item);
    }

    public class VerifyAddFixedPriceItemCall : ListingCall
    {
        public VerifyAddFixedPriceItemCall(ApiContext context) : base(context) { }
        public FeeTypeCollection VerifyAddFixedPriceItem(ItemType item) => SendItem("VerifyAddFixedPriceItem", item);
    }

    public class ReviseItemCall : ListingCall
    {
        public ReviseItemCall(ApiContext context) : base(context) { }
        public FeeTypeCollection ReviseItem(ItemType item, StringCollection deletedFields, bool verifyOnly)
            => SendItem("ReviseItem", item, DeletedFields(deletedFields), verifyOnly ? new XElement(X + "VerifyOnly", true) : null);
    }

    public class ReviseFixedPriceItemCall : ListingCall
    {
        public ReviseFixedPriceItemCall(ApiContext context) : base(context) { }
        public FeeTypeCollection ReviseFixedPriceItem(ItemType item, StringCollection deletedFields)
            => SendItem("ReviseFixedPriceItem", item, DeletedFields(deletedFields));
    }

    public class RelistItemCall : ListingCall
    {
        public RelistItemCall(ApiContext context) : base(context) { }
        public FeeTypeCollection RelistItem(ItemType item, StringCollection deletedFields)
            => SendItem("RelistItem", item, DeletedFields(deletedFields));
    }

    public class RelistFixedPriceItemCall : ListingCall
    {
        public RelistFixedPriceItemCall(ApiContext context) : base(context) { }
        public FeeTypeCollection RelistFixedPriceItem(ItemType item, StringCollection deletedFields)
            => SendItem("RelistFixedPriceItem", item, DeletedFields(deletedFields));
    }

    public class EndItemCall : ApiCall
    {
        public EndItemCall(ApiContext context) : base(context) { }

        public DateTime EndItem(string itemId, EndReasonCodeType reason, string sellerInventoryId)
        {
            XElement root = Send("EndItem", new XElement(X + "ItemID", itemId), new XElement(X + "EndingReason", reason),
                sellerInventoryId != null ? new XElement(X + "SellerInventoryID", sellerInventoryId) : null);
            return (DateTime?)root.Element(X + "EndTime") ?? default(DateTime);
        }
    }

    public class EndFixedPriceItemCall : ApiCall
    {
        public EndFixedPriceItemCall(ApiContext context) : base(context) { }

        public DateTime EndFixedPriceItem(string itemId, EndReasonCodeType reason, string sku)
        {
            XElement root = Send("EndFixedPriceItem", new XElement(X + "ItemID", itemId), new XElement(X + "EndingReason", reason),
                sku != null ? new XElement(X + "SKU", sku) : null);
            return (DateTime?)root.Element(X + "EndTime") ?? default(DateTime);
        }
    }
}
