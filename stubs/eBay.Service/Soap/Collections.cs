// Stand-in for the eBay .NET SDK (eBay.Service): the SDK's typed collections.
using System.Collections.Generic;

namespace eBay.Service.Core.Soap
{
    public class StringCollection : List<string>
    {
        public StringCollection() { }
        public StringCollection(IEnumerable<string> items) : base(items) { }
    }

    public class DetailNameCodeTypeCollection : List<DetailNameCodeType> { }
    public class DetailLevelCodeTypeCollection : List<DetailLevelCodeType> { }
    public class BuyerPaymentMethodCodeTypeCollection : List<BuyerPaymentMethodCodeType> { }
    public class ErrorTypeCollection : List<ErrorType> { }
    public class FeeTypeCollection : List<FeeType> { }
    public class ItemTypeCollection : List<ItemType> { }
    public class NameValueListTypeCollection : List<NameValueListType> { }
    public class OrderTypeCollection : List<OrderType> { }
    public class TransactionTypeCollection : List<TransactionType> { }
    public class OrderTransactionTypeCollection : List<OrderTransactionType> { }
    public class ShippingServiceOptionsTypeCollection : List<ShippingServiceOptionsType> { }
    public class InternationalShippingServiceOptionsTypeCollection : List<InternationalShippingServiceOptionsType> { }
}
