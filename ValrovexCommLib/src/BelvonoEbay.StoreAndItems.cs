using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using Valrovex.PelritixLib;
using Valrovex.DB;
using eBay.Service.EPS;
using eBay.Service.Core.Sdk;
using eBay.Service.Call;
using System.Xml.Serialization;
using System.Xml.Linq;
using Valrovex.CommLib.eBay.Models;
using Valrovex.CommLib.eBay.Models.LMSFeedXMLs;
using Valrovex.CommLib.eBay.Models.eBayApi;
using DetailLevelCodeType = Valrovex.CommLib.eBay.Models.LMSFeedXMLs.DetailLevelCodeType;
using System.IO;
using RestSharp;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Net.Http.Headers;
using System.Net;
using System.Security.Cryptography;
using HtmlAgilityPack;
using Newtonsoft.Json;
using System.IO.Compression;

namespace Valrovex.CommLib
{
    public partial class BelvonoEbay
    {
        #region New eBay API Call
        /// <summary>
        /// Fetches the site's URL details and stores each non-empty URL in _iniEbay, under the
        /// section "url" plus the site's StringSiteCode and keyed by URL type, then saves the file.
        /// It returns true whenever the HTTP call succeeds, because the Ack in the reply is not
        /// checked. A reply without a URLDetails list makes the foreach throw into the catch, which
        /// reports the error and returns false.
        /// </summary>
        public bool GeteBayURLDetails_New()
        {
            GeteBayDetailsResponse _res = new GeteBayDetailsResponse();
            bool reval = false;
            try
            {
                var client = new RestClient(KeBayConsts.TradingApiUrl);
                var request = new RestRequest(RestSharp.Method.POST);
                // The same compatibility level goes into the header and into the Version field of
                // the request body.
                var compatibilityLevel = "1271";
                Guid MessageId = Guid.NewGuid();

                request.AddHeader("X-EBAY-API-CALL-NAME", "GeteBayDetails");
                request.AddHeader("X-EBAY-API-COMPATIBILITY-LEVEL", compatibilityLevel);
                // The site-id header comes from _eBayKmc.GetSiteCode through
                // ConvertToLMSSiteCodeType, so _eBayKmc must be set before this call; if it is
                // null, the exception lands in the catch and the method returns false.
                request.AddHeader("X-EBAY-API-SITEID", ConvertToLMSSiteCodeType(_eBayKmc.GetSiteCode));
                String requestData = Serialize(new GeteBayDetailsRequest
                {
                    RequesterCredentials = new RequesterCredentials() { EBayAuthToken = apiContext.ApiCredential.eBayToken },
                    DetailName = global::eBay.Service.Core.Soap.DetailNameCodeType.URLDetails,
                    ErrorLanguage = "en_CA",
                    MessageID = MessageId.ToString(),
                    Version = compatibilityLevel,
                    WarningLevel = "High"
                });
                request.AddParameter("text/xml", requestData, ParameterType.RequestBody);

                IRestResponse restResponse = client.Execute(request);
                if (restResponse.IsSuccessful)
                {
                    _res = Deserialize<GeteBayDetailsResponse>(restResponse.Content);
                    // An empty body makes Deserialize return null, and reading URLDetails from it
                    // then throws into the catch.
                    foreach (var urlDetails in _res.URLDetails)
                    {
                        log.Info("URL:\t" + urlDetails.URL + "\tDetails:\t" + urlDetails.DetailVersion + "\tType:\t" + urlDetails.URLType);
                        if (!string.IsNullOrEmpty(urlDetails.URL))
                        {
                            // A later entry with the same URL type overwrites an earlier one in
                            // memory, and nothing reaches disk until Save below.
                            _iniEbay.Write("url" + _eBayKmc.StringSiteCode, urlDetails.URLType.ToString(), urlDetails.URL);
                        }
                    }
                    _iniEbay.Save();
                    reval = true;
                }
                else
                {
                    // On an HTTP failure _res is still the empty object created at the start of
                    // the method.
                    _ResMan.HandleEbayException_New("GeteBayDetails", null, _res);
                    log.Info("Exception::GeteBayShippingServiceDetails_New: " + restResponse.ErrorMessage);
                }
            }
            catch (Exception ex)
            {
                _ResMan.HandleEbayException_New("GeteBayDetails", ex, null);
            }
            return reval;
        }

