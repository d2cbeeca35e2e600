/*
 * Partial class code that fetches an eBay user token and downloads reference lists from the eBay
 * Trading API into local storage. It uses two transports: the eBay SDK call objects built on
 * apiContext, and hand-built XML POSTs sent with RestSharp to KeBayConsts.TradingApiUrl and parsed
 * with Serialize/Deserialize. GetBasicLists drives the list downloads, using per-site flags in
 * _iniEbay so that each list is fetched only until it has been stored once. Results go into
 * _DictionnaryMan dictionaries or _iniEbay entries keyed by the site code. Success and error state
 * is kept in the shared _ResMan, which several methods read after their own calls to decide what
 * to return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using eBay.Service.Call;
using eBay.Service.Core.Sdk;
using eBay.Service.Core.Soap;
using HtmlAgilityPack;
using Valrovex.CommLib.eBay.Models;
using Valrovex.CommLib.eBay.Models.LMSFeedXMLs;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;
using log4net;
using Newtonsoft.Json;
using RestSharp;
using Valrovex.CommLib.eBay.Auth2;
using AuthorizationCodeResponse = Valrovex.CommLib.eBay.Auth2.Models.OAuthResponse;
using Valrovex.CommLib.eBay.Auth2.Models;
using Valrovex.CommLib.eBay.Helpers;
using Newtonsoft.Json.Linq;
using ShippingTypeCodeType = eBay.Service.Core.Soap.ShippingTypeCodeType;

namespace Valrovex.CommLib
{
    /// <summary>
    /// This class is an ebay API wrapper. It makes ebay API calls easier.
    /// 
    /// EBAY API DOCUMENTATION
    /// http://docs.ebay.com/
    /// 
    /// EBAY PRODUCT COMPATIBILITY
    /// http://developer.ebay.com/DevZone/product-compatibility/
    /// 
    /// EBAY API EXPLORER
    /// Test your eBay API calls directly in the browser without writing any code! The eBay API Explorer provide support for GET and POST requests.
    /// http://developer.ebay.com/DevZone/test-drive/Default.aspx
    /// </summary>
    public partial class BelvonoEbay
    {
        #region METHODS


        #region TOKENS

        /// <summary>
        /// Fetches an auth token.
        /// </summary>
        /// <param name="username">Current eBay username</param>
        /// <returns></returns>
        public async Task<string> FetchToken_New(string username)
        {
            // apiCall is never assigned and stays null, so the error handlers below always receive
            // null for the call object.
            string CallName = "FetchToken";
            FetchTokenCall apiCall = null;
            try
            {
                // Account details come from the application's own web service through
                // WebConnection, not from eBay; only a success status code continues.
                HttpResponseMessage response = await WebConnection.GetAccountDetailsByUsername(_client, username);
                if (response.IsSuccessStatusCode)
                {
                    // Read the response body as a string
                    string responseBody = await response.Content.ReadAsStringAsync();

                    // Deserialize the response body into a Account object
                    dynamic ob = WebConnection.JSonDeserializeObject(responseBody);

                    // If the body deserializes to null, nothing is recorded in _ResMan, so the
                    // final return depends on whatever Success state _ResMan already holds from an
                    // earlier call.
                    dynamic account = ob.ToObject<WebAccount>();
                    if(account != null)
                    {
                        _eBayKmc.UserToken = account.EBayToken;
                        // The expiry is set locally to 18 months from now and is not read from any
                        // server response.
                        _eBayKmc.ExpiryToken = DateTime.Now.AddMonths(18);
                    

                        if(!string.IsNullOrEmpty(_eBayKmc.UserToken))
                        {
                            // The stored account token is exchanged as an authorization code
                            // against the PRODUCTION environment only; the empty-token branch's
                            // log message also describes it as an authorization code.
                            var oAuthResponse = OAuth2Api.ExchangeCodeForAccessToken(OAuthEnvironment.PRODUCTION, _eBayKmc.UserToken);
                            if (oAuthResponse != null && oAuthResponse.AccessToken != null && !string.IsNullOrEmpty(oAuthResponse.AccessToken.Token))
                            {
                                    _eBayKmc.RefreshToken = oAuthResponse.RefreshToken.Token;
                                    _eBayKmc.CurrentToken = oAuthResponse.AccessToken.Token;
                                    _eBayKmc.CurrentTokenExpiration = oAuthResponse.AccessToken.ExpiresOn;

                                // The whole OAuth response is cached under the production
                                // environment with the access token's own expiry, alongside the
                                // copies written to _eBayKmc.
                                appTokenCache.UpdateValue(OAuthEnvironment.PRODUCTION, oAuthResponse, oAuthResponse.AccessToken.ExpiresOn);
                                log.Info("WebConnection succes");
                            }
                            else
                            {
                                log.Info("WebConnection oAuthResponse fail:: " + oAuthResponse.ErrorMessage);
                            }
                        }
                        else
                        {
                            log.Info("WebConnection oAuthResponse fail:: kronoweb return an empty authorization code");
                        }

                        // Success is recorded once the account loads, even when the token exchange
                        // above failed, so the method still returns UserToken in that case.
                        _ResMan.HandleSuccess(CallName);
                    }
                }
                else
                {
                    _ResMan.HandleEbayException(CallName, new Exception("Error to load account details"), apiCall);
                }

            }
            catch (Exception e)
            {
                _ResMan.HandleEbayException(CallName, e, apiCall);
            }

            // The return depends on the shared _ResMan state, not on a local flag: a non-null
            // UserToken after success, null after any recorded failure.
            if (_ResMan.Success)
                return _eBayKmc.UserToken;
            else
                return null;
        }

        #endregion




        /// <summary>
        /// Returns the names of the item specifics recommended for the given category.
        /// </summary>
        public List<string> GetCategorySpecifics(string category)
        {
            string CallName = "GetCategorySpecifics";

            // The SDK call object takes the session (token, site, endpoint) from the shared
            // apiContext.
            GetCategorySpecificsCall apiCall = new GetCategorySpecificsCall(apiContext);

            // Stays empty when the call fails, so callers get an empty list rather than null.
            List<string> ReturnList = new List<string>();

            //category 183454 is the Trading cards(CCG), 261328 is used otherwise

            StringCollection CategoryIdList = new StringCollection()
            {
                (GetSpecificElementsHelper.IsCCGCategory(category) ? "183454" : "261328")
            };

            try
            {
                // Only the single category ID chosen above is requested; the category argument
                // itself is used only to pick between the two IDs.
                apiCall.GetCategorySpecifics(CategoryIdList);  
                _ResMan.HandleSuccess(CallName);
            }
            catch (Exception e)
            {
                _ResMan.HandleEbayException(CallName, e, apiCall);
            }

            if (_ResMan.Success)
            {
                // Names from every recommendation group are flattened into one list in response
                // order; duplicates across groups are kept.
                foreach (RecommendationsType rt in apiCall.RecommendationList)
                {
                    foreach (global::eBay.Service.Core.Soap.NameRecommendationType td in rt.NameRecommendation)
                    {
                        ReturnList.Add(td.Name);
                    }
                }
            }

            return ReturnList;
        }

        public List<string> GetCategorySpecifics_New(string category)
        {
            // Starts as an empty response object so the loop below always has an instance after a
            // successful deserialize.
            GetCategorySpecificsResponse apiResponse = new GetCategorySpecificsResponse();
            List<string> ReturnList = new List<string>();

            //category 183454 is the Trading cards(CCG), 261328 is used otherwise
            try
            {
                // Same request as GetCategorySpecifics, but sent as raw XML over RestSharp instead
                // of through the SDK call object.
                RestClient client = new RestClient(KeBayConsts.TradingApiUrl);
                RestRequest request = new RestRequest(Method.POST);
                // This value is sent both as the compatibility-level header and as the Version
                // field in the XML body, so the two stay equal.
                string lmsApiCompatibilityLevel = "1271";

                request.AddHeader("X-EBAY-API-CALL-NAME", "GetCategorySpecifics");
                request.AddHeader("X-EBAY-API-COMPATIBILITY-LEVEL", lmsApiCompatibilityLevel);
                // The site header comes from ConvertToLMSSiteCodeType; any site code it does not
                // list is sent as "0".
                request.AddHeader("X-EBAY-API-SITEID", ConvertToLMSSiteCodeType(_eBayKmc.GetSiteCode));

                // Only the token string is taken from apiContext. MaxNames and MaxValuesPerName
                // limit the response to 100 names and 200 values per name.
                string oRequestString = Serialize(    new GetCategorySpecificsRequest
                {
                    RequesterCredentials = new RequesterCredentialsType()
                    {
                        EBayAuthToken = apiContext.ApiCredential.eBayToken
                    },
                    CategoryID = new List<string>() { (GetSpecificElementsHelper.IsCCGCategory(category) ? "183454" : "261328") },
                    MaxNames = 100,
                    MaxValuesPerName = 200,
                    Version = lmsApiCompatibilityLevel,
                });

                request.AddParameter("text/xml", oRequestString, ParameterType.RequestBody);

                // Call the API
                IRestResponse result = client.Execute(request);
                // A non-success HTTP status is only logged; _ResMan is not updated on that path,
                // and the empty list is returned.
                if (result.IsSuccessful)
                {
                    apiResponse = Deserialize<GetCategorySpecificsResponse>(result.Content);
                    foreach (Valrovex.CommLib.eBay.Models.LMSFeedXMLs.CategoryItemSpecificsType rt in apiResponse.Recommendations)
                    {
                        foreach (Valrovex.CommLib.eBay.Models.LMSFeedXMLs.NameRecommendationType td in rt.NameRecommendation)
                        {
                            ReturnList.Add(td.Name);
                        }
                    }
                    
                }
                else
                {
                    log.Info("Exception::GetCategorySpecifics_New: " + result.ErrorMessage);
                }
            }
            catch (Exception e)
            {
                // Any exception, including one from deserializing or walking the response, is
                // recorded through the REST-style handler with no response object.
                _ResMan.HandleEbayException_New("GetCategorySpecifics_New", e, null);
            }



            return ReturnList;
        }

        public bool GetBasicLists(bool ForceRefresh)
        {
            // Success starts true and is cleared by any failed step; updated tracks whether any
            // flag changed so the ini file is saved only when needed.
            bool Success = true;
            bool updated = false;
            string LastError = "";


            // A forced refresh clears three of the four flags and saves them at once. The
            // DiscountProfiles flag is not reset here, so discount profiles reload only while
            // their flag is still 0.
            if (ForceRefresh)
            {
                _iniEbay.Write("LISTS" + this.eBayKmc.StringSiteCode, "SSDetails", "0");
                _iniEbay.Write("LISTS" + this.eBayKmc.StringSiteCode, "SLDetails", "0");
                _iniEbay.Write("LISTS" + this.eBayKmc.StringSiteCode, "URLDetails", "0");
                _iniEbay.Save();
            }

            #region SHIPPINGSERVICES

            // Each list is fetched only while its flag in section "LISTS"+site code is 0 (a
            // missing key reads as 0). It is set to "1" only after a successful fetch, so a failed
            // list is retried on the next call.
            if (_iniEbay.ReadInt("LISTS" + this.eBayKmc.StringSiteCode, "SSDetails", 0) == 0)
            {
                ValrovexUIHelper.ShowWork();
                // The int cast selects the synchronous GeteBayDetails(int) overload, which routes
                // to the REST-based _New methods rather than the async SDK overload.
                if (GeteBayDetails((int)DetailNameCodeType.ShippingServiceDetails))
                {
                    _iniEbay.Write("LISTS" + this.eBayKmc.StringSiteCode, "SSDetails", "1");
                    updated = true;
                }
                else
                {
                    Success = false;
                    // This first failure assigns rather than appends, which is equivalent because
                    // LastError is still empty at this point.
                    LastError = _ResMan.LastError + Environment.NewLine;
                }
            }
            #endregion

            #region SHIPPINGLOCATION
            if (_iniEbay.ReadInt("LISTS" + this.eBayKmc.StringSiteCode, "SLDetails", 0) == 0)
            {
                ValrovexUIHelper.ShowWork();
                if (GeteBayDetails((int)DetailNameCodeType.ShippingLocationDetails))
                {
                    _iniEbay.Write("LISTS" + this.eBayKmc.StringSiteCode, "SLDetails", "1");
                    updated = true;
                }
                else
                {
                    Success = false;
                    // Errors from later steps are appended one per line. For example, if shipping
                    // locations and URLs both fail, LastError ends up holding two lines.
                    LastError = LastError + _ResMan.LastError + Environment.NewLine;
                }
            }
            #endregion

            #region URLS
            if (_iniEbay.ReadInt("LISTS" + this.eBayKmc.StringSiteCode, "URLDetails", 0) == 0)
            {
                ValrovexUIHelper.ShowWork();
                if (GeteBayDetails((int)DetailNameCodeType.URLDetails))
                {
                    _iniEbay.Write("LISTS" + this.eBayKmc.StringSiteCode, "URLDetails", "1");
                    updated = true;
                }
                else
                {
                    Success = false;
                    LastError = LastError + _ResMan.LastError + Environment.NewLine;
                }
            }
            #endregion

            #region Seller Discount Profiles
            if(_iniEbay.ReadInt("LISTS" + this.eBayKmc.StringSiteCode, "DiscountProfiles", 0) == 0)
            {
                ValrovexUIHelper.ShowWork();
                // Discount profiles use their own fetch method, not GeteBayDetails, but follow the
                // same flag, save and error pattern.
                if (GetDiscountProfiles_New())
                {
                    _iniEbay.Write("LISTS" + this.eBayKmc.StringSiteCode, "DiscountProfiles", "1");
                    updated = true;
                }
                else
                {
                    Success = false;
                    LastError = LastError + _ResMan.LastError + Environment.NewLine;
                }
            }
            #endregion
            if (updated)
            {
                _iniEbay.Save();
            }
            // The combined text replaces _ResMan.LastError, so callers see every failed step, not
            // only the last one.
            if (!Success)
                _ResMan.LastError = LastError;

            // Runs on every path, even when no step needed a fetch and ShowWork was never called.
            ValrovexUIHelper.WorkDone();

            return Success;
        }

        public bool GeteBayDetails(int DetailType)
         {
            log.Info("GeteBayDetails " + DetailType.ToString());

            // Dispatches to the REST implementations. Only shipping locations, shipping services
            // and URL details are handled.
            switch ((DetailNameCodeType)DetailType)
            {
                case DetailNameCodeType.ShippingLocationDetails:
                    return GeteBayShippingLocationDetails_New();
                case DetailNameCodeType.ShippingServiceDetails:
                    return GeteBayShippingServiceDetails_New();
                case DetailNameCodeType.URLDetails:
                    return GeteBayURLDetails_New();
                
                // Any other detail type returns false without a call and without touching _ResMan.
                default:
                    return false;
            }
        }

        /// <summary>
        /// SDK-based variant taking the enum directly. Besides storing shipping services, shipping
        /// locations and URLs, it handles several other detail types by only writing their entries
        /// to the log.
        /// </summary>
        internal async Task<bool> GeteBayDetails(DetailNameCodeType DetailType)
        {
            bool result = false;
            string CallName = "GeteBayDetails";
            log.Info(CallName + DetailType.ToString());

            GeteBayDetailsCall apiCall = new GeteBayDetailsCall(apiContext);

            try
            {
                DetailNameCodeTypeCollection details = new DetailNameCodeTypeCollection();
                details.Add(DetailType);

                // The site is set on the call itself from eBayKmc, so the response is for the
                // configured site.
                apiCall.Site = eBayKmc.EBSiteCode;

                // The token is handed to Task.Run. A cancellation that wins the race is caught as
                // OperationCanceledException, logged and recorded as a failure.
                CancellationTokenSource cts = new CancellationTokenSource();
                // The token source is not disposed; its token is only passed to Task.Run as
                // described above.
                cts.CancelAfter(TimeSpan.FromSeconds(30)); // Set timeout to 30 seconds

                try
                {
                    await Task.Run(() =>
                    {
                        apiCall.GeteBayDetails(details);
                    }, cts.Token);
                    result = true;
                    _ResMan.HandleSuccess(CallName);
                }
                catch (OperationCanceledException)
                {
                    log.Warn("GeteBayDetailsCall::API call timed out.");
                    _ResMan.HandleEbayException(CallName, new TimeoutException("GeteBayDetailsCall::API call timed out."), apiCall);
                }
                catch (Exception ex)
                {
                    _ResMan.HandleEbayException(CallName, ex, apiCall);
                    log.Error("GeteBayDetailsCall::Error during eBay API call: " + ex.Message, ex);
                }
                // The inner catches absorb timeouts and API errors and record them in _ResMan.
                // The outcome below depends on the state of _ResMan.
            }
            catch (Exception e)
            {
                _ResMan.HandleEbayException(CallName, e, apiCall);
                log.Info("GeteBayDetailsCall::" + e);
            }

            // After the calls above this reflects the outcome of this call, because each path
            // records either success or an exception in _ResMan. This block is outside the try, so
            // an exception here, such as a duplicate key in Dictionary.Add, reaches the caller
            // through the returned task.
            if (_ResMan.Success)
            {
                if (DetailType == DetailNameCodeType.ShippingServiceDetails)
                {
                    Dictionary<string, string> dicShippersDom = new Dictionary<string, string>();
                    Dictionary<string, string> dicShippersInt = new Dictionary<string, string>();
                    log.Info("SHIPPERS FOR SITE " + _eBayKmc.StringSiteCode);
                    foreach (ShippingServiceDetailsType sst in apiCall.ShippingServiceDetailList)
                    {
                        log.Info("DESC:\t" + sst.Description + "\tSizeReq:\t" + sst.DimensionsRequired + "\tInternational:\t" + sst.InternationalService + "\tFlat:\t" + sst.ServiceType.Contains(ShippingTypeCodeType.Flat)
                            + "\tCateg:\t" + sst.ShippingCategory + "\tService:\t" + sst.ShippingService + "\tCode:\t" + (sst.ShippingServiceCode)
                            + "\tValid:\t" + sst.ValidForSellingFlow + "\tValidSpecified\t" + sst.ValidForSellingFlowSpecified + "\tWeightReq:\t" + sst.WeightRequired);

                        // A service is kept only if the response states that it is valid for the
                        // selling flow and it needs no dimensions.
                        if (sst.ValidForSellingFlowSpecified && sst.ValidForSellingFlow && !sst.DimensionsRequired)
                        {
                            // Services that require a weight are dropped, except the one whose
                            // ShippingServiceID is 76.
                            if (!sst.WeightRequired || sst.ShippingServiceID == 76)
                            {
                                // On ne prend que les flats shipping, sinon c'est trop compliqué pour l'utilisateur.
                                if (sst.ServiceType.Contains(ShippingTypeCodeType.Flat))
                                {
                                    // Flat-rate services are split by the international flag into
                                    // two dictionaries, each keyed by ShippingService with the
                                    // Description as its value.
                                    if (sst.InternationalService)
                                    {
                                        dicShippersInt.Add(sst.ShippingService, sst.Description);
                                    }
                                    else
                                    {
                                        dicShippersDom.Add(sst.ShippingService, sst.Description);
                                    }
                                }
                            }
                        }
                    }

                    // The result is reset and then holds the outcome of the last save made. If
                    // both dictionaries are empty it stays false. If both save, the international
                    // save decides it: for example, domestic false and international true gives
                    // true.
                    result = false;
                    if (dicShippersDom.Count > 0)
                        result = _DictionnaryMan.SaveDictionnary(EB_SHPDOM + _eBayKmc.StringSiteCode, dicShippersDom);
                    if (dicShippersInt.Count > 0)
                        result = _DictionnaryMan.SaveDictionnary(EB_SHPINT + _eBayKmc.StringSiteCode, dicShippersInt);
                }
                else if (DetailType == DetailNameCodeType.ShippingLocationDetails)
                {
                    // Keyed by ShippingLocation; a repeated location code would make Add throw.
                    Dictionary<string, string> dicDest = new Dictionary<string, string>();
                    foreach (ShippingLocationDetailsType sldt in apiCall.ShippingLocationDetailList)
                    {
                        dicDest.Add(sldt.ShippingLocation, sldt.Description);
                    }

                    result = false;
                    if (dicDest.Count > 0)
                        result = _DictionnaryMan.SaveDictionnary(EB_DEST + _eBayKmc.StringSiteCode, dicDest);
                }
                else if (DetailType == DetailNameCodeType.CountryDetails)
                {
                    // Country, site, tax jurisdiction and carrier details are only logged, and
                    // result stays true from the call above.
                    foreach (CountryDetailsType cdt in apiCall.CountryDetailList)
                    {
                        log.Info("DESC:\t" + cdt.Description + "\tDetails:\t" + cdt.DetailVersion + "\tCountry:\t" + cdt.Country + "\tSpecified\t" + cdt.CountrySpecified);
                    }
                }
                else if (DetailType == DetailNameCodeType.SiteDetails)
                {
                    foreach (SiteDetailsType sdt in apiCall.SiteDetailList)
                    {
                        log.Info("SITE:\t" + sdt.Site + "\tSiteID\t" + sdt.SiteID + "\tDetails:\t" + sdt.DetailVersion + "\tIDSpecified:\t" + sdt.SiteIDSpecified + "\tSpecified\t" + sdt.SiteSpecified);
                    }
                }
                else if (DetailType == DetailNameCodeType.TaxJurisdiction)
                {
                    foreach (TaxJurisdictionType tjt in apiCall.TaxJurisdictionList)
                    {
                        log.Info("ID:\t" + tjt.JurisdictionID + "\tDetails:\t" + tjt.DetailVersion + "\tName:\t" + tjt.JurisdictionName + "\tSalesTaxPercent\t" + tjt.SalesTaxPercent + "\tShpInclTax\t" + tjt.ShippingIncludedInTax);
                    }
                }
                else if (DetailType == DetailNameCodeType.URLDetails)
                {
                    foreach (URLDetailsType urlt in apiCall.URLDetailList)
                    {
                        log.Info("URL:\t" + urlt.URL + "\tDetails:\t" + urlt.DetailVersion + "\tType:\t" + urlt.URLType + "\tSpecified\t" + urlt.URLTypeSpecified);

                        // Only URLs with a specified type are stored, in section "url"+site code
                        // under the type's name. A later URL of the same type overwrites an
                        // earlier one.
                        if (urlt.URLTypeSpecified)
                        {
                            _iniEbay.Write("url" + _eBayKmc.StringSiteCode, urlt.URLType.ToString(), urlt.URL);
                        }
                    }
                    // The save runs even when no URL had a type specified.
                    _iniEbay.Save();
                }
                else if (DetailType == DetailNameCodeType.ShippingCarrierDetails)
                {
                    foreach (ShippingCarrierDetailsType scdt in apiCall.ShippingCarrierDetailList)
                    {
                        log.Info("ID:\t" + scdt.ShippingCarrierID + "\tDetails:\t" + scdt.DetailVersion + "\tType:\t" + scdt.ShippingCarrier + "\tSpecified\t" + scdt.Description);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Maps the local site code to the numeric value sent in the X-EBAY-API-SITEID header.
        /// Codes not listed fall back to "0", the same value as US.
        /// </summary>
        public string ConvertToLMSSiteCodeType(int code)
        {
            string result = string.Empty;
            // Example: a France site code yields "71" and Germany yields "77". The value is
            // returned as a string because it goes straight into a request header.
            switch (code)
            {
                case (int)ValrovexConstants.SiteCodeType.US:
                    result = "0";
                    break;
                case (int)ValrovexConstants.SiteCodeType.Canada:
                    result = "2";
                    break;
                case (int)ValrovexConstants.SiteCodeType.UK:
                    result = "3";
                    break;
                case (int)ValrovexConstants.SiteCodeType.Australia:
                    result = "15";
                    break;
                case (int)ValrovexConstants.SiteCodeType.Austria:
                    result = "16";
                    break;
                case (int)ValrovexConstants.SiteCodeType.Belgium:
                    result = "23";
                    break;
                case (int)ValrovexConstants.SiteCodeType.France:
                    result = "71";
                    break;
                case (int)ValrovexConstants.SiteCodeType.Germany:
                    result = "77";
                    break;
                case (int)ValrovexConstants.SiteCodeType.HongKong:
                    result = "201";
                    break;
                case (int)ValrovexConstants.SiteCodeType.Indonesia:
                    result = "123";
                    break;
                case (int)ValrovexConstants.SiteCodeType.Israel:
                    result = "146";
                    break;
                case (int)ValrovexConstants.SiteCodeType.Malaysia:
                    result = "207";
                    break;
                case (int)ValrovexConstants.SiteCodeType.Netherlands:
                    result = "146";
                    break;
                case (int)ValrovexConstants.SiteCodeType.Philippines:
                    result = "211";
                    break;
                case (int)ValrovexConstants.SiteCodeType.Mexico:
                    result = "100";
                    break;
                case (int)ValrovexConstants.SiteCodeType.Poland:
                    result = "212";
                    break;
                case (int)ValrovexConstants.SiteCodeType.Russia:
                    result = "216";
                    break;
                case (int)ValrovexConstants.SiteCodeType.Singapore:
                    result = "216";
                    break;
                case (int)ValrovexConstants.SiteCodeType.Spain:
                    result = "186";
                    break;
                case (int)ValrovexConstants.SiteCodeType.Switzerland:
                    result = "193";
                    break;
                case (int)ValrovexConstants.SiteCodeType.Thailand:
                    result = "211";
                    break;
                case (int)ValrovexConstants.SiteCodeType.Taiwan:
                    result = "212";
                    break;
                case (int)ValrovexConstants.SiteCodeType.Ireland:
                    result = "205";
                    break;
                // Unlisted codes get "0", so requests for them are sent under the US site ID.
                default:
                    result = "0";
                    break;
            }
            return result;
        }

        public bool GeteBayShippingLocationDetails_New()
        {
            // Result becomes true only when at least one location is parsed and the dictionary
            // save succeeds.
            bool result = false;
            try
            {
                GeteBayDetailsResponse apiResponse = new GeteBayDetailsResponse();
                RestClient client = new RestClient(KeBayConsts.TradingApiUrl);
                RestRequest request = new RestRequest(Method.POST);
                string lmsApiCompatibilityLevel = "1271";
                // A fresh GUID per request is sent as MessageID; this request also asks for en_CA
                // error messages and a High warning level, which the shipping-service request does
                // not set.
                var messageId = Guid.NewGuid();
                request.AddHeader("X-EBAY-API-CALL-NAME", "GeteBayDetails");
                request.AddHeader("X-EBAY-API-COMPATIBILITY-LEVEL", lmsApiCompatibilityLevel);
                request.AddHeader("X-EBAY-API-SITEID", ConvertToLMSSiteCodeType(_eBayKmc.GetSiteCode));

                string oRequestString = Serialize(new Valrovex.CommLib.eBay.Models.GeteBayDetailsRequest()
                {
                    RequesterCredentials = new Valrovex.CommLib.eBay.Models.RequesterCredentials()
                    {
                        EBayAuthToken = apiContext.ApiCredential.eBayToken
                    },
                    DetailName = DetailNameCodeType.ShippingLocationDetails,
                    ErrorLanguage = "en_CA",
                    MessageID = messageId.ToString(),
                    Version = lmsApiCompatibilityLevel,
                    WarningLevel = "High"
                });

                request.AddParameter("text/xml", oRequestString, ParameterType.RequestBody);

                // Call the API
                IRestResponse response = client.Execute(request);
                if (response.IsSuccessful)
                {
                    
                    apiResponse = Deserialize<GeteBayDetailsResponse>(response.Content);
                    Dictionary<string, string> dicShippingLocation = new Dictionary<string, string>();
                    // A duplicate ShippingLocation key makes Add throw; the catch below records
                    // that as a failed call and result stays false.
                    foreach (ShippingLocationDetails sldt in apiResponse.ShippingLocationDetails)
                    {                        
                        dicShippingLocation.Add(sldt.ShippingLocation, sldt.Description);
                    }

                    result = false;
                    // An empty location list saves nothing and leaves result false, although
                    // success is still recorded in _ResMan just after.
                    if (dicShippingLocation.Count > 0)
                        result = _DictionnaryMan.SaveDictionnary(EB_DEST + _eBayKmc.StringSiteCode, dicShippingLocation);

                    _ResMan.HandleSuccess("GeteBayDetails");
                }
                else
                {
                    // The empty response object is passed because the body was never deserialized
                    // on this path; the HTTP error text goes only to the log.
                    _ResMan.HandleEbayException_New("GeteBayDetails", null, apiResponse);
                    log.Info("Exception::GeteBayShippingLocationDetails_New: " + response.ErrorMessage);
                }
            }
            catch (Exception e)
            {
                _ResMan.HandleEbayException_New("GeteBayDetails", e, null);
            }

            return result;
        }

        public bool GeteBayShippingServiceDetails_New()
        {
            bool result = false;
            // Declared outside the try so the non-success branch below can pass the still-empty
            // instance to the error handler.
            GeteBayDetailsResponse apiResponse = new GeteBayDetailsResponse();

            try
            {
                RestClient client = new RestClient(KeBayConsts.TradingApiUrl);
                RestRequest request = new RestRequest(Method.POST);
                string lmsApiCompatibilityLevel = "1271";
                request.AddHeader("X-EBAY-API-CALL-NAME", "GeteBayDetails");
                request.AddHeader("X-EBAY-API-COMPATIBILITY-LEVEL", lmsApiCompatibilityLevel);
                request.AddHeader("X-EBAY-API-SITEID", ConvertToLMSSiteCodeType(_eBayKmc.GetSiteCode));

                // This request body carries only the token and detail name: no version, message
                // ID, language or warning level.
                string oRequestString = Serialize(new Valrovex.CommLib.eBay.Models.GeteBayDetailsRequest()
                {
                    RequesterCredentials = new Valrovex.CommLib.eBay.Models.RequesterCredentials()
                    {
                        EBayAuthToken = apiContext.ApiCredential.eBayToken
                    },
                    DetailName = DetailNameCodeType.ShippingServiceDetails
                });

                request.AddParameter("text/xml", oRequestString, ParameterType.RequestBody);

                // Call the API
                IRestResponse response = client.Execute(request);
                if (response.IsSuccessful)
                {
                    apiResponse = Deserialize<GeteBayDetailsResponse>(response.Content);

                    Dictionary<string, string> dicShippersDom = new Dictionary<string, string>();
                    Dictionary<string, string> dicShippersInt = new Dictionary<string, string>();
                    log.Info("SHIPPERS FOR SITE " + _eBayKmc.StringSiteCode);

                    // Same filtering as the SDK version above, applied to the REST model types;
                    // the logged "Code" field repeats ShippingService, and
                    // ValidForSellingFlowSpecified is not logged.
                    foreach (ShippingServiceDetails sst in apiResponse.ShippingServiceDetails)
                    {
                        log.Info("DESC:\t" + sst.Description + "\tSizeReq:\t" + sst.DimensionsRequired + "\tInternational:\t" + sst.InternationalService + "\tFlat:\t" + sst.ServiceType.Contains(ShippingTypeCodeType.Flat)
                            + "\tCateg:\t" + sst.ShippingCategory + "\tService:\t" + sst.ShippingService + "\tCode:\t" + (sst.ShippingService)
                            + "\tValid:\t" + sst.ValidForSellingFlow + "\tValidSpecified\t" + "\tWeightReq:\t" + sst.WeightRequired);

                        // Unlike the SDK version, there is no check that ValidForSellingFlow was
                        // specified; only its value is tested.
                        if (sst.ValidForSellingFlow && !sst.DimensionsRequired)
                        {
                            if (!sst.WeightRequired || sst.ShippingServiceID == 76)
                            {
                                // On ne prend que les flats shipping, sinon c'est trop compliqué pour l'utilisateur.
                                if (sst.ServiceType.Contains(ShippingTypeCodeType.Flat))
                                {
                                    if (sst.InternationalService)
                                    {
                                        dicShippersInt.Add(sst.ShippingService, sst.Description);
                                    }
                                    else
                                    {
                                        dicShippersDom.Add(sst.ShippingService, sst.Description);
                                    }
                                }
                            }
                        }
                    }

                    // As in the SDK version, the last save made decides the result, and it is
                    // false when neither dictionary has entries. On the success path
                    // _ResMan.HandleSuccess is not called, so _ResMan keeps the state it had
                    // before this method ran.
                    result = false;
                    if (dicShippersDom.Count > 0)
                        result = _DictionnaryMan.SaveDictionnary(EB_SHPDOM + _eBayKmc.StringSiteCode, dicShippersDom);
                    if (dicShippersInt.Count > 0)
                        result = _DictionnaryMan.SaveDictionnary(EB_SHPINT + _eBayKmc.StringSiteCode, dicShippersInt);
                }
                else
                {
                    // The HTTP failure is recorded in _ResMan, so GetBasicLists can read its
                    // LastError, and the error text is also logged.
                    _ResMan.HandleEbayException_New("GeteBayDetails", null, apiResponse);
                    log.Info("Exception::GeteBayShippingServiceDetails_New: " + response.ErrorMessage);
                }
            }
            catch (Exception e)
            {
                // Exceptions from parsing, a duplicate service key or saving are all recorded
                // under the shared "GeteBayDetails" call name, and result stays false.
                _ResMan.HandleEbayException_New("GeteBayDetails", e, null);
            }

            return result;
        }

        #endregion
    }
}
