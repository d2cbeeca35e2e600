/*
 * Converts bulk data exchange request batches from add requests into relist requests, and single
 * add requests into relist or auction add requests. Each converted request gets only the Item and
 * MessageID of its source. The batch methods build a new array the same length as origen.Items and
 * fill it by index, so output order matches input order.
 */
using System.Linq;

namespace Valrovex.CommLib.eBay.Helpers
{
    using Models.LMSFeedXMLs;

    public static class BulkDataExchangeConverterHelper
    {
        /// <summary>
        /// Every element of origen.Items must be an AddFixedPriceItemRequestType, or the cast below
        /// throws InvalidCastException. A null Items makes Count() throw ArgumentNullException, and
        /// an empty Items gives an empty array.
        /// </summary>
        public static BulkDataExchangeRequestsType ConvertAddFixedItemsToRelistFixedIItems(BulkDataExchangeRequestsType origen)
        {
            var retorno = new BulkDataExchangeRequestsType();

            retorno.Items =
                new RelistFixedPriceItemRequestType[origen.Items.Count()];

            // Position i in the output holds the conversion of position i in the input; for
            // example, three inputs give three relist requests in the same order.
            for (int i = 0; i < origen.Items.Count(); i++)
            {
                var item = (AddFixedPriceItemRequestType)origen.Items[i];
                retorno.Items[i] = new RelistFixedPriceItemRequestType
                {
                    Item = item.Item,
                    MessageID = item.MessageID
                };
            }

            return retorno;
        }

        /// <summary>
        /// Works like the fixed-price batch method, but every element of origen.Items must be an
        /// AddItemRequestType.
        /// </summary>
        public static BulkDataExchangeRequestsType ConvertAddAuctionItemsToRelistAuctionIItems(BulkDataExchangeRequestsType origen)
        {
            var retorno = new BulkDataExchangeRequestsType();

            retorno.Items =
                new RelistItemRequestType[origen.Items.Count()];

            for (int i = 0; i < origen.Items.Count(); i++)
            {
                var item = (AddItemRequestType)origen.Items[i];
                retorno.Items[i] = new RelistItemRequestType
                {
                    Item = item.Item,
                    MessageID = item.MessageID
                };
            }

            return retorno;
        }

        public static RelistFixedPriceItemRequestType ConvertAddFixedItemToRelistItem(AddFixedPriceItemRequestType origen)
        {
            return new RelistFixedPriceItemRequestType
            {
                Item = origen.Item,
                MessageID = origen.MessageID
            };

        }

        /// <summary>
        /// Only Item and MessageID are set on the new auction request.
        /// </summary>
        public static AddItemRequestType ConvertAddFixedItemToAuctionItem(AddFixedPriceItemRequestType origen)
        {
            return new AddItemRequestType
            {
                Item = origen.Item,
                MessageID = origen.MessageID
            };

        }
    }
}