        /// <summary>
        /// Reads URL details straight from a raw XML reply with LINQ to XML and writes them to the
        /// same _iniEbay section that GeteBayURLDetails_New uses. It returns true only if at least
        /// one URLDetails element was written.
        /// </summary>
        private bool FixEBayUrlDetailsError(string SoapResponse)
        {
            log.Info("Attempt to fix eBay UrlDetails Bug");
            log.Info("SoapResponseSTART:::");
            log.Info(SoapResponse);
            log.Info("SoapResponseEND:::");
            bool reval = false;
            log.Error("FixEBayUrlDetailsError::step 1");
            XNamespace ws = "urn:ebay:apis:eBLBaseComponents";
            log.Error("FixEBayUrlDetailsError::step 2");
            // Removing every occurrence of the namespace URI turns xmlns="urn:..." into xmlns="",
            // which puts all elements in no namespace. The plain names "URLDetails", "URLType" and
            // "URL" below then match; with the namespace still in place, Descendants would find
            // nothing. Parse throws on malformed XML, and that exception is not caught here.
            XDocument doc = XDocument.Parse(SoapResponse.Replace(ws.ToString(), ""));
            log.Error("FixEBayUrlDetailsError::step 3");
            if (doc != null)
            {
                log.Error("FixEBayUrlDetailsError::step 4");
                // Element returns null when a child is missing, so a URLDetails element without
                // URLType or URL makes .Value throw in the loop below, and the exception reaches
                // the caller.
                var lstURLDetails = doc.Descendants("URLDetails").Select(urldet => new
                {
                    URLType = urldet.Element("URLType"),
                    URL = urldet.Element("URL")
                }).ToList();
                log.Error("FixEBayUrlDetailsError::step 5");
                foreach (var URLDetails in lstURLDetails)
                {
                    log.Error("FixEBayUrlDetailsError::step 6");
                    _iniEbay.Write("url" + _eBayKmc.StringSiteCode, URLDetails.URLType.Value, URLDetails.URL.Value);
                    reval = true; //return true if at least one URL is available
                }
                log.Error("FixEBayUrlDetailsError::step 7");
                // Save runs even when no URLDetails element was found, and in that case the method
                // returns false.
                _iniEbay.Save();
                log.Error("FixEBayUrlDetailsError::step 8");
            }
            return reval;
        }

