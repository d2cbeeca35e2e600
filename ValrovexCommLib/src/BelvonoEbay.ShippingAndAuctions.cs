/*
 * Builds eBay shipping details from the shared _eBayKmc configuration and drives the auction
 * listing lifecycle (add, revise, relist, end, verify) through eBay SDK calls. Shipping details
 * come from two sources: discount profile lookups keyed by the card, and a walk over KE_Ships that
 * splits domestic options from international ones. Each listing method creates an SDK call on
 * apiContext, takes the site from the item or card, and reports success or any exception to
 * _ResMan. It then reads _ResMan.Success to update the eBayCard's status, id, times and listing
 * fee, and finally appends _ResMan's error message to the card. _ResMan is shared, so its Success,
 * Error and Message describe only the latest call. VerifyAuctionItem_New first posts the item as
 * XML over REST and then runs the SDK verification, and returns _ResMan.Success as it stands after
 * the SDK attempt.
 */
using eBay.Service.Call;
using eBay.Service.Core.Soap;
using HtmlAgilityPack;
using Valrovex.BaseDLL;
using Valrovex.CommLib.eBay.Models;
using Valrovex.DB;
using Valrovex.PelritixLib;
using RestSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
namespace Valrovex.CommLib
{
    public partial class BelvonoEbay
    {

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        private static Valrovex.CommLib.eBay.Auth2.AppTokenCache appTokenCache = new Valrovex.CommLib.eBay.Auth2.AppTokenCache();
        /// <summary>
        /// Builds one HTML table row with the key and a colon in a padded first cell. For example,
        /// DetailsOneRow("Year", "1999") gives &lt;tr&gt;&lt;td
        /// class="mypad"&gt;Year:&lt;/td&gt;&lt;td&gt;1999&lt;/td&gt;&lt;/tr&gt;.
        /// </summary>
        private string DetailsOneRow(string key, string value)
        {
            return (
            $@"<tr><td class=""mypad"">{key}:</td><td>{value}</td></tr>");
        }

