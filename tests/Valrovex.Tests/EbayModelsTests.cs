/*
 * Tests the XML serialization of the eBay bulk data exchange and trading models. One test builds a
 * fixed-price add request for a card and writes it the way the uploaded feed file is written. It
 * checks element names and values under the eBay namespace, reads the document back, and converts
 * the request into a relist request. The other two tests deserialize sample response documents,
 * one of bulk add responses and one GetOrders answer, and check acknowledgements, IDs, fees,
 * errors, amounts and transactions. WriteFeed and Read wrap XmlSerializer for the two directions.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using Valrovex.CommLib.eBay.Helpers;
using GetOrdersResponseType = Valrovex.CommLib.eBay.Models.eBayApi.GetOrdersResponseType;
using Valrovex.CommLib.eBay.Models.LMSFeedXMLs;
using Xunit;

namespace Valrovex.Tests
{
    public class EbayModelsTests
    {
        /// <summary>
        /// Every element the tests look up is in this namespace, so each lookup prefixes the name
        /// with it.
        /// </summary>
        private static readonly XNamespace Eb = "urn:ebay:apis:eBLBaseComponents";

        // Written as BelvonoEbay.SerializeToXmlDocument writes the feed file it uploads.
        private static XDocument WriteFeed(BulkDataExchangeRequestsType bulk)
        {
            using (var ms = new MemoryStream())
            {
                // The second argument is the default namespace XmlSerializer uses for types that
                // declare none.
                new XmlSerializer(bulk.GetType(), "http://www.w3.org/2001/XMLSchema").Serialize(ms, bulk);
                // Rewinds the stream, since after Serialize the position is at its end and Load
                // would read nothing.
                ms.Position = 0;
                return XDocument.Load(ms);
            }
        }

        private static T Read<T>(string xml)
        {
            // Read deserializes with no default namespace and relies on the model types to declare
            // the eBay namespace.
            using (var reader = new StringReader(xml))
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }

        [Fact]
        public void BulkRequestsFile_AddFixedPriceItemForCard_WritesSchemaNamesAndReadsBack()
        {
            // One guid ties the request together: its N form is the item UUID, and its default
            // form is the MessageID.
            var cardGuid = Guid.NewGuid();
            // The fields CreateItem_New and BuildShippingDetails_New set for a fixed-price card.
            var item = new ItemType
            {
                Title = "1986 Fleer #57 Rookie", UUID = cardGuid.ToString("N"), SKU = "B12-3 KRZ=1A",
                ListingType = ListingTypeCodeType.FixedPriceItem, ListingDuration = "GTC", Quantity = 1,
                CurrencyCode = CurrencyCodeType.CAD, CountryCode = CountryCodeType.CA, DispatchTimeMaxCode = 2,
                ConditionIDValue = "4000",
                ConditionDescriptors = new[] { new ConditionDescriptor { Name = "40001", Values = new[] { "400010" } } },
                PrimaryCategory = new CategoryType { CategoryID = "261328" },
                StartPrice = new AmountType { currencyID = CurrencyCodeType.CAD, Value = 12.5 },
                ShippingDetails = new ShippingDetailsType
                {
                    ShippingType = ShippingTypeCodeType.Flat, GlobalShippingValue = true,
                    ShippingServiceOptions = new[] { new ShippingServiceOptionsType { ShippingService = "CA_PostLettermail", ShippingServicePriority = 1, ShippingServicePrioritySpecified = true, ShippingServiceCost = new AmountType { currencyID = CurrencyCodeType.CAD, Value = 2 } } },
                },
                ReturnPolicy = new ReturnPolicyType { ReturnsAcceptedOption = "ReturnsAccepted", ReturnsWithinOption = "Days_30" },
                ListingDetails = new ListingDetailsType { MinimumBestOfferPrice = new AmountType { currencyID = CurrencyCodeType.CAD, Value = 9 } },
                Storefront = new StorefrontType { StoreCategoryID = 7, StoreCategoryName = "Hockey" },
            };
            var bulk = new BulkDataExchangeRequestsType();
            bulk.Items = new[] { new AddFixedPriceItemRequestType { Item = item, MessageID = cardGuid.ToString() } };

            // Serializes the feed into an XDocument so that element names and text can be checked.
            var doc = WriteFeed(bulk);
            var request = doc.Root.Element(Eb + "AddFixedPriceItemRequest");
            var written = request.Element(Eb + "Item");
            Assert.Equal("BulkDataExchangeRequests", doc.Root.Name.LocalName);
            Assert.Equal(cardGuid.ToString(), (string)request.Element(Eb + "MessageID"));
            // Several property names differ from their element names: CurrencyCode is written as
            // Currency, CountryCode as Country, ConditionIDValue as ConditionID and
            // GlobalShippingValue as GlobalShipping.
            Assert.Equal("CAD", (string)written.Element(Eb + "Currency"));
            Assert.Equal("CA", (string)written.Element(Eb + "Country"));
            Assert.Equal("4000", (string)written.Element(Eb + "ConditionID"));
            Assert.Equal("400010", (string)written.Element(Eb + "ConditionDescriptors").Element(Eb + "ConditionDescriptor").Element(Eb + "Value"));
            // StartPrice carries its currency as an attribute and its amount, 12.5, as element
            // text.
            Assert.Equal("CAD", (string)written.Element(Eb + "StartPrice").Attribute("currencyID"));
            Assert.Equal(12.5, (double)written.Element(Eb + "StartPrice"));
            Assert.Equal("true", (string)written.Element(Eb + "ShippingDetails").Element(Eb + "GlobalShipping"));
            Assert.Equal("CA_PostLettermail", (string)written.Element(Eb + "ShippingDetails").Element(Eb + "ShippingServiceOptions").Element(Eb + "ShippingService"));
            // Only MinimumBestOfferPrice is set in ListingDetails, so no EndTime element may be
            // written.
            Assert.Null(written.Element(Eb + "ListingDetails").Element(Eb + "EndTime"));

            // Reading the written document back must restore the price, the category and the store
            // category.
            var back = (AddFixedPriceItemRequestType)Read<BulkDataExchangeRequestsType>(doc.ToString()).Items.Single();
            Assert.Equal(12.5, back.Item.StartPrice.Value);
            Assert.Equal("261328", back.Item.PrimaryCategory.CategoryID);
            Assert.Equal(7, back.Item.Storefront.StoreCategoryID);

            // A failed add is retried as a relist of the same item and message.
            var relist = WriteFeed(BulkDataExchangeConverterHelper.ConvertAddFixedItemsToRelistFixedIItems(bulk))
                .Root.Element(Eb + "RelistFixedPriceItemRequest");
            // The relist keeps the UUID in N form, 32 hex digits with no hyphens, and keeps the
            // MessageID in its default hyphenated form.
            Assert.Equal(cardGuid.ToString("N"), (string)relist.Element(Eb + "Item").Element(Eb + "UUID"));
            Assert.Equal(cardGuid.ToString(), (string)relist.Element(Eb + "MessageID"));
        }

        [Fact]
        public void BulkResponsesFile_ReadsAckItemIdFeesAndErrors()
        {
            // Two responses: a warning that still carries an item ID, times and fees, and a
            // failure with error 488 and one error parameter.
            var xml = @"<BulkDataExchangeResponses xmlns=""urn:ebay:apis:eBLBaseComponents"">
  <AddFixedPriceItemResponse>
    <Timestamp>2026-12-13T10:00:00.000Z</Timestamp><Ack>Warning</Ack><CorrelationID>card-1</CorrelationID>
    <Errors><ShortMessage>Title changed.</ShortMessage><LongMessage>Title changed.</LongMessage><ErrorCode>21917091</ErrorCode><SeverityCode>Warning</SeverityCode><ErrorClassification>RequestError</ErrorClassification></Errors>
    <Version>1271</Version><Build>E1271</Build><ItemID>110012345678</ItemID>
    <StartTime>2026-12-13T10:00:00.000Z</StartTime><EndTime>2027-01-12T10:00:00.000Z</EndTime>
    <Fees><Fee><Name>InsertionFee</Name><Fee currencyID=""USD"">0.0</Fee></Fee><Fee><Name>ListingFee</Name><Fee currencyID=""USD"">0.35</Fee></Fee></Fees>
    <CategoryID>261328</CategoryID>
  </AddFixedPriceItemResponse>
  <AddFixedPriceItemResponse>
    <Ack>Failure</Ack><CorrelationID>card-2</CorrelationID>
    <Errors><ShortMessage>Duplicate UUID.</ShortMessage><LongMessage>Item with user supplied UUID details already exists. Old item ID=262837891429.</LongMessage><ErrorCode>488</ErrorCode><SeverityCode>Error</SeverityCode><ErrorParameters ParamID=""0""><Value>262837891429</Value></ErrorParameters></Errors>
  </AddFixedPriceItemResponse>
</BulkDataExchangeResponses>";

            // The Items entries are cast to the add response type; both elements in the sample are
            // of that kind.
            var items = Read<BulkDataExchangeResponsesType>(xml).Items.Cast<AddFixedPriceItemResponseType>().ToArray();

            Assert.Equal(AckCodeType.Warning, items[0].Ack);
            Assert.Equal("card-1", items[0].CorrelationID);
            Assert.Equal("110012345678", items[0].ItemID);
            // EndTime is parsed from the Z-suffixed text and compared after conversion to UTC.
            Assert.Equal(new DateTime(2027, 1, 12, 10, 0, 0, DateTimeKind.Utc), items[0].EndTime.ToUniversalTime());
            // Each Fees entry holds a name and a nested Fee amount with its currency attribute.
            var listingFee = items[0].Fees.Single(f => f.Name == "ListingFee").Fee;
            Assert.Equal(0.35, listingFee.Value);
            Assert.Equal(CurrencyCodeType.USD, listingFee.currencyID);

            Assert.Equal(AckCodeType.Failure, items[1].Ack);
            // Picks the one error with Error severity out of the Errors array.
            var error = items[1].Errors.Single(e => e.SeverityCode == SeverityCodeType.Error);
            Assert.Equal("488", error.ErrorCode);
            Assert.NotNull(error.ErrorParameters[0]);
            Assert.EndsWith("item ID=262837891429.", error.LongMessage);
        }

        [Fact]
        public void GetOrdersAnswer_ReadsOrderWithTwoTransactions()
        {
            var xml = @"<?xml version=""1.0"" encoding=""UTF-8""?>
<GetOrdersResponse xmlns=""urn:ebay:apis:eBLBaseComponents"">
  <Timestamp>2026-12-13T10:00:00.000Z</Timestamp><Ack>Success</Ack><Version>1271</Version>
  <PaginationResult><TotalNumberOfPages>1</TotalNumberOfPages><TotalNumberOfEntries>1</TotalNumberOfEntries></PaginationResult>
  <HasMoreOrders>false</HasMoreOrders>
  <OrderArray>
    <Order>
      <OrderID>12-34567-89012</OrderID><OrderStatus>Completed</OrderStatus>
      <AdjustmentAmount currencyID=""USD"">0.0</AdjustmentAmount>
      <CheckoutStatus><eBayPaymentStatus>NoPaymentFailure</eBayPaymentStatus><LastModifiedTime>2026-12-12T08:30:00.000Z</LastModifiedTime><PaymentMethod>PayPal</PaymentMethod><Status>Complete</Status></CheckoutStatus>
      <CreatedTime>2026-12-12T08:00:00.000Z</CreatedTime>
      <ShippingAddress><Name>Jo Collector</Name><Street1>1 Main St</Street1><Street2></Street2><CityName>Springfield</CityName><StateOrProvince>IL</StateOrProvince><Country>US</Country><CountryName>United States</CountryName><PostalCode>62701</PostalCode></ShippingAddress>
      <ShippingServiceSelected><ShippingService>USPSFirstClass</ShippingService><ShippingServiceCost currencyID=""USD"">4.0</ShippingServiceCost></ShippingServiceSelected>
      <Subtotal currencyID=""USD"">21.5</Subtotal><Total currencyID=""USD"">25.5</Total>
      <TransactionArray>
        <Transaction><Buyer><Email>jo@example.com</Email></Buyer><Item><ItemID>110012345678</ItemID><Site>US</Site><Title>1986 Fleer #57</Title><SKU>B12-3 KRZ=1A</SKU><ConditionID>4000</ConditionID></Item><QuantityPurchased>1</QuantityPurchased><TransactionID>2001</TransactionID><TransactionPrice currencyID=""USD"">12.0</TransactionPrice></Transaction>
        <Transaction><Item><ItemID>110012345679</ItemID><Site>US</Site><SKU>B12-4 KRZ=1B</SKU></Item><QuantityPurchased>1</QuantityPurchased><TransactionID>2002</TransactionID><TransactionPrice currencyID=""USD"">9.5</TransactionPrice></Transaction>
      </TransactionArray>
      <BuyerUserID>collector42</BuyerUserID><PaidTime>2026-12-12T08:30:00.000Z</PaidTime>
    </Order>
  </OrderArray>
  <OrdersPerPage>100</OrdersPerPage><PageNumber>1</PageNumber><ReturnedOrderCountActual>1</ReturnedOrderCountActual>
</GetOrdersResponse>";

            // A one-page answer holding a single order with two transactions, the second without
            // buyer details.
            var answer = Read<GetOrdersResponseType>(xml);
            var order = answer.OrderArray.Order.Single();

            Assert.Equal(1, answer.PaginationResult.TotalNumberOfPages);
            Assert.Equal("12-34567-89012", order.OrderID);
            Assert.Equal(CompleteStatusCodeType.Complete, order.CheckoutStatus.Status);
            Assert.Equal(BuyerPaymentMethodCodeType.PayPal, order.CheckoutStatus.PaymentMethod);
            // PaidTime is present, so PaidTimeSpecified is true; there is no ShippedTime, so
            // ShippedTimeSpecified stays false.
            Assert.True(order.PaidTimeSpecified);
            Assert.False(order.ShippedTimeSpecified);
            Assert.Equal("collector42", order.BuyerUserID);
            Assert.Equal(CountryCodeType.US, order.ShippingAddress.Country);
            Assert.Equal("62701", order.ShippingAddress.PostalCode);
            Assert.Equal("USPSFirstClass", order.ShippingServiceSelected.ShippingService);
            Assert.Equal(25.5, order.Total.Value);
            // Transactions keep their document order, so the SKUs come back in the order written.
            Assert.Equal(new[] { "B12-3 KRZ=1A", "B12-4 KRZ=1B" }, order.TransactionArray.Select(t => t.Item.SKU));
            Assert.Equal("2002", order.TransactionArray[1].TransactionID);
            Assert.Equal(9.5, order.TransactionArray[1].TransactionPrice.Value);
            // The transaction price keeps the currency given in its attribute.
            Assert.Equal(CurrencyCodeType.USD, order.TransactionArray[1].TransactionPrice.currencyID);
        }
    }
}