        /// <summary>
        /// Requests only the store's category structure. On an Ack of Success or Warning it saves
        /// the custom categories to ebay\storecats.lst under the application data folder. Those two
        /// Acks return true even when the store has no custom categories, and then no file is
        /// written. HTTP failures and error Acks return false without logging, and exceptions are
        /// logged and return false.
        /// </summary>
        public bool GetStore_New()
        {
            var _res = new GeteBayDetailsResponse();
            bool reval = false;

            try
            {
                log.Info($"GetStore_New");
                var client = new RestSharp.RestClient(KeBayConsts.TradingApiUrl);
                var request = new RestSharp.RestRequest(RestSharp.Method.POST);
                var compatibilityLevel = "1271";
                request.AddHeader("X-EBAY-API-CALL-NAME", "GetStore");
                request.AddHeader("X-EBAY-API-COMPATIBILITY-LEVEL", compatibilityLevel);
                request.AddHeader("X-EBAY-API-SITEID", ConvertToLMSSiteCodeType(_eBayKmc.GetSiteCode));

                var requestData = Serialize(new GetStoreRequest
                {
                    RequesterCredentials = new RequesterCredentials() { EBayAuthToken = apiContext.ApiCredential.eBayToken },
                    CategoryStructureOnly = true
                });
                request.AddParameter("text/xml", requestData, RestSharp.ParameterType.RequestBody);

                // Execute the request
                IRestResponse restResponse = client.Execute(request);
                if (restResponse.IsSuccessful)
                {
                    // An empty body deserializes to null, and reading Ack then throws into the
                    // catch.
                    var restResult = Deserialize<GetStoreResponseType>(restResponse.Content);
                    if (restResult.Ack == AckCodeType.Success || restResult.Ack == AckCodeType.Warning)
                    {
                        // Handle success logic
                        var storecsPath = Path.Combine(_km.AppDataFolder, @"ebay\storecats.lst");
                        if (restResult.Store != null && restResult.Store.CustomCategories != null)
                        {
                            EBStoreCategories.SaveStoreCategsFromeBay(restResult.Store.CustomCategories, storecsPath);
                        }
                        reval = true;
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error($"GetStore_New", ex);
            }
            return reval;
        }
        #endregion New eBay API Call

        /// <summary>
        /// Builds a dictionary from profile ID to display label for the flat shipping discount
        /// profiles, using the SDK call, and saves it under EB_DISCPROF plus the site code. Nothing
        /// is saved unless _ResMan reports success. On failure the method returns false, and the
        /// error details are whatever HandleEbayException recorded.
        /// </summary>
        public bool GetDiscountProfiles()
        {
            string methodname = "GetDiscountProfiles";

            bool reval = false;

            Dictionary<string, string> DictDiscProf = new Dictionary<string, string>();
            // The empty key and value pair is always part of the saved dictionary, even when eBay
            // returns no profiles. Add throws ArgumentException on a duplicate key, so a profile
            // whose ID is empty or repeats an earlier one throws here, outside the try, and the
            // exception reaches the caller.
            DictDiscProf.Add("", "");

            GetShippingDiscountProfilesCall _call = new GetShippingDiscountProfilesCall(apiContext);

            try
            {
                _call.GetShippingDiscountProfiles();
                _ResMan.HandleSuccess(methodname);
            }
            catch (Exception ex)
            {
                _ResMan.HandleEbayException(methodname, ex, _call);
            }

            // Success is read right after HandleSuccess or HandleEbayException, so it reflects
            // this call and not an earlier one.
            if (_ResMan.Success)
            {

                var res = _call.FlatShippingDiscount;
                if (res != null)
                {
                    if (res.DiscountProfile != null)
                    {
                        foreach (var dp in res.DiscountProfile)
                        {
                            // Profiles without an EachAdditionalAmount are left out of the list.
                            if (dp.EachAdditionalAmount != null)
                            {
                                log.Info("GDP  ID: " + dp.DiscountProfileID + "  Name: " + dp.DiscountProfileName + "  Amount:" + dp.EachAdditionalAmount.Value.ToString("F2") + " " + dp.EachAdditionalAmount.currencyID.ToString());
                                // The label is the profile name followed by the amount with two
                                // decimals, so the name "Std" with amount 1.5 gives "Std (1.50)".
                                // F2 uses the current culture, so the decimal mark can differ from
                                // one machine to another.
                                DictDiscProf.Add(dp.DiscountProfileID, dp.DiscountProfileName + " (" + dp.EachAdditionalAmount.Value.ToString("F2") + ")");
                            }
                        }
                    }
                }


                // The dictionary key needs StringSiteCode, so the eBay setup is loaded first if it
                // is missing.
                if (_eBayKmc == null) ReadEbaySetup();
                // If the save fails, LastError is set below and the method returns false.
                reval = _DictionnaryMan.SaveDictionnary(EB_DISCPROF + _eBayKmc.StringSiteCode, DictDiscProf);

                if (!reval) _ResMan.LastError = "Cannot save Discount Profile List";
            }

            return reval;
        }

        /// <summary>
        /// REST version of GetDiscountProfiles that builds the same dictionary and saves it under
        /// the same key. It calls neither HandleSuccess nor HandleEbayException. An HTTP failure
        /// returns false with LastError unchanged, and any exception, including one from a
        /// duplicate profile ID, is only logged, so nothing is saved.
        /// </summary>
        public bool GetDiscountProfiles_New()
        {
            string methodname = "GetDiscountProfiles";

            bool reval = false;

            var _res = new Valrovex.CommLib.eBay.Models.eBayApi.GetShippingDiscountProfilesResponseType();
            var compatibilityLevel = "1271";
            var messageId = Guid.NewGuid();
            try
            {
                var client = new RestSharp.RestClient(KeBayConsts.TradingApiUrl);
                var request = new RestSharp.RestRequest(RestSharp.Method.POST);

                Dictionary<string, string> DictDiscProf = new Dictionary<string, string>();
                // Same empty pair as in GetDiscountProfiles, so both versions save dictionaries of
                // the same shape.
                DictDiscProf.Add("", "");

                request.AddHeader("X-EBAY-API-CALL-NAME", "GetShippingDiscountProfiles");
                request.AddHeader("X-EBAY-API-COMPATIBILITY-LEVEL", compatibilityLevel);
                request.AddHeader("X-EBAY-API-SITEID", ConvertToLMSSiteCodeType(_eBayKmc.GetSiteCode));
                String requestData = Serialize(new GetShippingDiscountProfilesRequestType
                {
                    RequesterCredentials = new RequesterCredentials() { EBayAuthToken = apiContext.ApiCredential.eBayToken },
                });
                request.AddParameter("text/xml", requestData, RestSharp.ParameterType.RequestBody);
                IRestResponse restResponse = client.Execute(request);
                if (restResponse.IsSuccessful)
                {
                    // An empty body makes response null, and reading Ack throws into the catch,
                    // which logs it and returns false.
                    var response = Deserialize<Valrovex.CommLib.eBay.Models.eBayApi.GetShippingDiscountProfilesResponseType>(restResponse.Content);
                    // A response with an error Ack (an expired token, say) saves nothing.
                    if (response.Ack != AckCodeType.Success && response.Ack != AckCodeType.Warning)
                    {
                        _ResMan.LastError = "Cannot get Discount Profile List";
                        return reval;
                    }

                    var res = response.FlatShippingDiscount;
                    if (res != null)
                    {
                        if (res.DiscountProfile != null)
                        {
                            foreach (var dp in res.DiscountProfile)
                            {
                                if (dp.EachAdditionalAmount != null)
                                {
                                    log.Info("GDP  ID: " + dp.DiscountProfileID + "  Name: " + dp.DiscountProfileName + "  Amount:" + dp.EachAdditionalAmount.Value.ToString("F2") + " " + dp.EachAdditionalAmount.currencyID.ToString());
                                    // A duplicate or empty profile ID throws here, inside the try,
                                    // so the whole list is dropped and only a log entry remains.
                                    DictDiscProf.Add(dp.DiscountProfileID, dp.DiscountProfileName + " (" + dp.EachAdditionalAmount.Value.ToString("F2") + ")");
                                }
                            }
                        }
                    }


                    if (_eBayKmc == null) ReadEbaySetup();
                    // The save happens only after every profile has been added, so a partial list
                    // is never written.
                    reval = _DictionnaryMan.SaveDictionnary(EB_DISCPROF + _eBayKmc.StringSiteCode, DictDiscProf);

                    if (!reval) _ResMan.LastError = "Cannot save Discount Profile List";
                }
            }
            catch (Exception ex)
            {
                log.Error(methodname, ex);
            }

            return reval;
        }


        /// <summary>
        /// Reads _ResMan.CanAddItem on each access; this class keeps no copy of the value.
        /// </summary>
        internal bool CanAddItem
        {
            get
            {
                return _ResMan.CanAddItem;
            }
        }

        /// <summary>
        /// Returns the listing's ApplicationData through a REST GetItem call. It returns an empty
        /// string when the HTTP call fails or the Ack is neither Success nor Warning, and in those
        /// cases _ResMan is left unchanged. Exceptions, such as a reply without an Item, go to
        /// HandleEbayException with no call object. If the item has no ApplicationData element,
        /// XmlSerializer leaves the field null, and null is returned.
        /// </summary>
        public string GetApplicationDataByItemID_New(string itemId)
        {
            string methodname = "GetItem";

            var _res = new GetItemResponseType();
            String reval = string.Empty;
            try
            {
                var client = new RestSharp.RestClient(KeBayConsts.TradingApiUrl);
                var request = new RestSharp.RestRequest(RestSharp.Method.POST);
                var compatibilityLevel = "1271";
                var MessageId = Guid.NewGuid();

                request.AddHeader("X-EBAY-API-CALL-NAME", "GetItem");
                request.AddHeader("X-EBAY-API-COMPATIBILITY-LEVEL", compatibilityLevel);
                request.AddHeader("X-EBAY-API-SITEID", ConvertToLMSSiteCodeType(_eBayKmc.GetSiteCode));
                var requestData = Serialize(new GetItemRequestType
                {
                    RequesterCredentials = new RequesterCredentials() { EBayAuthToken = apiContext.ApiCredential.eBayToken },
                    ItemID = itemId
                });
                request.AddParameter("text/xml", requestData, RestSharp.ParameterType.RequestBody);
                IRestResponse restResponse = client.Execute(request);
                if (restResponse.IsSuccessful)
                {
                    var response = Deserialize<GetItemResponseType>(restResponse.Content);
                    if (response.Ack == AckCodeType.Success || response.Ack == AckCodeType.Warning)
                    {
                        _ResMan.HandleSuccess(methodname);
                        reval = response.Item.ApplicationData;
                    }
                }
            }
            catch (Exception ex)
            {
                _ResMan.HandleEbayException(methodname, ex, null);
            }

            return reval;
        }

        /// <summary>
        /// SDK version of GetApplicationDataByItemID_New. It returns the item's ApplicationData
        /// when _ResMan reports success after the call, and an empty string otherwise.
        /// </summary>
        public string GetApplicationDataByItemID(string itemId)
        {

            string methodname = "GetItem";

            GetItemCall _call = new GetItemCall(apiContext);

            try
            {
                _call.GetItem(itemId);
                _ResMan.HandleSuccess(methodname);
            }
            catch (Exception ex)
            {
                _ResMan.HandleEbayException(methodname, ex, _call);
            }

            if (_ResMan.Success)
            {
                return _call.Item.ApplicationData;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the SDK item when _ResMan reports success and null otherwise, so callers have to
        /// check for null.
        /// </summary>
        public global::eBay.Service.Core.Soap.ItemType GetItemById(string itemId)
        {

            string methodname = "GetItem";

            GetItemCall _call = new GetItemCall(apiContext);

            try
            {
                _call.GetItem(itemId);
                _ResMan.HandleSuccess(methodname);
            }
            catch (Exception ex)
            {
                _ResMan.HandleEbayException(methodname, ex, _call);
            }

            if (_ResMan.Success)
            {
                return _call.Item;
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// The caller builds the whole GetSellerList request, including RequesterCredentials,
        /// because this method adds none. Only an Ack of exactly Success is accepted, so a Warning
        /// reply also gives an empty string. HTTP failures and exceptions are logged at Info level
        /// and also give an empty string.
        /// </summary>
        public string GetItemIdBySku(GetSellerListRequest item)
        {
            // Returns the ItemID of the first item of the request that is still active.
            string _itemId = string.Empty;
            try
            {
                var client = new RestSharp.RestClient(KeBayConsts.TradingApiUrl);
                var request = new RestSharp.RestRequest(RestSharp.Method.POST);
                request.AddHeader("X-EBAY-API-CALL-NAME", "GetSellerList");
                request.AddHeader("X-EBAY-API-COMPATIBILITY-LEVEL", "1271");
                request.AddHeader("X-EBAY-API-SITEID", ConvertToLMSSiteCodeType(_eBayKmc.GetSiteCode));

                var requestData = Serialize(item);
                request.AddParameter("text/xml", requestData, RestSharp.ParameterType.RequestBody);

                // Execute the request
                IRestResponse restResponse = client.Execute(request);
                if (restResponse.IsSuccessful)
                {
                    var restResult = Deserialize<GetSellerListResponse>(restResponse.Content);
                    if (restResult.Ack == AckCodeType.Success && restResult.Items != null && restResult.Items.Any())
                    {
                        // Items without ListingDetails are skipped, and "first" follows the order
                        // of the items in the reply.
                        var restBestItem = restResult.Items.Where(p => p.ListingDetails != null && p.ListingDetails.EndTime > DateTime.UtcNow).FirstOrDefault();
                        if (restBestItem != null)
                        {
                            _itemId = restBestItem.ItemID;
                        }
                    }
                }
                else
                {
                    log.Info("Exception::GetItemBySku: " + restResponse.ErrorMessage);
                }
            }
            catch (Exception ex)
            {
                log.Info("Exception::GetItemBySku: " + ex.Message);
            }
            return _itemId;
        }

        /// <summary>
        /// Fetches one page of the seller's listings whose end time lies between from and to, and
        /// asks only for the fields in OutputSelector. Nothing here catches exceptions, so network
        /// and XML errors reach the caller. An HTTP failure returns an empty GetSellerListResponse,
        /// while a successful call with an empty body returns null from Deserialize, so callers
        /// must handle both cases.
        /// </summary>
        public GetSellerListResponse GetSellerItemsByPagination(int pageNumber, int entriesPerPage, DateTime from, DateTime to)
        {
            GetSellerListResponse result = new GetSellerListResponse();
            var client = new RestSharp.RestClient(KeBayConsts.TradingApiUrl);
            var request = new RestSharp.RestRequest(RestSharp.Method.POST);
            request.AddHeader("X-EBAY-API-CALL-NAME", "GetSellerList");
            request.AddHeader("X-EBAY-API-COMPATIBILITY-LEVEL", "1271");
            request.AddHeader("X-EBAY-API-SITEID", ConvertToLMSSiteCodeType(_eBayKmc.GetSiteCode));

            Valrovex.CommLib.eBay.Models.GetSellerListRequest item = new Valrovex.CommLib.eBay.Models.GetSellerListRequest();
            item.RequesterCredentials = new RequesterCredentials() { EBayAuthToken = apiContext.ApiCredential.eBayToken };
            // The "o" format writes the round-trip ISO 8601 form, which keeps the DateTime's Kind:
            // a UTC value ends in Z, a local one carries its offset, and an unspecified one has no
            // zone.
            item.EndTimeFrom = from.ToString("o");
            item.EndTimeTo = to.ToString("o");
            // pageNumber and entriesPerPage are passed on unchanged, with no range check here.
            item.Pagination = new Valrovex.CommLib.eBay.Models.Pagination() { EntriesPerPage = entriesPerPage, PageNumber = pageNumber };
            item.DetailLevel = new DetailLevelCodeType[] { DetailLevelCodeType.ReturnAll };
            item.OutputSelector = new List<string>
            {
                "ItemID",
                "SKU",
                "SellingStatus",
                "ListingDetails",
                "ListingType",
                "ApplicationData",
                "PaginationResult"
            };

            item.InventoryTrackingMethod = "SKU";//Add this to pull multivariation item's parent based on parentSKU (not variation SKU).

            var requestData = Serialize(item);
            request.AddParameter("text/xml", requestData, RestSharp.ParameterType.RequestBody);

            // Execute the request
            IRestResponse restResponse = client.Execute(request);
            if (restResponse.IsSuccessful)
            {
                var restResult = Deserialize<GetSellerListResponse>(restResponse.Content);

                result = restResult;
            }
            else
            {
                log.Info("Exception::GetItemBySku: " + restResponse.ErrorMessage);
            }
            return result;
        }

        #region SOAP XML methods

        /// <summary>
        /// Turns any object into an XML string with an XmlSerializer built for the object's runtime
        /// type, and a new serializer is created on each call. A null input gives null instead of
        /// an exception.
        /// </summary>
        public static string Serialize(object dataToSerialize)
        {
            if (dataToSerialize == null)
                return null;

            using (StringWriter stringwriter = new System.IO.StringWriter())
            {
                stringwriter.NewLine = "";
                var xmlns = new XmlSerializerNamespaces();
                xmlns.Add(string.Empty, string.Empty);
                var serializer = new XmlSerializer(dataToSerialize.GetType());
                serializer.Serialize(stringwriter, dataToSerialize);

                return stringwriter.ToString();
            }
        }

        /// <summary>
        /// Reads XML text into T with XmlSerializer. Null, empty or whitespace text returns
        /// default(T), which is null for the reference types used in this file. Text that does not
        /// match T throws InvalidOperationException.
        /// </summary>
        public static T Deserialize<T>(string xmlText)
        {
            if (String.IsNullOrWhiteSpace(xmlText))
                return default(T);

            using (StringReader stringReader = new System.IO.StringReader(xmlText))
            {
                var serializer = new XmlSerializer(typeof(T));
                return (T)serializer.Deserialize(stringReader);
            }
        }

        /// <summary>
        /// Lists a fixed-price item through the SDK and records the outcome on the card ebc. On
        /// success the card gets the new ItemID, the start and end times and the ListingFee amount,
        /// and its status becomes "FIXED"; otherwise its status becomes "ERROR". In both cases
        /// _ResMan then adds its error messages to the card.
        /// </summary>
        internal bool AddFixedItem(eBayCard ebc, global::eBay.Service.Core.Soap.ItemType item)
        {
            bool reval = false;

            string methodname = "AddFixedItem";

            AddFixedPriceItemCall _call = new AddFixedPriceItemCall(apiContext);
            _call.Item = item;
            try
            {
                var addFixedPriceItemRequestType = new Valrovex.CommLib.eBay.Models.LMSFeedXMLs.AddFixedPriceItemRequestType();
                // The call is sent to the site set on the item itself.
                _call.Site = item.Site;

                _call.AddFixedPriceItem(item);

                _ResMan.HandleSuccess(methodname);
            }
            catch (Exception ex)
            {
                _ResMan.HandleEbayException(methodname, ex, _call);
                log.Info("Exception::AddFixedItem " + JsonConvert.SerializeObject(item.ItemSpecifics));
                log.Info(ex.Message);
            }

            if (_ResMan.Success)
            {
                ebc._eB_Id = _call.ItemID;
                ebc._eB_Start = _call.StartTime;
                ebc._eB_End = _call.EndTime;
                // If FeeList holds several ListingFee entries, the last one is kept, and a list
                // with none leaves the card's previous fee in place.
                foreach (global::eBay.Service.Core.Soap.FeeType ft in _call.FeeList)
                {
                    if (ft.Name == "ListingFee") ebc._eB_Fees = ft.Fee.Value;
                }

                ebc.status = "FIXED";
                reval = true;
            }
            else
            {
                ebc.status = "ERROR";
                // When _ResMan's Error flags include UUIDAlreadyUsed, the card takes
                // _ResMan.UUIDAlreadyUsedItemId as its ID while its status stays "ERROR".
                if (_ResMan.Error.HasFlag(eBaySpecialError.UUIDAlreadyUsed))
                {
                    ebc._eB_Id = _ResMan.UUIDAlreadyUsedItemId;
                }
                log.Info("NotSuccess::AddFixedItem " + JsonConvert.SerializeObject(item.ItemSpecifics));
            }

            // This runs on both paths, so the card always carries the messages from this attempt.
            _ResMan.AddErrorMsgToDetails(ebc);

            return reval;
        }

        /// <summary>
        /// A plain cast; an object of any other type throws InvalidCastException.
        /// </summary>
        private T ConvertToBulkDataItem<T>(object item)
        {
            return (T)item;
        }

        /// <summary>
        /// Writes the document to bytes in the given encoding, without an XML declaration.
        /// </summary>
        private byte[] ConvertXmlToByteArray(XmlDocument xml, Encoding encoding)
        {
            using (var ms = new MemoryStream())
            {
                var settings = new XmlWriterSettings();
                settings.Encoding = encoding;
                settings.OmitXmlDeclaration = true;

                // The writer is disposed before ToArray runs, so all buffered output has been
                // flushed into the memory stream first.
                using (XmlWriter writer = XmlWriter.Create(ms, settings))
                {
                    xml.Save(writer);
                }

                var byteArray = ms.ToArray();
                return byteArray;
            }
        }

        /// <summary>
        /// Serializes input into an XmlDocument through a memory stream, with the XMLSchema URI
        /// given to the serializer as its default namespace. Whitespace-only nodes are dropped when
        /// the document loads. A null input throws at GetType.
        /// </summary>
        public XmlDocument SerializeToXmlDocument(object input)
        {
            var xmlSerializer = new XmlSerializer(input.GetType(), "http://www.w3.org/2001/XMLSchema");

            XmlDocument xmlDocument = null;
            using (MemoryStream memoryStream = new MemoryStream())
            {
                xmlSerializer.Serialize(memoryStream, input);
                // Rewinding is needed here; without it the reader would start at the end of the
                // stream and Load would fail.
                memoryStream.Position = 0;

                var xmlReaderSettings = new XmlReaderSettings();
                xmlReaderSettings.IgnoreWhitespace = true;
                using (var xmlReader = XmlReader.Create(memoryStream, xmlReaderSettings))
                {
                    xmlDocument = new XmlDocument();
                    xmlDocument.Load(xmlReader);
                }
            }

            return xmlDocument;
        }

        /// <summary>
        /// Downloads a feed task's result file and uploads its bytes to the FTP server. The remote
        /// name is built from the current local time and the seller's account email. A download
        /// without status 200 does nothing. Any exception is rethrown as a plain Exception that
        /// carries only the message.
        /// </summary>
        private void SendXmlresponseFileFoftpServer(string taskId)
        {
            var response = new BulkDataExchangeResponsesType();

            // Create a RestSharp client and request
            var fileServiceClient = new RestClient($"{KeBayConsts.SellFeedTaskUrl}/{taskId}/download_result_file");
            fileServiceClient.Timeout = -1;

            var fileServiceClientRequest = new RestRequest(RestSharp.Method.GET);
            fileServiceClientRequest.AddHeader("Authorization", $"Bearer {apiContext.ApiCredential.eBayToken}");
            fileServiceClientRequest.AddHeader("X-EBAY-C-MARKETPLACE-ID", "EBAY_CA");
            fileServiceClientRequest.AddHeader("Accept", "*/*");

            try
            {
                var getFileResponseResult = fileServiceClient.Execute(fileServiceClientRequest);

                if (getFileResponseResult.StatusCode == HttpStatusCode.OK)
                {
                    var stream = getFileResponseResult.RawBytes;

                    var familyNameHeader = getFileResponseResult.Headers.FirstOrDefault(p => p.Name.Equals("family-name", StringComparison.OrdinalIgnoreCase));
                    var accountName = familyNameHeader is null ? "" : familyNameHeader.Value.ToString();

                    // Each '@' and '.' in the email becomes '-', and ".zip" is appended.
                    var fileName = $"{seller.AccountEmail.Replace('@', '-').Replace('.', '-')}.zip";

                    var currentDate = DateTime.Now.ToString("yyyy-MM-dd_HHmmss");
                    // The "yyyy-MM-dd_HHmmss" prefix gives each upload a name unique to the
                    // second, and a second upload in the same second gets the same name.
                    var ftpFileRemoteName = string.Format("{0}_{1}", currentDate, fileName);

                    using (MemoryStream memStream = new MemoryStream())
                    {
                        using (ZipArchive archive = new ZipArchive(memStream, ZipArchiveMode.Create, true))
                        {
                            //copy stream to a memory stream and set the position to the start
                            memStream.Write(getFileResponseResult.RawBytes, 0, getFileResponseResult.RawBytes.Length);
                            // The downloaded bytes were just written into memStream, so it is
                            // rewound; otherwise CopyTo would send nothing.
                            memStream.Position = 0;
                            // Upload the file to the FTP server
                            FtpWebRequest ftpRequest = (FtpWebRequest)WebRequest.Create($"{KeBayConsts.FtpUploadUrl}{ftpFileRemoteName}");
                            ftpRequest.Method = WebRequestMethods.Ftp.UploadFile;
                            // Binary mode sends the bytes unchanged.
                            ftpRequest.UseBinary = true;
                            ftpRequest.Credentials = new System.Net.NetworkCredential("ftp-user", "<FTP_PASSWORD>");
                            // ContentLength is set to the full buffered length before the request
                            // stream opens.
                            ftpRequest.ContentLength = memStream.Length;

                            using (var requestStream = ftpRequest.GetRequestStream())
                            {
                                memStream.CopyTo(requestStream);
                                requestStream.Flush();
                                requestStream.Close();
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Handle any other error while parsing the stream.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Downloads a feed task's result file, opens it as a zip archive and deserializes the
        /// entry named in the content-disposition header into a BulkDataExchangeResponsesType. A
        /// status other than 200, or no matching entry, returns the empty object created at the
        /// start. Any exception is rethrown as a plain Exception with only the message.
        /// </summary>
        private BulkDataExchangeResponsesType GetFileResponse(string taskId)
        {
            BulkDataExchangeResponsesType myFile = new BulkDataExchangeResponsesType();


            // Create a RestSharp client and request
            var fileServiceClient = new RestClient($"{KeBayConsts.SellFeedTaskUrl}/{taskId}/download_result_file");
            fileServiceClient.Timeout = -1;

            var fileServiceClientRequest = new RestRequest(RestSharp.Method.GET);
            // The REST file service takes the token as a Bearer header and the marketplace in
            // X-EBAY-C-MARKETPLACE-ID, unlike the Trading API calls above.
            fileServiceClientRequest.AddHeader("Authorization", $"Bearer {apiContext.ApiCredential.eBayToken}");
            fileServiceClientRequest.AddHeader("X-EBAY-C-MARKETPLACE-ID", "EBAY_CA");
            fileServiceClientRequest.AddHeader("Accept", "*/*");
            try
            {
                // Execute the request
                var getFileResponseResult = fileServiceClient.Execute(fileServiceClientRequest);

                if (getFileResponseResult.StatusCode == HttpStatusCode.OK)
                {
                    var stream = getFileResponseResult.RawBytes;

                    var familyNameHeader = getFileResponseResult.Headers.FirstOrDefault(p => p.Name.Equals("content-disposition", StringComparison.OrdinalIgnoreCase));
                    string accountName = familyNameHeader is null ? null : familyNameHeader.Value.ToString();

                    using (var ms = new MemoryStream(getFileResponseResult.RawBytes))
                    {
                        // Create a ZipArchive object from the downloaded stream
                        using (ZipArchive archive = new ZipArchive(ms))
                        {

                            // Iterate through each entry in the zip archive
                            foreach (var entry in archive.Entries)
                            {
                                // An entry is read only when its name is contained in the
                                // content-disposition header value (the file name eBay gives). Without that header accountName is
                                // null, Contains throws, and the outer catch rethrows with only
                                // the message. If several entries match, the last one wins.
                                if (accountName.Contains(entry.FullName))
                                {
                                    // Extract the current entry
                                    using (Stream entryStream = entry.Open())
                                    {
                                        // Read the content of the entry
                                        using (StreamReader reader = new StreamReader(entryStream))
                                        {
                                            // The entry must hold a BulkDataExchangeResponses
                                            // document; any other content throws, and the outer
                                            // catch rethrows it.
                                            var sr = new XmlSerializer(typeof(BulkDataExchangeResponsesType));
                                            // Each matching entry replaces myFile, so the last
                                            // match is the one returned.
                                            myFile = (BulkDataExchangeResponsesType)sr.Deserialize(reader);

                                            // write XML for trouble shooting
                                            if (_km.Ini.ReadInt(ResNames.I_SETUP, "WriteEbayXML", 0) == 1)
                                            {
                                                try
                                                {

                                                    using (StringWriter outStream = new StringWriter())
                                                    {
                                                        var xmlDocument = new XmlDocument();
                                                        // The file is produced by serializing myFile again,
                                                        // so it shows what was parsed rather than the raw
                                                        // bytes of the entry.
                                                        sr.Serialize(outStream, myFile);
                                                        xmlDocument.LoadXml(outStream.ToString());
                                                        // Names are precise to the second, so a second
                                                        // response in the same second overwrites the earlier
                                                        // file.
                                                        var timestampResponseFilePrefix = DateTime.Now.ToString("yyyy-MM-dd_HHmmss") + "_Response_xmlFile.xml";
                                                        // Specify the directory path
                                                        string directoryPath = Path.Combine(Environment.GetEnvironmentVariable("ProgramData"), "Valrovex", "Logs");

                                                        // Check if the directory exists, and create it if it doesn't
                                                        if (!Directory.Exists(directoryPath))
                                                        {
                                                            Directory.CreateDirectory(directoryPath);
                                                        }
                                                        string filePath = Path.Combine(directoryPath, timestampResponseFilePrefix);
                                                        xmlDocument.Save(filePath);
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    log.Error("Exception:: Can't write eBay DEBUG XML files to Logs folder!");
                                                    log.Error(ex.Message);
                                                }
                                            }
                                        }
                                    }


                                }
                            }
                        }

                    }
                }
                // This return is reached on a status other than 200 too, and then gives the empty
                // object from the start of the method.
                return myFile;
            }
            catch (Exception ex)
            {
                // Handle any other error while parsing the stream.
                throw new Exception(ex.Message);
            }
        }
        #endregion SOAP XML methods
    }
}
