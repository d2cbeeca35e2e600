using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml.Linq;
using eBay.Service.Core.Sdk;
using Valrovex.CommLib.eBay.Models;
using Valrovex.CommLib.eBay.Models.eBayApi;
using Valrovex.DB;
using Valrovex.PelritixLib;
using RestSharp;

namespace Valrovex.CommLib
{
    /// <summary>
    /// Core of the eBay client: the program's objects it works with, the eBay setup of the data
    /// folder (ebay\ebay.kmc read by eBayKmc, ebay\ebay.ini, the eBay lists of ebay\), the call
    /// context of the SDK calls and the seller's eBay token.
    /// </summary>
    public partial class BelvonoEbay
    {
        // Names of the eBay lists kept by DictionnaryMan; each is saved per site (name + site code).
        public const string EB_SHPDOM = "eB_ShpDom";
        public const string EB_SHPINT = "eB_ShpInt";
        public const string EB_DEST = "eB_Dest";
        public const string EB_DISCPROF = "eB_DiscProf";

        private const string DescriptionFooter = "<div id=\"ValrovexFooter\" style=\"text-align:center;font-size:small\">Listed with Valrovex</div>";
        private const string DescriptionFooterCustom = DescriptionFooter;

        private ValrovexMain _km;
        private Seller _seller;
        private eBayKmc _eBayKmc;
        private IniWrapper _iniEbay;
        private eBayInternational _ebInt;
        private DictionnaryManager _DictionnaryMan;
        private EbayApiResultManager _ResMan = new EbayApiResultManager();
        /// <summary>Description templates read, by language code.</summary>
        private Dictionary<string, string> _LngTemplate = new Dictionary<string, string>();
        /// <summary>The program's web server, signed in as the seller; it keeps the eBay token.</summary>
        private HttpClient _client;

        internal ApiContext apiContext = new ApiContext();
        /// <summary>Why the last authentication failed.</summary>
        public string lastError = "";

