/*
 * Builds eBay listing payloads for a single card in two shapes and pages through the seller's My
 * eBay lists. CreateItem fills the eBay SDK ItemType, and CreateItem_New fills the LMS feed
 * ItemType with the same title, description, SKU, duration, pricing, best-offer, picture and
 * store-category logic, plus scheduling, condition descriptors and optional shipping JSON. Both
 * builders read shared instance state: the _iniEbay settings, the _seller profile, _eBayKmc
 * listing options, _ebInt rates and minimums, and km categories. Both also write the chosen
 * duration back into the passed eBayCard. GetListingStatus calls GetMyeBaySelling page by page and
 * hands sold-list orders and transactions to HandleOrder and HandleTransaction.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using Valrovex.PelritixLib;
using Valrovex.DB;

using eBay.Service.Core.Soap;
using eBay.Service.Call;
using eBay.Service.Core.Sdk;
using Valrovex.CommLib.eBay.Models;
using System.Xml.Serialization;
using System.Xml.Linq;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using log4net;

using LMSFeedXMLs = Valrovex.CommLib.eBay.Models.LMSFeedXMLs;

namespace Valrovex.CommLib
{
    public partial class BelvonoEbay
    {
        /// <summary>
        /// Walks every page of one My eBay selling list, chosen by listingType, stopping on an API
        /// failure, on an empty page, after the last page, or when ValrovexEnd.suspend is set.
        /// Results are not returned; each sold-list entry is passed to HandleTransaction and
        /// HandleOrder and then logged.
        /// </summary>
        public void GetListingStatus(EB_ListingType listingType)
        {
            // Name under which _ResMan records the success or failure of each call.
            string api = "GetListingStatus";
            GetMyeBaySellingCall cm = new GetMyeBaySellingCall(apiContext);
            // Asks eBay to leave out variation details from the returned listings.
            cm.HideVariations = true;

            // One customization object serves as the request options for whichever list is
            // selected; it is mutated each pass to move to the next page, and Include must be true
            // for eBay to return that list at all.
            ItemListCustomizationType IncludeType = new ItemListCustomizationType();
            IncludeType.Include = true;
            IncludeType.Pagination = new PaginationType();
            IncludeType.Pagination.EntriesPerPage = 25;
            IncludeType.Pagination.EntriesPerPageSpecified = true;
            // Only the list picked here is requested; the sold and unsold lists are limited to the
            // last 30 days.
            switch (listingType)
            {
                case EB_ListingType.ActiveList:
                    cm.ActiveList = IncludeType;
                    break;
                case EB_ListingType.SoldList:
                    cm.SoldList = IncludeType;
                    IncludeType.DurationInDays = 30;
                    break;
                case EB_ListingType.UnsoldList:
                    cm.UnsoldList = IncludeType;
                    IncludeType.DurationInDays = 30;
                    break;
            }

            // CountPage starts at 0 and is read from each response, so the page count always comes
            // from the most recent call.
            int CurrentPage = 1;
            int CountPage = 0;

            while (true)
            {
                // Pages are 1-based; the same cm call object is reused, so only the page number
                // changes between requests.
                IncludeType.Pagination.PageNumber = CurrentPage;

                try
                {
                    // Any exception goes through _ResMan, which sets Success; the check after the
                    // try block then ends the loop rather than letting the exception escape.
                    cm.GetMyeBaySelling();
                    _ResMan.HandleSuccess(api);
                }
                catch (Exception ex)
                {
                    _ResMan.HandleEbayException(api, ex, cm);
                }

                if (!_ResMan.Success)
                {
                    break;
                }

                ItemTypeCollection       Items = null;
                OrderTransactionTypeCollection OrderTransactionItemsArray = null;

                // Reads the items and the total page count from the matching return block; for the
                // sold list, OrderTransactionArray is read instead of ItemArray.
                switch (listingType)
                {
                    case EB_ListingType.ActiveList:
                        Items = cm.ActiveListReturn.ItemArray;
                        CountPage = cm.ActiveListReturn.PaginationResult.TotalNumberOfPages;
                        break;
                    case EB_ListingType.SoldList:
                        OrderTransactionItemsArray = cm.SoldListReturn.OrderTransactionArray;
                        CountPage = cm.SoldListReturn.PaginationResult.TotalNumberOfPages;
                        break;
                    case EB_ListingType.UnsoldList:
                        Items = cm.UnsoldListReturn.ItemArray;
                        CountPage = cm.UnsoldListReturn.PaginationResult.TotalNumberOfPages;
                        break;
                }

                if (Items != null)
                {
                    foreach (ItemType current_item in Items)
                    {
                    }
                }
                else if (OrderTransactionItemsArray != null)
                {
                    // A sold-list entry may hold a transaction, an order, or both; each non-null
                    // part is dispatched to its handler before the entry is logged.
                    foreach (OrderTransactionType curr_trans in OrderTransactionItemsArray)
                    {
                        if(curr_trans.Transaction != null)
                            HandleTransaction(curr_trans.Transaction);
                        if(curr_trans.Order!=null)
                            HandleOrder(curr_trans.Order);
                        log.Info(curr_trans);
                    }
                } 
                else
                    break;
                // Example: with TotalNumberOfPages = 3, pages 1, 2 and 3 are fetched, and
                // CurrentPage reaches 4 and ends the loop. A reported count of 0 ends the loop
                // after the first page.
                CurrentPage++;
                if (CurrentPage > CountPage)
                    break;
                // Checked after each page so a global suspend request stops the paging between API
                // calls.
                if (ValrovexEnd.suspend)
                {
                    log.Error("ValrovexEnd.suspend::010");
                    break;
                }
            }
            return;
        }

        void HandleTransaction(TransactionType tt)
        {
            return;
        }

        void HandleOrder(OrderType ot)
        {
            return;
        }

        /// <summary>
        /// Maps an SDK currency code to the feed's currency enum by matching the enum member name,
        /// so USD in the SDK enum becomes USD in the feed enum. A name with no match is logged, and
        /// the value left by TryParse is returned.
        /// </summary>
        private LMSFeedXMLs.CurrencyCodeType ConvertToLMSFeedXMLsCurrencyCodeType(CurrencyCodeType old)
        {
            LMSFeedXMLs.CurrencyCodeType returnValue = LMSFeedXMLs.CurrencyCodeType.USD;
            try
            {
                if (!Enum.TryParse(old.ToString(), out returnValue))
                {
                    log.Error(string.Format("ConvertToLMSFeedXMLsCurrencyCodeType:: Cannot convert: {0} to LMSFeedXMLs.CurrencyCodeType!",old));
                    return returnValue;
                }
            }
            catch (ArgumentException)
            {
                log.Error(string.Format("ConvertToLMSFeedXMLsCurrencyCodeType:: Cannot convert the value to LMSFeedXMLs.CurrencyCodeType!"));
                return returnValue;
            }
            return returnValue;
        }

        /// <summary>
        /// Same name-based mapping as the currency converter, here for country codes; the feed enum
        /// must contain a member with the same name as the SDK value.
        /// </summary>
        private LMSFeedXMLs.CountryCodeType ConvertToLMSFeedXMLsCountryCodeType(CountryCodeType old)
        {
            LMSFeedXMLs.CountryCodeType returnValue = LMSFeedXMLs.CountryCodeType.US;
            try
            {
                if (!Enum.TryParse(old.ToString(), out returnValue))
                {
                    log.Error(string.Format("ConvertToLMSFeedXMLsCurrencyCodeType:: Cannot convert: {0} to LMSFeedXMLs.CountryCodeType!", old));
                    return returnValue;
                }
            }
            catch (ArgumentException)
            {
                log.Error(string.Format("ConvertToLMSFeedXMLsCurrencyCodeType:: Cannot convert the value to LMSFeedXMLs.CountryCodeType!"));
                return returnValue;
            }
            return returnValue;
        }

        /// <summary>
        /// Builds an SDK ItemType for one card, as a fixed-price Good 'Til Cancelled listing when
        /// IsFixed is true and as an auction otherwise. Side effect: ebCard.Duration is overwritten
        /// (-1 for fixed price, the resolved day count for an auction), so callers see the value
        /// that was used.
        /// </summary>
        public ItemType CreateItem(eBayCard ebCard ,bool IsFixed)
        {
            ItemType result = new ItemType();
            Card card = ebCard.card;

            // The stored site code is cast straight to SiteCodeType, so it must hold a value of
            // that enum; the site then drives the description domain, the condition language and
            // the category lookup.
            result.Site = (SiteCodeType)ebCard.eBSiteCode;

            EBTitleManager TM = new EBTitleManager(_iniEbay);
            result.Title = TM.eBayTitle(card);

            // If a custom_template.html exists under the app data ebay folder, the custom
            // description builder is used. Otherwise the standard description is wrapped in a div
            // with id Valrovex.
            if (File.Exists(Path.Combine(km.AppDataFolder, "ebay", "custom_template.html")))
            { result.Description = result.Description = BuildEBayDescriptionCustom(card, false, eBayInternational.siteDom((int)result.Site), (int)result.Site); }
            else
            { result.Description = ("<div id=\"Valrovex\">" + BuildEBayDescription(card, false, eBayInternational.siteDom((int)result.Site), (int)result.Site) + "</div>"); }

            // Format "N" gives the GUID as 32 hex digits with no hyphens.
            result.UUID = ebCard._eB_uuid.ToString("N");
            // With UseCustomSkuOnEBay > 0 the card's custom SKU is used as is; otherwise the SKU
            // is the store box text plus the database id in hex, for example dbId 255 gives
            // "KRZ=FF".
            if (_iniEbay.ReadInt(ResNames.I_SETUP, "UseCustomSkuOnEBay", 0) > 0)
                result.SKU = card.CSKU;
            else
                result.SKU = card.storeBox.ToStringNiceP() + " KRZ=" + card.dbId.ToString("X");

            // Fixed-price listings run as "GTC", and Duration -1 is stored on the card to mark
            // that no day count applies.
            if (IsFixed)
            {
                result.ListingType = ListingTypeCodeType.FixedPriceItem;
                ebCard.Duration = -1;
                result.ListingDuration = ("GTC");
            }
            else
            {
                result.ListingType = ListingTypeCodeType.Chinese;
                // Duration resolves in order: the card's own value, then the AuctionDays setting
                // (default 7), then 7 if the setting is 0. Example: card 0 and setting 0 give
                // "Days_7"; card 5 gives "Days_5".
                if (ebCard.Duration == 0)
                    ebCard.Duration = _iniEbay.ReadInt(ResNames.I_SETUP, "AuctionDays", 7);
                if (ebCard.Duration == 0)
                    ebCard.Duration = 7;
                result.ListingDuration = ("Days_" + ebCard.Duration.ToString());
            }

            // Each listing offers exactly one card.
            result.Quantity = 1;

            // The stored currency value is cast straight to the SDK enum; it later selects the
            // exchange rate and whether prices are converted.
            result.Currency = (CurrencyCodeType)ebCard._eB_Currency;

            result.PostalCode = _seller.Address.postalCode;
            CountryCodeType cc;
            // Country is set only when the seller's two-letter code parses as a CountryCodeType
            // name; otherwise the field stays unset.
            if (Enum.TryParse(_seller.Address.Get2LettersCountryCode(), out cc))
                result.Country = cc;
            result.Location = (_seller.Address.city + ", " + _seller.Address.state);
            result.ConditionDescription = ConditionDescription(eBayInternational.siteLng(result.Site), card.quality);

            CategoryType cat = new CategoryType();
            result.PrimaryCategory = cat;
            // The category lookup takes the card category, the site, and whether the photo shows
            // at most one card, so single and multi-card photos can map to different eBay
            // categories.
            cat.CategoryID = km.Categs.eBayCategoryCode(card.category, ebCard.eBSiteCode, card.CardsInPhoto <= 1);
            if (TM == null)
                TM = new EBTitleManager(iniEbay);
            // A missing category is only logged; the item is still returned without a category id.
            if (string.IsNullOrEmpty(cat.CategoryID))
                log.Error("No eBay category code found for item " + TM.eBayTitle(card));
            result.PaymentMethods = new BuyerPaymentMethodCodeTypeCollection();
            // PayPal is the only payment method offered, paid to the seller's configured PayPal
            // address.
            result.PaymentMethods.AddRange(new BuyerPaymentMethodCodeType[] { BuyerPaymentMethodCodeType.PayPal });
            result.PayPalEmailAddress = _eBayKmc.EBPaypal;

            result.ShippingDetails = BuildShippingDetails(card, result);

            result.ReturnPolicy = new ReturnPolicyType();
            // Return terms come from the seller profile. Example: RetAccept with RetDays 30 and
            // RetIPay false gives ReturnsWithinOption "Days_30", with return shipping paid by the
            // Buyer.
            result.ReturnPolicy.ReturnsAcceptedOption = (_seller.RetAccept) ? "ReturnsAccepted" : "ReturnsNotAccepted";

            if (_seller.RetAccept)
            {
                result.ReturnPolicy.ReturnsWithinOption = "Days_" + _seller.RetDays.ToString();
                result.ReturnPolicy.ShippingCostPaidByOption = _seller.RetIPay ? "Seller" : "Buyer";
            }

            result.DispatchTimeMax = _eBayKmc.EBProcessTime;
            // minprice is the site's minimum price. CurrencyToUSDRate is the saved rate for the
            // listing currency and is used both for price conversion and for scaling the
            // auto-answer prices.
            double price, minprice = _ebInt.MinPrice(ebCard.eBSiteCode);
            double CurrencyToUSDRate = _ebInt.GetSavedUSDToLocalRate(result.Currency.ToString());

            // Fixed price: the card's buy-now price, converted when the listing currency is not
            // USD, rounded to 2 decimals and raised to at least minprice. Example: 0.50 with
            // minprice 0.99 lists at 0.99.
            if (IsFixed)
            {
                price = card.PriceBuyNow;
                if(result.Currency != CurrencyCodeType.USD)
                    price = GetConvertedDevisePrice(price, CurrencyToUSDRate);
                price = Math.Max(minprice, Math.Round(price,2));
            }
            else
            {
                // The auction start price is converted and rounded but not raised to minprice, so
                // a low opening bid is kept.
                price = card.PriceAuction;
                if (result.Currency != CurrencyCodeType.USD)
                    price = Math.Round(GetConvertedDevisePrice(price, CurrencyToUSDRate), 2);
            }

            // StartPrice carries the listing currency so the amount is read in that currency.
            AmountType Amt = new AmountType();
            Amt.Value = price;
            Amt.currencyID = result.Currency;
            result.StartPrice = Amt;

            // Turn off BestOffer if below min limit
            if (IsFixed && _eBayKmc.EBAllowBestOffer && price >= _eBayKmc.BestOfferMinPrice)
            {
                result.BestOfferDetails = new BestOfferDetailsType();
                result.BestOfferDetails.BestOfferEnabled = true;
                if (_seller.UseAutoAnswers && _seller.AARules != null)
                {
                    // Auto-answer thresholds come from the seller's rule prices, scaled by
                    // CurrencyToUSDRate, rounded to 2 decimals and floored at minprice.
                    double minAccept = Math.Max(minprice, Math.Round(CurrencyToUSDRate * _seller.AutoAcceptPrice(card), 2));
                    double minDecline = Math.Max(minprice, Math.Round(CurrencyToUSDRate * _seller.AutoDeclinePrice(card), 2));
                    // Thresholds are applied only when accept is above decline and the listing
                    // price is above decline. Example: price 10, accept 8, decline 6 sets both;
                    // decline 12 sets neither, and ListingDetails is cleared.
                    if (minAccept > minDecline && price > minDecline)
                    {
                        result.ListingDetails = new ListingDetailsType();
                        // When minAccept equals the listing price, the auto-accept amount is left
                        // null and only the minimum offer is sent.
                        if (price != minAccept)
                        {
                            result.ListingDetails.BestOfferAutoAcceptPrice = new AmountType();
                            result.ListingDetails.BestOfferAutoAcceptPrice.currencyID = result.Currency;
                            result.ListingDetails.BestOfferAutoAcceptPrice.Value = minAccept;
                        }
                        else
                            result.ListingDetails.BestOfferAutoAcceptPrice = null;
                        result.ListingDetails.MinimumBestOfferPrice = new AmountType();
                        result.ListingDetails.MinimumBestOfferPrice.currencyID = result.Currency;
                        result.ListingDetails.MinimumBestOfferPrice.Value = minDecline;
                    }
                    else
                        result.ListingDetails = null;
                }
            }

            // some eBay sellers suggest this schema for auctions: StartPrice=$1 & BuyItNowPrice=guide value
            // Attention: if BuyItNowPrice differs from guide value at least with 30% some statistics change leading to a price decrease(!!!)
            if (!IsFixed && _eBayKmc.EBAllowBuyNow && card.PriceBuyNow > 0)
            {
                // The buy-now price goes through the same conversion, rounding and minprice floor
                // as a fixed-price listing.
                double binprice = card.PriceBuyNow;
                if (result.Currency != CurrencyCodeType.USD)
                    binprice = GetConvertedDevisePrice(binprice, CurrencyToUSDRate);
                binprice = Math.Max(minprice, Math.Round(binprice, 2));

                // Buy It Now is added only if it is more than 30% above the start price. Example:
                // start 10 with BIN 12.50 adds nothing; BIN 14 is added.
                if (binprice > 1.3 * price)
                {
                    result.BuyItNowPrice = new AmountType();
                    result.BuyItNowPrice.currencyID = result.Currency;
                    result.BuyItNowPrice.Value = binprice;
                }
            }

            result.PictureDetails = new PictureDetailsType();
            result.PictureDetails.GalleryType = GalleryTypeCodeType.Gallery;
            // Pictures are listed front, back, then the optional extra image, in that order.
            result.PictureDetails.PictureURL = new StringCollection();

            // An unrotated scan is linked directly. Otherwise the rotating image root is used with
            // the rotation and quality 80 in the query, for example
            // "_front.jpg?rotate=90&quality=80".
            if (card.recto.originalRotation == (int)System.Drawing.RotateFlipType.RotateNoneFlipNone)
                result.PictureDetails.PictureURL.Add(ValrovexMain.ImagesRootUrl + card.guid.ToString("N") + "_front.jpg");
            else
                result.PictureDetails.PictureURL.Add(ValrovexMain.ImagesRootUrlRot + card.guid.ToString("N") + "_front.jpg?rotate=" + card.recto.originalRotation.ToString("F0") + "&quality=80");

            if (card.verso.originalRotation == (int)System.Drawing.RotateFlipType.RotateNoneFlipNone)
                result.PictureDetails.PictureURL.Add(ValrovexMain.ImagesRootUrl + card.guid.ToString("N") + "_back.jpg");
            else
                result.PictureDetails.PictureURL.Add(ValrovexMain.ImagesRootUrlRot + card.guid.ToString("N") + "_back.jpg?rotate=" + card.verso.originalRotation.ToString("F0") + "&quality=80");
            
            // An extra picture URL from the ThirdImageURL setting is appended to every listing
            // when it is not empty.
            string ThirdImageURL = _iniEbay.Read(ResNames.I_SETUP, "ThirdImageURL","");
            if(!String.IsNullOrEmpty(ThirdImageURL))
                result.PictureDetails.PictureURL.Add(ThirdImageURL);

            // Item specifics depend on the site code as well as the card.
            result.ItemSpecifics = AddCardSpecifics(card, ebCard.eBSiteCode);

            // Store categories apply only when a store id is set and at least one store category
            // rule exists.
            if (!string.IsNullOrEmpty(_eBayKmc.EBStoreId) && _eBayKmc.StoreCatRules != null && _eBayKmc.StoreCatRules.Count > 0)
            {
                string[] ss = EBStoreCategoriesRules.GetCardCategories(_eBayKmc.StoreCatRules, card);
                if (ss != null && ss.Length >= 1)
                {
                    // A rule result must give both a non-empty name and an id other than -1; an
                    // invalid first result leaves Storefront unset.
                    string cat_name = EBStoreCategoriesRules.ExtractName(ss[0]);
                    long cat_id = EBStoreCategoriesRules.ExtractID(ss[0]);
                    if (!string.IsNullOrEmpty(cat_name) && cat_id != -1)
                    {
                        result.Storefront = new StorefrontType();
                        result.Storefront.StoreCategoryName = cat_name;
                        result.Storefront.StoreCategoryID = cat_id;
                        // A second result fills the secondary store category only when the first
                        // one was valid.
                        if (ss.Length >= 2)
                        {
                            cat_name = EBStoreCategoriesRules.ExtractName(ss[1]);
                            cat_id = EBStoreCategoriesRules.ExtractID(ss[1]);
                            if (!string.IsNullOrEmpty(cat_name) && cat_id != -1)
                            {
                                result.Storefront.StoreCategory2Name = cat_name;
                                result.Storefront.StoreCategory2ID = cat_id;
                            }
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Builds the LMS feed version of the listing with the same pricing, duration, picture and
        /// store-category rules as CreateItem. It adds optional scheduling, inventory tracking by
        /// SKU, an optional subtitle, condition descriptors, and shipping details taken from stored
        /// JSON. It also writes the resolved duration back to ebCard.Duration.
        /// </summary>
        public LMSFeedXMLs.ItemType CreateItem_New(eBayCard ebCard, bool IsFixed)
        {
            LMSFeedXMLs.ItemType result = new LMSFeedXMLs.ItemType();
            // DateTime.MinValue means no scheduled start, so ScheduleTime is only sent when a real
            // time was set.
            if (ebCard._ScheduledStart != DateTime.MinValue)
            {
                result.ScheduleTime = ebCard._ScheduledStart;
                result.ScheduleTimeSpecified = true;
            }
            result.InventoryTrackingMethod = LMSFeedXMLs.InventoryTrackingMethodCodeType.SKU;
            result.InventoryTrackingMethodSpecified = true;
            // The same 32-digit GUID is sent as both ApplicationData and UUID.
            result.ApplicationData = ebCard._eB_uuid.ToString("N");
            Card card = ebCard.card;
            result.Site = (LMSFeedXMLs.SiteCodeType)ebCard.eBSiteCode;

            EBTitleManager TM = new EBTitleManager(_iniEbay);
            result.Title = TM.eBayTitle(card);
            // The subtitle is sent only when UseEBaySubTitle > 0 and the card has one.
            if(iniEbay.ReadInt(ResNames.I_SETUP, "UseEBaySubTitle", 0) > 0 && !string.IsNullOrEmpty(card.subTitle))
            {
                result.SubTitle = card.subTitle;
            }

            // Same description choice as CreateItem, but the site code comes straight from ebCard
            // rather than through a SiteCodeType cast.
            if (File.Exists(Path.Combine(km.AppDataFolder, "ebay", "custom_template.html")))
            { result.Description = BuildEBayDescriptionCustom(card, false, eBayInternational.siteDom(ebCard.eBSiteCode), ebCard.eBSiteCode); }
            else
            { result.Description = ("<div id=\"Valrovex\">" + BuildEBayDescription(card, false, eBayInternational.siteDom(ebCard.eBSiteCode), ebCard.eBSiteCode) + "</div>"); }

            
            // Condition descriptors are added only when ValideCategories accepts the resolved
            // category. A graded card needs both a non-zero grade and a grader name; otherwise the
            // ungraded descriptor is built from the card quality and category.
            if (ValideCategories(km.Categs.eBayCategoryCode(card.category, ebCard.eBSiteCode, card.CardsInPhoto <= 1)))
            {
                var conditionsList = new List<LMSFeedXMLs.ConditionDescriptor>();
                if (card.Grade != 0 && !string.IsNullOrEmpty(card.Grader))
                {
                    //// Add categoryType ID 2750(for the graded part of the cards)
                    var newGraderValue = new List<string> { GetNewGraderMapValue(card.Grader.ToUpper()) };
                    // The grader name is upper-cased before mapping, so "psa" and "PSA" give the
                    // same descriptor value; the grade goes through its own mapping into the
                    // second descriptor.
                    conditionsList.Add(new LMSFeedXMLs.ConditionDescriptor { Name = "27501", Values = newGraderValue.ToArray() });
                    var newUnGraderValue = new List<string> { GetNewGraderMapValueFor27502Condition(card.Grade) };
                    conditionsList.Add(new LMSFeedXMLs.ConditionDescriptor { Name = "27502", Values = newUnGraderValue.ToArray() });
                    result.ConditionDescriptors = conditionsList.ToArray();
                    result.ConditionIDValue = "2750"; 
                }
                else
                {
                    ///// Add categoryID 4000 for the unGraded part of the item
                    var newUnGraderValue = new List<string> { GetNewUnGraderMapValue(card.quality, km.Categs.eBayCategoryCode(card.category, ebCard.eBSiteCode, card.CardsInPhoto <= 1)) };
                    // The ungraded condition value depends on both the quality and the category
                    // code, so the same quality can map differently by category.
                    conditionsList.Add(new LMSFeedXMLs.ConditionDescriptor { Name = "40001", Values = newUnGraderValue.ToArray() });
                    result.ConditionDescriptors = conditionsList.ToArray();
                    result.ConditionIDValue = "4000";
                }
            }

            result.UUID = ebCard._eB_uuid.ToString("N");
            // Unlike CreateItem, a custom SKU is used only when it is non-empty, and it always
            // gets the " KRZ=" hex-id suffix; for example CSKU "A1" with dbId 255 gives "A1
            // KRZ=FF".
            if (_iniEbay.ReadInt(ResNames.I_SETUP, "UseCustomSkuOnEBay", 0) > 0 && !string.IsNullOrEmpty(card.CSKU))
                result.SKU = card.CSKU + " KRZ=" + card.dbId.ToString("X");
            else
                result.SKU = card.storeBox.ToStringNiceP() + " KRZ=" + card.dbId.ToString("X");

            if (IsFixed)
            {
                result.ListingType = LMSFeedXMLs.ListingTypeCodeType.FixedPriceItem;
                ebCard.Duration = -1;
                result.ListingDuration = ("GTC");
            }
            else
            {
                result.ListingType = LMSFeedXMLs.ListingTypeCodeType.Chinese;
                if (ebCard.Duration == 0)
                    ebCard.Duration = _iniEbay.ReadInt(ResNames.I_SETUP, "AuctionDays", 7);
                if (ebCard.Duration == 0)
                    ebCard.Duration = 7;
                result.ListingDuration = ("Days_" + ebCard.Duration.ToString());
            }

            result.Quantity = 1;

            // The stored currency is cast to the SDK enum first and then matched by name into the
            // feed enum.
            result.CurrencyCode = ConvertToLMSFeedXMLsCurrencyCodeType((CurrencyCodeType)ebCard._eB_Currency);

            result.PostalCode = _seller.Address.postalCode;
            CountryCodeType cc;
            // The two-letter code must parse as an SDK country first; only then is it mapped into
            // the feed enum, otherwise CountryCode stays unset.
            if (Enum.TryParse(_seller.Address.Get2LettersCountryCode(), out cc))
            {
                result.CountryCode = ConvertToLMSFeedXMLsCountryCodeType(cc);
            }
            result.Location = (_seller.Address.city + ", " + _seller.Address.state);
            result.ConditionDescription = ConditionDescription(eBayInternational.siteLng((SiteCodeType)ebCard.eBSiteCode), card.quality);

            var cat = new CategoryType();
            // The SDK CategoryType is only used to hold and check the id; its CategoryID is copied
            // into the feed category below, empty or not.
            cat.CategoryID = km.Categs.eBayCategoryCode(card.category, ebCard.eBSiteCode, card.CardsInPhoto <= 1);
            if (string.IsNullOrEmpty(cat.CategoryID))
                log.Error("No eBay category code found for item " + TM.eBayTitle(card));

            result.PrimaryCategory = new LMSFeedXMLs.CategoryType { CategoryID = cat.CategoryID };
            
            if (TM == null)
                TM = new EBTitleManager(iniEbay);

            result.PaymentMethods = new LMSFeedXMLs.BuyerPaymentMethodCodeType[] {LMSFeedXMLs.BuyerPaymentMethodCodeType.PayPal};
            result.PayPalEmailAddress = _eBayKmc.EBPaypal;

            // A card with stored ShippingConfig JSON uses it as is, deserialized into the feed
            // shipping type; otherwise shipping is built from the card. Malformed JSON throws from
            // JsonConvert.
            if(string.IsNullOrEmpty(ebCard.ShippingConfig))
                result.ShippingDetails = BuildShippingDetails_New(ebCard);
            else
                result.ShippingDetails = JsonConvert.DeserializeObject<LMSFeedXMLs.ShippingDetailsType>(ebCard.ShippingConfig);

            result.ReturnPolicy = new LMSFeedXMLs.ReturnPolicyType();
            result.ReturnPolicy.ReturnsAcceptedOption = (_seller.RetAccept) ? "ReturnsAccepted" : "ReturnsNotAccepted";

            if (_seller.RetAccept)
            {
                result.ReturnPolicy.ReturnsWithinOption = "Days_" + _seller.RetDays.ToString();
                result.ReturnPolicy.ShippingCostPaidByOption = _seller.RetIPay ? "Seller" : "Buyer";
            }

            // Dispatch time and minimum price come from the same settings as in CreateItem.
            result.DispatchTimeMaxCode = _eBayKmc.EBProcessTime;
            double minprice = _ebInt.MinPrice(ebCard.eBSiteCode);
            // The rate is looked up by the feed currency's enum name, which matches the SDK name
            // because of the name-based conversion.
            double CurrencyToUSDRate = _ebInt.GetSavedUSDToLocalRate(result.CurrencyCode.ToString());
            double price;
            // Same rule as CreateItem: fixed price is converted, rounded and floored at minprice,
            // while the auction start price is converted and rounded only.
            if (IsFixed)
            {
                price = card.PriceBuyNow;
                if (result.CurrencyCode != LMSFeedXMLs.CurrencyCodeType.USD)
                    price = GetConvertedDevisePrice(price, CurrencyToUSDRate);
                price = Math.Max(minprice, Math.Round(price, 2));
            }
            else
            {
                price = card.PriceAuction;
                if (result.CurrencyCode != LMSFeedXMLs.CurrencyCodeType.USD)
                    price = Math.Round(GetConvertedDevisePrice(price, CurrencyToUSDRate), 2);
            }

            LMSFeedXMLs.AmountType Amt = new LMSFeedXMLs.AmountType();
            Amt.Value = price;
            Amt.currencyID = result.CurrencyCode;
            result.StartPrice = Amt;

            // Turn off BestOffer if below min limit
            if (IsFixed && _eBayKmc.EBAllowBestOffer && price >= _eBayKmc.BestOfferMinPrice)
            {
                result.BestOfferDetails = new LMSFeedXMLs.BestOfferDetailsType();
                result.BestOfferDetails.BestOfferEnabledValue = true;
                if (_seller.UseAutoAnswers && _seller.AARules != null)
                {
                    // Auto-answer thresholds use the same scaling, rounding and minprice floor as
                    // CreateItem.
                    double minAccept = Math.Max(minprice, Math.Round(CurrencyToUSDRate * _seller.AutoAcceptPrice(card), 2));
                    double minDecline = Math.Max(minprice, Math.Round(CurrencyToUSDRate * _seller.AutoDeclinePrice(card), 2));
                    if (minAccept > minDecline && price > minDecline)
                    {
                        result.ListingDetails = new LMSFeedXMLs.ListingDetailsType();
                        // Unlike CreateItem, no auto-accept amount is ever sent here; only the
                        // minimum best-offer price is set when the thresholds qualify.
                        result.ListingDetails.BestOfferAutoAcceptPrice = null;
                        result.ListingDetails.MinimumBestOfferPrice = new LMSFeedXMLs.AmountType();
                        result.ListingDetails.MinimumBestOfferPrice.currencyID = result.CurrencyCode;
                        result.ListingDetails.MinimumBestOfferPrice.Value = minDecline;
                    }
                    else
                        result.ListingDetails = null;
                }
            }

            // some eBay sellers suggest this schema for auctions: StartPrice=$1 & BuyItNowPrice=guide value
            // Attention: if BuyItNowPrice differs from guide value at least with 30% some statistics change leading to a price decrease(!!!)
            if (!IsFixed && _eBayKmc.EBAllowBuyNow && card.PriceBuyNow > 0)
            {
                double binprice = card.PriceBuyNow;
                if (result.CurrencyCode != LMSFeedXMLs.CurrencyCodeType.USD)
                    binprice = GetConvertedDevisePrice(binprice, CurrencyToUSDRate);
                // Same 30% rule as CreateItem: with start 10, the converted BIN must exceed 13
                // before BuyItNowPrice is set.
                binprice = Math.Max(minprice, Math.Round(binprice, 2));

                if (binprice > 1.3 * price)
                {
                    result.BuyItNowPrice = new LMSFeedXMLs.AmountType();
                    result.BuyItNowPrice.currencyID = result.CurrencyCode;
                    result.BuyItNowPrice.Value = binprice;
                }
            }

            result.PictureDetails = new LMSFeedXMLs.PictureDetailsType();
            result.PictureDetails.GalleryType = LMSFeedXMLs.GalleryTypeCodeType.Gallery;
            // URLs are gathered in a list and copied into the feed's string array, keeping the
            // front, back, extra order.
            var imagesElement = new List<string>();
            if (card.recto.originalRotation == (int)System.Drawing.RotateFlipType.RotateNoneFlipNone)
                imagesElement.Add(ValrovexMain.ImagesRootUrl + card.guid.ToString("N") + "_front.jpg");
            else
                imagesElement.Add(ValrovexMain.ImagesRootUrlRot + card.guid.ToString("N") + "_front.jpg?rotate=" + card.recto.originalRotation.ToString("F0") + "&quality=80");

            if (card.verso.originalRotation == (int)System.Drawing.RotateFlipType.RotateNoneFlipNone)
                imagesElement.Add(ValrovexMain.ImagesRootUrl + card.guid.ToString("N") + "_back.jpg");
            else
                imagesElement.Add(ValrovexMain.ImagesRootUrlRot + card.guid.ToString("N") + "_back.jpg?rotate=" + card.verso.originalRotation.ToString("F0") + "&quality=80");

            string ThirdImageURL = _iniEbay.Read(ResNames.I_SETUP, "ThirdImageURL", "");
            if (!string.IsNullOrEmpty(ThirdImageURL))
                imagesElement.Add(ThirdImageURL);

            if (imagesElement.Any())
                result.PictureDetails.PictureURL = imagesElement.ToArray();


            // The feed version of the item specifics is built for the card's site.
            result.ItemSpecifics = AddCardSpecifics_New(card, ebCard.eBSiteCode);

            // Store category handling matches CreateItem: the first valid rule result is primary
            // and the second is secondary.
            if (!string.IsNullOrEmpty(_eBayKmc.EBStoreId) && _eBayKmc.StoreCatRules != null && _eBayKmc.StoreCatRules.Count > 0)
            {
                string[] ss = EBStoreCategoriesRules.GetCardCategories(_eBayKmc.StoreCatRules, card);
                if (ss != null && ss.Length >= 1)
                {
                    string cat_name = EBStoreCategoriesRules.ExtractName(ss[0]);
                    long cat_id = EBStoreCategoriesRules.ExtractID(ss[0]);
                    if (!string.IsNullOrEmpty(cat_name) && cat_id != -1)
                    {
                        result.Storefront = new LMSFeedXMLs.StorefrontType();
                        result.Storefront.StoreCategoryName = cat_name;
                        result.Storefront.StoreCategoryID = cat_id;
                        if (ss.Length >= 2)
                        {
                            cat_name = EBStoreCategoriesRules.ExtractName(ss[1]);
                            cat_id = EBStoreCategoriesRules.ExtractID(ss[1]);
                            if (!string.IsNullOrEmpty(cat_name) && cat_id != -1)
                            {
                                result.Storefront.StoreCategory2Name = cat_name;
                                result.Storefront.StoreCategory2ID = cat_id;
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Maps an upper-cased grader code to the fixed descriptor value string sent under
        /// condition descriptor 27501.
        /// </summary>
        private string GetNewGraderMapValue(string value)
        {
            string retGraderValue = String.Empty;
            // Matching is exact and case-sensitive, so callers must upper-case first; any code not
            // listed, including an empty string, falls to the default value.
            switch (value)
            {
                case "PSA":
                    retGraderValue = "275010";
                    break;
                case "BCCG":
                    retGraderValue = "275011";
                    break;
                case "BVG":
                    retGraderValue = "275012";
                    break;
                case "BGS":
                    retGraderValue = "275013";
                    break;
                case "CGC":
                    retGraderValue = "275015";
                    break;
                case "SGC":
                    retGraderValue = "275016";
                    break;
                case "KSA":
                    retGraderValue = "275017";
                    break;
                case "GMA":
                    retGraderValue = "275018";
                    break;
                case "HGA":
                    retGraderValue = "275019";
                    break;
                case "ISA":
                    retGraderValue = "2750110";
                    break;
                case "PCA":
                    retGraderValue = "2750111";
                    break;
                case "GSG":
                    retGraderValue = "2750112";
                    break;
                case "PGS":
                    retGraderValue = "2750113";
                    break;
                case "MNT":
                    retGraderValue = "2750114";
                    break;
                case "TAG":
                    retGraderValue = "2750115";
                    break;
                case "RARE":
                    retGraderValue = "2750116";
                    break;
                case "RCG":
                    retGraderValue = "2750117";
                    break;
                case "PCG":
                    retGraderValue = "2750118";
                    break;
                case "ACE":
                    retGraderValue = "2750119";
                    break;
                case "CGA":
                    retGraderValue = "2750120";
                    break;
                case "TCG":
                    retGraderValue = "2750121";
                    break;
                case "ARK":
                    retGraderValue = "2750122";
                    break;
                default:
                    retGraderValue = "2750123";
                    break;
            }
            return retGraderValue;
        }
    }
}