        private string ReadAndSanitizeTemplate(string templateFileName)
        {
            // Reads the template as UTF-8 from the ebay subfolder of AppDataFolder and returns it
            // after HtmlSanitizer.Sanitize. _km must already be set, and File.ReadAllText throws
            // if the file is missing.
            return HtmlSanitizer.Sanitize("" + File.ReadAllText(Path.Combine(_km!.AppDataFolder, @"ebay\" + templateFileName), Encoding.UTF8));
        }
        private ShippingDetailsType BuildShippingDetails(Card c, ItemType item)
        {
            ShippingDetailsType ShipDtls = new ShippingDetailsType();
            ShipDtls.ShippingType = ShippingTypeCodeType.Flat;
            ShipDtls.ShippingServiceOptions = new ShippingServiceOptionsTypeCollection();

            // Writes the item's site into the shared _eBayKmc before the discount lookups below,
            // so those reads run with this site. The change stays in place after the method
            // returns.
            _eBayKmc.EBSiteCode = item.Site;

            // domestic 
            if (!string.IsNullOrEmpty(_eBayKmc.EBShpDiscount[KE_ShpDiscount.GetShpDiscountForCard(c, true)]))
            {
                // The domestic profile ID is set only when the lookup for the card (flag true)
                // yields a non-empty string; otherwise the field keeps its default.
                ShipDtls.ShippingDiscountProfileID = _eBayKmc.EBShpDiscount[KE_ShpDiscount.GetShpDiscountForCard(c, true)];
            }

            // international
            if (!string.IsNullOrEmpty(_eBayKmc.EBShpDiscount[KE_ShpDiscount.GetShpDiscountForCard(c, false)]))
            {
                // Same rule for the international profile, looked up with the flag false.
                ShipDtls.InternationalShippingDiscountProfileID = _eBayKmc.EBShpDiscount[KE_ShpDiscount.GetShpDiscountForCard(c, false)];
            }
            ShipDtls.GlobalShipping = _eBayKmc.EBUseGlobalShipping;
            
            // Domestic ships become ShippingServiceOptions with their own Priority and cost in the
            // item's currency. International ships are added only when global shipping is off;
            // when it is on, they are dropped here.
            foreach (KE_Ship o in _eBayKmc.KE_Ships)
            {
                if (!o.International)
                {
                    ShippingServiceOptionsType DomSer = new ShippingServiceOptionsType();
                    DomSer.ShippingServicePriority = o.Priority;
                    DomSer.ShippingService = o.ServiceCode;
                    AmountType Amtype = new AmountType();
                    Amtype.Value = o.cost;
                    Amtype.currencyID = item.Currency;
                    DomSer.ShippingServiceCost = Amtype;
                    ShipDtls.ShippingServiceOptions.Add(DomSer);
                }
                else if (!_eBayKmc.EBUseGlobalShipping)
                {
                    // The international collection is created lazily, so it stays null when no
                    // international option gets added.
                    if (ShipDtls.InternationalShippingServiceOption == null)
                    {
                        ShipDtls.InternationalShippingServiceOption = new InternationalShippingServiceOptionsTypeCollection();
                    }
                    InternationalShippingServiceOptionsType IntSer = new InternationalShippingServiceOptionsType();
                    IntSer.ShippingServicePriority = o.Priority;
                    IntSer.ShippingService = o.ServiceCode;
                    AmountType Amtype = new AmountType();
                    Amtype.Value = o.cost;
                    Amtype.currencyID = item.Currency;
                    IntSer.ShippingServiceCost = Amtype;
                    IntSer.ShipToLocation = new StringCollection();
                    // Each destination string is copied into the option's ShipToLocation
                    // collection in order.
                    foreach (string cc in o.Destinations)
                    {
                        IntSer.ShipToLocation.Add(cc);
                    }
                    ShipDtls.InternationalShippingServiceOption.Add(IntSer);

                }
            }

            // With no domestic option, only an error is logged. The details are still returned,
            // with an empty domestic collection.
            if (ShipDtls.ShippingServiceOptions.Count == 0)
            {
                ShipDtls.ShippingServiceOptions.Clear();
                log.Error("No national shipping selected");
            }
            return ShipDtls;
        }

        /// <summary>
        /// Builds the same shipping data for the LMS feed XML model. Unlike BuildShippingDetails,
        /// it leaves _eBayKmc.EBSiteCode unchanged, takes its currency from the card's
        /// _eB_Currency, fills priorities from counters when none is configured, and leaves option
        /// arrays null when they would be empty.
        /// </summary>
        public Valrovex.CommLib.eBay.Models.LMSFeedXMLs.ShippingDetailsType BuildShippingDetails_New(eBayCard ebc)
        {
            var card = ebc.card;
            // Initialize the new ShippingDetailsType
            var shippingDetails = new Valrovex.CommLib.eBay.Models.LMSFeedXMLs.ShippingDetailsType
            {
                ShippingType = Valrovex.CommLib.eBay.Models.LMSFeedXMLs.ShippingTypeCodeType.Flat,
            };

            // Temporary collections for domestic and international options
            var domesticOptions = new List<Valrovex.CommLib.eBay.Models.LMSFeedXMLs.ShippingServiceOptionsType>();
            var internationalOptions = new List<Valrovex.CommLib.eBay.Models.LMSFeedXMLs.InternationalShippingServiceOptionsType>();
            // Collects one international ship's destinations at a time; it is replaced after each
            // option.
            List<string?> countryList = new List<string?>();
            // Discount profile IDs for domestic and international shipping
            if (!string.IsNullOrEmpty(_eBayKmc.EBShpDiscount[KE_ShpDiscount.GetShpDiscountForCard(card, true)]))
            {
                shippingDetails.ShippingDiscountProfileID = _eBayKmc.EBShpDiscount[KE_ShpDiscount.GetShpDiscountForCard(card, true)];
            }

            if (!string.IsNullOrEmpty(_eBayKmc.EBShpDiscount[KE_ShpDiscount.GetShpDiscountForCard(card, false)]))
            {
                shippingDetails.InternationalShippingDiscountProfileID = _eBayKmc.EBShpDiscount[KE_ShpDiscount.GetShpDiscountForCard(card, false)];
            }

            shippingDetails.GlobalShippingValue = _eBayKmc.EBUseGlobalShipping;
            // Process shipping services in _eBayKmc.KE_Ships
            int domesticPriority = 1;
            // Each counter goes up once per ship of its kind, whether or not that ship had its own
            // priority. For example, domestic priorities 2, 0, 0 give 2 (counter becomes 2), then
            // 2 (counter becomes 3), then 3.
            int internationalPriority = 1;
            foreach (KE_Ship ship in _eBayKmc.KE_Ships)
            {
                if (!ship.International)
                {
                    // Setting ShippingServicePrioritySpecified to true follows the XmlSerializer
                    // convention, under which the priority element is written only when its
                    // Specified flag is true.
                    var option = new Valrovex.CommLib.eBay.Models.LMSFeedXMLs.ShippingServiceOptionsType
                    {
                        ShippingServicePriority =ship.Priority > 0? ship.Priority:domesticPriority,
                            ShippingServicePrioritySpecified= true,
                        ShippingService = ship.ServiceCode,
                        ShippingServiceCost = new Valrovex.CommLib.eBay.Models.LMSFeedXMLs.AmountType
                        {
                            Value = ship.cost,
                            currencyID = ConvertToLMSFeedXMLsCurrencyCodeType((CurrencyCodeType)ebc._eB_Currency)
                        }
                    };

                    domesticOptions.Add(option);
                    domesticPriority++;
                }
                else if (!_eBayKmc.EBUseGlobalShipping)
                {
                    var option = new Valrovex.CommLib.eBay.Models.LMSFeedXMLs.InternationalShippingServiceOptionsType
                    {
                        ShippingServicePriority = ship.Priority > 0 ? ship.Priority : internationalPriority,
                        ShippingServicePrioritySpecified = true,
                        ShippingService = ship.ServiceCode,
                        ShippingServiceCost = new Valrovex.CommLib.eBay.Models.LMSFeedXMLs.AmountType
                        {
                            Value = ship.cost,
                            currencyID = ConvertToLMSFeedXMLsCurrencyCodeType((CurrencyCodeType)ebc._eB_Currency)
                        }
                    };
                    foreach (var cc in ship.Destinations)
                    {
                        countryList.Add(cc);
                    }
                    option.ShipToLocation = countryList.ToArray();
                    // A fresh list per option keeps each ShipToLocation limited to its own ship's
                    // destinations.
                    countryList = new List<string?>(); //clear the list
                    internationalOptions.Add(option);
                    internationalPriority++;
                }
            }

            // Assign shipping options to shippingDetails
            if (domesticOptions.Any())
            {
                // The domestic array is assigned only when non-empty; otherwise
                // ShippingServiceOptions stays null and an error is logged.
                shippingDetails.ShippingServiceOptions = domesticOptions.ToArray();
            }
            else
            {
                log.Error("No national shipping selected");
            }

            if (internationalOptions.Any())
            {
                // Left null when no international option was built, for example when global
                // shipping is on.
                shippingDetails.InternationalShippingServiceOption = internationalOptions.ToArray();
            }

            return shippingDetails;
        }

        internal void ResetAddItemError()
        {
            // Requires _ResMan to be set; it sets the add-item error counter back to zero.
            _ResMan!.AddItemErrorCount = 0;
        }

        public void SpecialCanadaMigration(eBayDB _eBayDB)
        {
            // When the configured site is Canada, every stored listing is first marked as Canada
            // in the database.
            if (_eBayKmc.EBSiteCode == SiteCodeType.Canada)
            {
                _eBayDB.AllListingsAreCanada();
            }
            String eBayDir = Path.Combine(_km!.AppDataFolder, @"ebay\");
            String[] names = { EB_SHPDOM, EB_SHPINT, EB_DEST, EB_DISCPROF };
            // Each per-site dictionary file NAME.kdict is renamed to NAME plus StringSiteCode plus
            // .kdict. Each file has its own try, so one failure is logged and does not stop the
            // rest.
            foreach (String name in names)
            {
                try
                {
                    // Files that don't exist are skipped without logging. File.Move throws if the
                    // target name already exists, and the unsuffixed file is then left in place.
                    if (File.Exists(Path.Combine(eBayDir, name + ".kdict")))
                    {
                        File.Move(Path.Combine(eBayDir, name + ".kdict"),
                            Path.Combine(eBayDir, name + _eBayKmc.StringSiteCode + ".kdict"));
                    }
                }
                catch (Exception e)
                {
                    log.Error("eBay site dict migration " + name, e);
                }
            }
            // The ini sections are renamed with the site suffix after the file loop, whatever
            // happened to the files, and are saved only after both renames.
            _iniEbay!.RenameSection("url", "url" + _eBayKmc.StringSiteCode);
            _iniEbay.RenameSection("LISTS", "LISTS" + _eBayKmc.StringSiteCode);
            _iniEbay.Save();
        }

        /// <summary>
        /// Add the auction item online
        /// </summary>
        /// <param name="ebc"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        internal bool AddAuctionItem(eBayCard ebc, ItemType item)
        {
            bool added = false;
            string apiCallName = "AddAuctionItem";

            // The item goes to the call both as its Item property and as the AddItem argument. The
            // site comes from the item.
            AddItemCall addcall = new AddItemCall(apiContext);
            addcall.Item = item;

            try
            {
                addcall.Site = item.Site;
                addcall.AddItem(item);
                _ResMan.HandleSuccess(apiCallName);
            }
            catch (Exception ex)
            {
                _ResMan.HandleEbayException(apiCallName, ex, addcall);
            }
            // The outcome is read from _ResMan after the try/catch, so an exception and a reported
            // failure lead to the same branch.
            if (_ResMan.Success)
            {
                // Only a fee named ListingFee is stored. If several match, the last one wins; if
                // none match, _eB_Fees keeps its previous value.
                foreach (var fee in addcall.FeeList)
                {
                    if (fee.Name == "ListingFee")
                    {
                        ebc._eB_Fees = fee.Fee.Value;
                    }
                }
                // On success the card takes the new eBay item id and the start and end times, and
                // is marked AUCTION.
                ebc._eB_Id = addcall.ItemID;
                ebc._eB_Start = addcall.StartTime;
                ebc._eB_End = addcall.EndTime;
                ebc.status = "AUCTION";
                added = true;
            }
            else
            {
                ebc.status = "ERROR";
                // When eBay reports the UUID as already used, the card keeps the id of that
                // existing listing even though its status is ERROR.
                if (_ResMan.Error.HasFlag(eBaySpecialError.UUIDAlreadyUsed))
                {
                    ebc._eB_Id = _ResMan.UUIDAlreadyUsedItemId;
                }
            }
            // The error details are appended to the card on both success and failure.
            _ResMan.AddErrorMsgToDetails(ebc);
            return added;
        }

        /// <summary>
        /// Revise the (in progress) item online.
        /// </summary>
        /// <param name="ebc"></param>
        /// <param name="item"></param>
        /// <returns></returns>        
        internal bool ReviseAuctionItem(eBayCard ebc, ItemType item)
        {
            bool revised = false;

            string apiCallName = "ReviseAuctionItem";

            // The revision targets the card's existing listing id and reuses its stored UUID. The
            // "N" format is 32 hex digits with no hyphens.
            item.ItemID = ebc._eB_Id;
            item.UUID = ebc._eB_uuid.ToString("N");  //"N" is the good one, tested!


            ReviseItemCall rec = new ReviseItemCall(apiContext);
            try
            {
                rec.Site = item.Site;
                rec.ReviseItem(item, null, false);
                _ResMan.HandleSuccess(apiCallName);
            }
            catch (Exception ex)
            {
                _ResMan.HandleEbayException(apiCallName, ex, rec);
            }
            // On failure the status is left as it was, unlike add and relist, which set ERROR. The
            // id is not updated, because revising keeps the same listing.
            if (_ResMan.Success)
            {
                foreach (var fee in rec.FeeList)
                {
                    if (fee.Name == "ListingFee")
                    {
                        ebc._eB_Fees = fee.Fee.Value;
                    }
                }
                ebc._eB_Start = rec.StartTime;
                ebc._eB_End = rec.EndTime;
                ebc.status = "AUCTION";
                revised = true;
            }
            _ResMan.AddErrorMsgToDetails(ebc);
            return revised;
        }

        /// <summary>
        /// Relists the (ended or over GTC duration) item online.
        /// </summary>
        /// <param name="ebc"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        internal bool RelistAuctionItem(eBayCard ebc, ItemType item)
        {
            bool revised = false;

            string apiCallName = "RelistAuctionItem";
            // Each relist gets a new GUID, so its UUID differs from every earlier call for this
            // card, and it is stored on the card before the call.
            ebc._eB_uuid = System.Guid.NewGuid();

            item.ItemID = ebc._eB_Id;
            item.UUID = ebc._eB_uuid.ToString("N");  //"N" is the good one, tested!

            RelistItemCall rec = new RelistItemCall(apiContext);
            try
            {
                rec.Site = item.Site;
                rec.RelistItem(item, null);
                _ResMan.HandleSuccess(apiCallName);
            }
            catch (Exception ex)
            {
                _ResMan.HandleEbayException(apiCallName, ex, rec);
            }
            if (_ResMan.Success)
            {
                ebc.status = "AUCTION";
                revised = true;
                foreach (var fee in rec.FeeList)
                {
                    if (fee.Name == "ListingFee")
                    {
                        ebc._eB_Fees = fee.Fee.Value;
                    }
                }
                // A relist creates a new listing, so the card's id is replaced by the id eBay
                // returns.
                ebc._eB_Id = rec.ItemID;
                ebc._eB_Start = rec.StartTime;
                ebc._eB_End = rec.EndTime;
            }
            else
            {
                ebc.status = "ERROR";
            }
            _ResMan.AddErrorMsgToDetails(ebc);

            return revised;
        }

        /// <summary>
        /// End the (in progress) item online
        /// </summary>
        /// <param name="ebc"></param>
        /// <returns></returns>
        internal bool EndAuctionItem(eBayCard ebc)
        {
            string apiCallName = "EndAuctionItem";
            bool revised = false;

            EndItemCall rec = new EndItemCall(apiContext);
            try
            {
                // The site comes from the card's eBSiteCode, because this method has no item.
                rec.Site = (SiteCodeType)ebc.eBSiteCode;
                // Ends the card's listing with the NotAvailable reason code.
                rec.EndItem(ebc._eB_Id, EndReasonCodeType.NotAvailable, null);
                _ResMan.HandleSuccess(apiCallName);
            }
            catch (Exception ex)
            {
                log.Info("Ebay EndItemCall Exception:: Message = " + ex.Message);
                _ResMan.HandleEbayException(apiCallName, ex, rec);
            }

            log.Info("EndItemCall::ResMan.Success = " + (_ResMan.Success ? "true" : "false"));
            if (_ResMan.Success)
            {
                ebc.status = "REMOVED";
                revised = true;
            }
            else
            {
                // ItemNotFound or ItemEnded still leads to REMOVED and true, since in both cases
                // the listing is no longer live.
                if (_ResMan.Error.HasFlag(eBaySpecialError.ItemNotFound) ||
                    _ResMan.Error.HasFlag(eBaySpecialError.ItemEnded))
                {
                    ebc.status = "REMOVED";
                    revised = true;
                }
            }
            _ResMan.AddErrorMsgToDetails(ebc);

            return revised;
        }

        /// <summary>
        /// Verify auction item.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private bool VerifyAuctionItem(ItemType item)
        {
            string apiCallName = "VerifyAuctionItem";

            VerifyAddItemCall addcall = new VerifyAddItemCall(apiContext);
            addcall.Item = item;

            // fees stays null until VerifyAddItem returns, and it is read only in the Success
            // branch.
            FeeTypeCollection fees = null!;

            try
            {
                addcall.Site = item.Site;
                fees = addcall.VerifyAddItem(item);
                _ResMan.HandleSuccess(apiCallName);
            }
            catch (Exception ex)
            {
                _ResMan.HandleEbayException(apiCallName, ex, addcall);
            }
            if (_ResMan.Success)
            {
                _ResMan.Message = "";
                // Message is rebuilt with one line per fee that is non-zero, and ListingFee is
                // always included. For example, a zero listing fee in US dollars gives "ListingFee
                // 0.00 USD".
                foreach (var fee in fees.ToArray())
                {
                    if (fee.Fee.Value != 0 || fee.Name == "ListingFee")
                    {
                        _ResMan.Message += fee.Name + " " + fee.Fee.Value.ToString("F2") + " " + fee.Fee.currencyID.ToString() +
                            Environment.NewLine;
                    }
                }
            }

            return _ResMan.Success;
        }

        private bool VerifyAuctionItem_New(ItemType item)
        {
            #region eBay Request using Rest
            
            var emptyResponse = new VerifyAddItemResponseType();
            try
            {
                // POSTs the serialized item to the Trading API with the call name, compatibility
                // level and site id headers, the site id coming from _eBayKmc rather than from the
                // item.
                var client = new RestClient(KeBayConsts.TradingApiUrl);
                var request = new RestRequest(Method.POST);

                string apiVersion = "1271";
                Guid uniqueRequestId = Guid.NewGuid(); // Generate a unique request ID

                request.AddHeader("X-EBAY-API-CALL-NAME", "VerifyAddItem");
                request.AddHeader("X-EBAY-API-COMPATIBILITY-LEVEL", apiVersion);
                request.AddHeader("X-EBAY-API-SITEID", ConvertToLMSSiteCodeType(_eBayKmc.GetSiteCode));
                var xmlRequest = Serialize(item);
                request.AddParameter("text/xml", xmlRequest, ParameterType.RequestBody);

                IRestResponse response = client.Execute(request);
                // On an HTTP success the response is deserialized and Message is rebuilt with the
                // same fee filter as the SDK path. On failure the error is only logged.
                if (response.IsSuccessful)
                {
                    var verifyAddItemResponse = Deserialize<VerifyAddItemResponseType>(response.Content);

                    _ResMan.Message = "";
                    foreach (var fee in verifyAddItemResponse.Fees.ToArray())
                    {
                        if (fee.Fee.Value != 0 || fee.Name == "ListingFee")
                        {
                            _ResMan.Message += fee.Name + " " + fee.Fee.Value.ToString("F2") + " " + fee.Fee.currencyID.ToString() +
                                Environment.NewLine;
                        }
                    }
                }
                else
                {
                    log.Info("Exception::VerifyFixedPriceItem_New: " + response.ErrorMessage);
                }
            }
            catch (Exception ex)
            {
                // An exception on the REST path goes to HandleEbayException_New with no call
                // object, and the SDK path below still runs.
                _ResMan.HandleEbayException_New("VerifyAddItem", ex, null);
            }

            #endregion

            #region eBay Request using old SDKs 

            // The SDK verification always runs after the REST attempt. On success it resets and
            // rewrites Message, and its result is the one returned.
            string apiCallName = "VerifyAuctionItem";

            VerifyAddItemCall addcall = new VerifyAddItemCall(apiContext);
            addcall.Item = item;

            FeeTypeCollection fees = null!;

            try
            {
                addcall.Site = item.Site;
                fees = addcall.VerifyAddItem(item);
                _ResMan.HandleSuccess(apiCallName);
            }
            catch (Exception ex)
            {
                _ResMan.HandleEbayException(apiCallName, ex, addcall);
            }
            if (_ResMan.Success)
            {
                _ResMan.Message = "";
                foreach (var fee in fees.ToArray())
                {
                    if (fee.Fee.Value != 0 || fee.Name == "ListingFee")
                    {
                        _ResMan.Message += fee.Name + " " + fee.Fee.Value.ToString("F2") + " " + fee.Fee.currencyID.ToString() +
                            Environment.NewLine;
                    }
                }
            }
            #endregion
            return _ResMan.Success;
        }

        /// <summary>
        /// Writes the raw response bytes to ProgramData\Valrovex\Logs under a name like
        /// yyyy-MM-dd_HHmmss_Response.zip, using local time.
        /// </summary>
        private void SaveResponseAsZipFile(IRestResponse response)
        {
            // Create a timestamped filename
            string timestamp = DateTime.Now.ToString("yyyy-MM-dd_HHmmss");
            string fileName = $"{timestamp}_Response.zip";

            // Save the file in the Logs folder under ProgramData
            string logsFolder = Path.Combine(Environment.GetEnvironmentVariable("ProgramData"), "Valrovex", "Logs");
            // Creates the Logs folder on first use, so the write below does not fail on a missing
            // directory.
            if (!Directory.Exists(logsFolder))
                Directory.CreateDirectory(logsFolder);

            string filePath = Path.Combine(logsFolder, fileName);

            // If the response indicates success, write the raw bytes to the file
            if (response.RawBytes != null && response.IsSuccessful)
            {
                // Writes only when the request succeeded and bytes are present. File.WriteAllBytes
                // replaces a file written earlier in the same second.
                File.WriteAllBytes(filePath, response.RawBytes);
            }
            else
            {
                // In every other case nothing is written and only a console message appears.
                Console.WriteLine("Request failed or no content returned.");
            }
        }
    }
}