        public BelvonoEbay(ValrovexMain km, Seller seller)
        {
            _km = km;
            _seller = seller;
            _sellerFileTime = SellerFileTime();
            Directory.CreateDirectory(Path.Combine(km.AppDataFolder, "ebay"));
            // The eBay data files (description template, site list) ship with the program; a data
            // folder without them gets a copy.
            string shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ebay");
            if (Directory.Exists(shipped))
            {
                foreach (string file in Directory.GetFiles(shipped))
                {
                    string target = Path.Combine(km.AppDataFolder, "ebay", Path.GetFileName(file));
                    if (!File.Exists(target))
                        File.Copy(file, target);
                }
            }
            _ebInt = new eBayInternational(km);
            _DictionnaryMan = new DictionnaryManager(Path.Combine(km.AppDataFolder, @"ebay\"));
            apiContext.SoapApiServerUrl = KeBayConsts.SoapApiServerUrl;
            ReadEbaySetup();
        }

        public ValrovexMain km { get { return _km; } }
        public Seller seller { get { return _seller; } }
        public eBayKmc eBayKmc { get { return _eBayKmc; } }
        public IniWrapper iniEbay { get { return _iniEbay; } }
        public eBayInternational ebInt { get { return _ebInt; } }
        public DictionnaryManager DictionnaryMan { get { return _DictionnaryMan; } }
        public EbayApiResultManager ResMan { get { return _ResMan; } }

        /// <summary>The seller's plan allows eBay listings.</summary>
        public bool Active { get { return _eBayKmc.Active; } }

        public int EBSiteCodeAsInt { get { return _eBayKmc.GetSiteCode; } }

        public string TemplateCustomFile { get { return Path.Combine(_km.AppDataFolder, "ebay", "custom_template.html"); } }

        public int AllowedCardsOnBayPerMonth()
        {
            return _seller.webProducts.AllowedEbayCards();
        }

        #region SETUP

        /// <summary>
        /// Reads the eBay setup: ebay.kmc (site, options, tokens) and ebay.ini.
        /// </summary>
        public void ReadEbaySetup()
        {
            _iniEbay = new IniWrapper("BelvonoEbay", Path.Combine(_km.AppDataFolder, @"ebay\ebay.ini"));
            _eBayKmc = new eBayKmc(_km, _seller);
            _eBayKmc.ReadKmc();
            _eBayKmc.UpdateActiveStatus();
            apiContext.Site = _eBayKmc.EBSiteCode;
            if (TokenIsValid())
                apiContext.ApiCredential.eBayToken = _eBayKmc.CurrentToken;
        }

        /// <summary>
        /// Reads the setup again when ebay.kmc changed since it was read (the program and the comm
        /// service share it).
        /// </summary>
        public void ReadEbaySetupIfNeeded()
        {
            string kmcPath = Path.Combine(_km.AppDataFolder, @"ebay\ebay.kmc");
            if (_eBayKmc == null || (File.Exists(kmcPath) && File.GetLastWriteTime(kmcPath) != _eBayKmc.DtSetupFile))
                ReadEbaySetup();
        }

        #endregion

        #region AUTHENTICATION

        private bool TokenIsValid()
        {
            return !string.IsNullOrEmpty(_eBayKmc.CurrentToken) && _eBayKmc.CurrentTokenExpiration > DateTime.Now;
        }

        public bool ClientIsAuthenticate()
        {
            return TokenIsValid() && apiContext.ApiCredential.eBayToken == _eBayKmc.CurrentToken;
        }

        /// <summary>
        /// Uses the access token kept in eBayKmc while it is valid; otherwise signs in to the
        /// program's web server as the seller and exchanges the eBay token of the seller's account
        /// (FetchToken_New), then keeps the new tokens in ebay.kmc.
        /// </summary>
        public void TryToAuthenticate()
        {
            lastError = "";
            if (!TokenIsValid())
                RefreshAccessToken();
            if (TokenIsValid())
                apiContext.ApiCredential.eBayToken = _eBayKmc.CurrentToken;
            else if (string.IsNullOrEmpty(lastError))
                lastError = string.IsNullOrEmpty(_ResMan.LastError) ? "No eBay token" : _ResMan.LastError;
        }

        /// <summary>
        /// Gets a new access token for the seller's account and keeps it in eBayKmc.
        /// </summary>
        private void RefreshAccessToken()
        {
            try
            {
                // The awaits run on the thread pool, so a call from the UI thread does not wait on itself.
                if (_client == null)
                    _client = Task.Run(() => WebConnection.Authenticate(_seller.AccountEmail, _seller.AccountPassword, ValrovexMain.ProductVersion)).Result;
                if (Task.Run(() => FetchToken_New(_seller.AccountEmail)).Result != null && TokenIsValid())
                {
                    apiContext.ApiCredential.eBayToken = _eBayKmc.CurrentToken;
                    _eBayKmc.SetSettingsAsModified();
                    _eBayKmc.SaveEbayOptionData();
                }
            }
            catch (Exception e)
            {
                log.Error("RefreshAccessToken", e);
                lastError = e.Message;
            }
        }

        #endregion

        /// <summary>
        /// Reads the seller again when the program saved Store.kmc since it was read (the comm
        /// service runs beside the program).
        /// </summary>
        public void RefreshSellerIfNeeded()
        {
            DateTime saved = SellerFileTime();
            if (saved != _sellerFileTime)
            {
                _sellerFileTime = saved;
                _seller = new Seller(_km);
                ReadEbaySetup();
            }
        }
        private DateTime _sellerFileTime;

        private DateTime SellerFileTime()
        {
            string sellerFile = Path.Combine(_km.AppDataFolder, "Store.kmc");
            return File.Exists(sellerFile) ? File.GetLastWriteTime(sellerFile) : DateTime.MinValue;
        }

        #region TRADING CALLS

        /// <summary>
        /// The buyer's feedback score (GetFeedback); -1 when eBay answers with an error.
        /// </summary>
        public int GetUserFeedback(string userId)
        {
            RestClient client = new RestClient(KeBayConsts.TradingApiUrl);
            RestRequest request = TradingRequest("GetFeedback");
            request.AddParameter("text/xml", Serialize(new GetFeedbackRequestType
            {
                RequesterCredentials = new RequesterCredentials() { EBayAuthToken = apiContext.ApiCredential.eBayToken },
                UserID = userId
            }), ParameterType.RequestBody);
            IRestResponse response = client.Execute(request);
            if (!response.IsSuccessful)
                throw new Exception("GetFeedback: " + (response.ErrorMessage ?? response.StatusCode.ToString()));
            GetFeedbackResponseType feedback = Deserialize<GetFeedbackResponseType>(response.Content);
            return feedback.Ack == eBay.Models.LMSFeedXMLs.AckCodeType.Failure ? -1 : feedback.FeedbackScore;
        }

        /// <summary>
        /// Marks an eBay order ("EB:" + order id as invoice number) shipped, with its tracking
        /// number, and leaves the buyer's feedback when the shipper gave a rating.
        /// </summary>
        public bool MarkAsShipped_New(Order order)
        {
            eBaySaleComplete esc = order.esc;
            string orderId = order.wo.invoiceNumber.StartsWith("EB:") ? order.wo.invoiceNumber.Substring(3) : order.wo.invoiceNumber;
            return CompleteSale("MarkAsShipped", new XElement(X + "OrderID", orderId),
                esc.MarkAsShipped ? new XElement(X + "Shipped", true) : null,
                esc.MarkAsShipped && !string.IsNullOrEmpty(esc.TrackingNumber)
                    ? new XElement(X + "Shipment", new XElement(X + "ShipmentTrackingDetails",
                        new XElement(X + "ShippingCarrierUsed", esc.ShippingCarrier), new XElement(X + "ShipmentTrackingNumber", esc.TrackingNumber)))
                    : null,
                esc.rating != int.MinValue
                    ? new XElement(X + "FeedbackInfo", new XElement(X + "CommentText", esc.comment),
                        new XElement(X + "CommentType", esc.rating > 0 ? "Positive" : esc.rating < 0 ? "Negative" : "Neutral"),
                        new XElement(X + "TargetUser", order.wo.buyerUsername))
                    : null);
        }

        /// <summary>
        /// Marks one line (item and transaction) of a several-line eBay order shipped.
        /// </summary>
        public bool MarkAsShippedOneItemOfMany_New(eBayCard ebc)
        {
            return CompleteSale("MarkAsShippedOneItemOfMany", new XElement(X + "ItemID", ebc._eB_Id),
                new XElement(X + "TransactionID", ebc._eB_TrId), new XElement(X + "Shipped", true));
        }

        private static readonly XNamespace X = "urn:ebay:apis:eBLBaseComponents";

        private RestRequest TradingRequest(string callName)
        {
            RestRequest request = new RestRequest(Method.POST);
            request.AddHeader("X-EBAY-API-CALL-NAME", callName);
            request.AddHeader("X-EBAY-API-COMPATIBILITY-LEVEL", "1271");
            request.AddHeader("X-EBAY-API-SITEID", ConvertToLMSSiteCodeType(_eBayKmc.GetSiteCode));
            return request;
        }

        /// <summary>
        /// Sends a CompleteSale request with the given fields; _ResMan holds the outcome (an HTTP
        /// failure is one to retry).
        /// </summary>
        private bool CompleteSale(string callName, params object[] fields)
        {
            try
            {
                RestClient client = new RestClient(KeBayConsts.TradingApiUrl);
                RestRequest request = TradingRequest("CompleteSale");
                XElement body = new XElement(X + "CompleteSaleRequest",
                    new XElement(X + "RequesterCredentials", new XElement(X + "eBayAuthToken", apiContext.ApiCredential.eBayToken)), fields);
                request.AddParameter("text/xml", body.ToString(), ParameterType.RequestBody);
                IRestResponse response = client.Execute(request);
                if (!response.IsSuccessful)
                {
                    _ResMan.Error = eBaySpecialError.HttpError;
                    _ResMan.LastError = "HTTP ERROR in function " + callName + ": " + (response.ErrorMessage ?? response.StatusCode.ToString());
                    log.Error(_ResMan.LastError);
                    return false;
                }
                string ack = (string)XElement.Parse(response.Content).Element(X + "Ack");
                if (ack == "Success" || ack == "Warning")
                {
                    _ResMan.HandleSuccess(callName);
                    return true;
                }
                _ResMan.Error = eBaySpecialError.GenericError;
                _ResMan.LastError = "API ERROR in function " + callName + ": " + response.Content.ExtractBetween("<LongMessage>", "</LongMessage>");
                log.Error(_ResMan.LastError);
            }
            catch (Exception e)
            {
                _ResMan.HandleEbayException_New(callName, e, null);
            }
            return false;
        }

        #endregion
    }
}
