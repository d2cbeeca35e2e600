/*
 * Wraps an authenticated HttpClient for a web service. Connecting signs in with stored credentials
 * and, when a seller is given, ties the account to this machine's Windows machine GUID before
 * refreshing that seller's credits and purchased products. The other methods send store, card,
 * group, offer, order, credit and rating requests through the static WebConnection helper, sharing
 * the _client, credentials, SameMachine and _errorDescription fields. Many of them reconnect
 * lazily when _client is null, block on Task.Run(...).Wait() for the request itself, turn failed
 * statuses or exceptions into text read through GetLastError, and return null or false.
 * Credentials must be supplied by the constructor or the three-argument ConnectToWebServer before
 * any connect can succeed.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.IO;
using System.Globalization;
using Valrovex.PelritixLib;
using Valrovex.CommLib;
using Microsoft.Win32;


namespace Valrovex.Pelritix
{
    public class WebRealTime: IDisposable
    {
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Shared authenticated client returned by WebConnection.Authenticate; null means not
        /// connected. Depending on the method, a null here either triggers a reconnect, produces a
        /// null or false return, or is passed straight to WebConnection.
        /// </summary>
        private HttpClient _client;
        /// <summary>
        /// Account of the signed-in user, filled by ConnectToWebServer only when the account
        /// request succeeds; otherwise it keeps its previous value, initially null.
        /// </summary>
        private WebAccount _ThisAccount;
        /// <summary>
        /// Last error text, read through GetLastError. GetAvailableCredits, DeductCredits,
        /// GetRating and PostRating reset it to an empty string at their start, while
        /// ClearLastError sets it to null, so callers should test for both. The other methods do
        /// not reset it, so an old message can survive a later success.
        /// </summary>
        private string _errorDescription;
        /// <summary>
        /// Reused by every authentication, both in ConnectToWebServer and in GetProductsFromWeb, so
        /// they must be set before the first connect.
        /// </summary>
        private string _Username,_Password;

        /// <summary>
        /// Gate on connecting: while false, ConnectToWebServer returns false at once. It is cleared
        /// when the server's stored machine id differs from this machine's, and set back only when
        /// the override dialog is confirmed and the server accepts the new id.
        /// </summary>
        public bool SameMachine= true;

        #region Constructor / Destructor
        /// <summary>
        /// Leaves the credentials null; they must come through the three-argument
        /// ConnectToWebServer before authentication can work.
        /// </summary>
        public WebRealTime()
        {

        }
        /// <summary>
        /// Only stores the credentials; no network call happens until a connect.
        /// </summary>
        public WebRealTime(string Username, string Password)
        {
            _Username = Username;
            _Password = Password;
        }
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Standard dispose pattern: with disposing true, the shared client is disposed if one was
        /// created. No finalizer is declared here, so the false path is not reached from this
        /// class.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // dispose-only, i.e. non-finalizable logic
                if (_client != null)
                {
                    _client.Dispose();
                }
            }
        }
        #endregion Constructor/Destructor

        /// <summary>
        /// Snapshot taken at connect time; GetAccountDetails returns its result instead of updating
        /// this.
        /// </summary>
        public WebAccount Account {
            get{return _ThisAccount;}
        }
        public string GetLastError
        {
            get { return _errorDescription; }
        }
        public void ClearLastError()
        {
            _errorDescription = null;
        }
        /// <summary>
        /// Download a string from an url
        /// </summary>
        /// <param name="urlToString"></param>
        /// <returns></returns>
        public async Task<string> DownloadString(string urlToString)
        {
            string ret = null;

            
            try
            {
                // A short-lived client of its own is created here. The local variable hides the
                // field, so this works without connecting, sends no authentication, and leaves the
                // shared client untouched.
                using (HttpClient _client = new HttpClient())
                {

                    ret = await _client.GetStringAsync(urlToString);

                }
            }
            catch (Exception e)
            {
                // Any failure, including a non-success status, which GetStringAsync raises as an
                // exception, is logged with the URL and the method returns null.
                log.Error(urlToString, e);
            }

            return ret;
        }
        /// <summary>
        /// Connect to the web server
        /// </summary>
        /// <returns></returns>
        public async Task<bool> ConnectToWebServer(string Username, string Password,Seller seller)
        {
            // The credentials are stored before connecting, so later lazy reconnects from other
            // methods reuse them.
            _Username = Username;
            _Password = Password;

            bool bReturn = await ConnectToWebServer(seller);

            return bReturn;
        }
        /// <summary>
        /// Is connected to webserver
        /// </summary>
        /// <returns></returns>
        public bool IsConnected()
        {
            // Only checks that a client reference exists. It does not contact the server, so an
            // expired session still counts as connected.
            return _client != null;
        }
        /// <summary>
        /// Disconnected (forced)
        /// </summary>
        public void Disconnected()
        {
            // Drops the reference without disposing it. Afterwards IsConnected is false, and
            // methods that reconnect on null will authenticate again.
            _client = null;
        }
        public async Task<bool> ConnectToWebServer()
        {
            // Passing no seller skips the machine-id check and the credit and product refresh,
            // since those steps run only when a seller is given.
            return await ConnectToWebServer(null);
        }
        /// <summary>
        /// Connect to web
        /// </summary>
        /// <returns></returns>
        public async Task<bool> ConnectToWebServer(Seller seller)
        {
            bool Connected = false;

            // Once a machine mismatch has cleared SameMachine, every later connect fails here
            // without contacting the server, including the lazy reconnects of other methods.
            if (SameMachine == false)
                return false;

            // The work runs on a pool thread. Task.Run unwraps the async delegate, so this await
            // resumes only after the whole sequence, including any dialog, has finished.
            await Task.Run(async delegate()
            {

                // Every exception in this sequence is swallowed and the result is whatever
                // Connected held at that moment, so a failure after authentication still returns
                // true.
                try
                {

                    // ProductVersion is sent along with the credentials; a null client means
                    // authentication failed and the method reports false.
                    _client = await WebConnection.Authenticate(_Username, _Password, ValrovexMain.ProductVersion);

                    if (_client != null)
                    {
                        Connected = true;

                        // A failed account lookup is only logged. The connection still counts as
                        // established, and Account keeps its earlier value.
                        HttpResponseMessage hrm = await WebConnection.GetThisAccount(_client);
                        if (hrm.IsSuccessStatusCode)
                        {
                            dynamic res = WebConnection.JSonDeserializeObject(await hrm.Content.ReadAsStringAsync());
                            // The dynamic result is cast to JContainer before conversion, so the
                            // body must be a JSON object or array.
                            _ThisAccount = ((Newtonsoft.Json.Linq.JContainer)res).ToObject<WebAccount>();
                        }
                        else
                        {
                            string Body = await hrm.Content.ReadAsStringAsync();
                            log.Error("Cannot get this account" + hrm.StatusCode.ToString() + " " + Body);
                        }

                        // The machine-id check and the credit and product refresh need a seller;
                        // callers passing null skip all of it.
                        if (seller != null)
                        {
                            // --------------------------
                            // evvavia id
                            // --------------------------
                            RegistryKey hk;
                            // The registry view matches the OS bitness, so a 32-bit process on
                            // 64-bit Windows reads the native key rather than the redirected one.
                            if (Environment.Is64BitOperatingSystem)
                                hk = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                            else
                                hk = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);

                            string MG = string.Empty;
                            // A missing key or value throws here and leaves MG empty. That fails
                            // the parse below and skips the whole check and refresh.
                            try
                            {
                                MG = hk.OpenSubKey("SOFTWARE\\" + "Microsoft" + "\\" + "Cryptography").GetValue("MachineGuid").ToString();
                            }
                            catch (Exception)
                            {
                                MG = string.Empty;
                            }
                            Guid RegKG;
                            // Only a parseable machine GUID goes on. The credit and product
                            // refresh below sit inside this branch, so they run only when it
                            // parses.
                            if (Guid.TryParse(MG, out RegKG))
                            {


                                // The evvavia value is read from WebConnection._TK, and that field
                                // is then set to null, so it is consumed by this connection.
                                Guid ServerKG = WebConnection._TK.evvavia;

                                WebConnection._TK = null;

                                // An empty value on the server means no machine is recorded yet,
                                // so this machine's id is stored; the response is not checked.
                                if (ServerKG == Guid.Empty)
                                {

                                    await WebConnection.SetEvvaviaID(_client, RegKG);
                                }
                                else if (ServerKG != RegKG)
                                {

                                    // Password confirm
                                    SameMachine = false;
                                    // A different stored id blocks the connection until the user
                                    // confirms. Both flags are cleared first, so cancelling leaves
                                    // the object refusing to connect.
                                    Connected = false;
                                    // The dialog gets localized texts, plus a second argument
                                    // assembled from the current year, month and day.
                                    PasswordConfirm pc = new PasswordConfirm(LanguageManager.Instance.GetAppText("ManyBelvono"), "kds" + (DateTime.Now.Year - 2000 + DateTime.Now.Month + DateTime.Now.Day), "\uF06A", LanguageManager.Instance.GetAppText("SpecialPsw"));

                                    // On OK, the server's stored id is replaced with this
                                    // machine's, and only a successful response restores
                                    // SameMachine and Connected. A failed response leaves both
                                    // false, and Cancel also drops the client.
                                    if (pc.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                                    {
                                        HttpResponseMessage hrm2 = await WebConnection.SetEvvaviaID(_client, RegKG);
                                        if (hrm2.IsSuccessStatusCode)
                                        {
                                            SameMachine = true;
                                            Connected = true;
                                        }
                                    }
                                    else
                                        _client = null;

                                    // Disposed after either choice, since ShowDialog is modal and
                                    // the form is no longer needed once it returns.
                                    pc.Dispose();
                                }

                                // TICKET 2456
                                // update credits / local credits
                                GetAvailableCredits(seller);
                                // Credits and purchased products are refreshed after either
                                // outcome of the id check. Each call blocks until its own request
                                // finishes, and its results are kept on the seller rather than
                                // returned.
                                GetPurchasedProducts(seller);
                            }

                        }

                    }

                }
                catch (Exception)
                {
                }
            });

            // True only when authentication produced a client and the machine check, if one ran,
            // did not end in refusal.
            return Connected;
        }
        /// <summary>
        /// Check whether a card can have its bids cancelled
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public bool CanCancelBid(Card c)
        {
            // Uses the shared client as is, without reconnecting, and blocks the caller until the
            // bid query has finished.
            bool CanCancel = false;
            
                
            Task.Run(async delegate()
            {
                try
                {
                    GetBidsResponse getBidsResponse = await WebConnection.GetCardBids(_client, c.guidTxt);

                    DateTime now = DateTime.Now;
                    TimeSpan ts = getBidsResponse.EndTime - now;

                    // Cancelling is allowed only with zero bids and more than 24 hours left. For
                    // example, an end 30 hours away with no bids gives true, while 10 hours away
                    // with no bids gives the UnAucErr2 text.
                    if (getBidsResponse.BidCount == 0 && ts.TotalHours > 24)
                    {
                        CanCancel = true;
                    }
                    else
                    {
                        LanguageManager lm = LanguageManager.Instance;
                        if (getBidsResponse.BidCount > 0)
                        {
                            // With bids, the message gets the bid count and the current amount
                            // formatted as US currency, e.g. 3 and "$12.50", whatever the user's
                            // culture.
                            _errorDescription = string.Format(lm.GetAppText("UnAucErr1"), getBidsResponse.BidCount, getBidsResponse.CurrentBidAmount.ToString("c", new CultureInfo("en-US")));
                        }
                        else
                            _errorDescription = lm.GetAppText("UnAucErr2");
                    }
                }
                catch (Exception e)
                {
                    log.Error("CanCancelBid", e);
                    // Errors are stored as the exception message plus the inner message on a new
                    // line; most methods below use the same format.
                    _errorDescription = e.Message + (e.InnerException != null ? "\n" + e.InnerException.Message : "");
                }
            }).Wait();

            return CanCancel;
        }

        /// <summary>
        /// Generate store url from store name
        /// </summary>
        /// <param name="storeName"></param>
        /// <returns></returns>
        public async Task<string> GenerateStoreUrl(string storeName)
        {
            string storeUrl = null;

            // A missing client triggers a connect without a seller; if that fails, the method
            // returns null without setting an error. Many methods below share this preamble.
            if (_client == null)
            {
                bool bConnected = await ConnectToWebServer();
                if (!bConnected)
                    return null;
            }

            // Although the method is async, the request runs on a pool thread and Wait blocks the
            // calling thread until it completes; only the connect above is truly awaited.
            Task.Run(async delegate()
            {
                try
                {
                    HttpResponseMessage hrm = await WebConnection.GenerateStoreUrl(_client, storeName);
                    if (hrm.IsSuccessStatusCode)
                    {
                        // The raw response body is returned as the URL, without JSON decoding.
                        storeUrl = await hrm.Content.ReadAsStringAsync();
                        log.Info("Returned URL: " + storeUrl);
                    }
                    else
                    {
                        // 409 Conflict means the name is taken and gets the localized StAlreadyUse
                        // text. Any other failure stores only the status name, e.g. "BadRequest".
                        if (hrm.StatusCode == System.Net.HttpStatusCode.Conflict)
                        {
                            _errorDescription = LanguageManager.Instance.GetAppText("StAlreadyUse");

                        }
                        else
                        _errorDescription = hrm.StatusCode.ToString();
                    }
                }
                catch (Exception e)
                {
                    log.Error("GenerateStoreUrl", e);
                    _errorDescription = e.Message + (e.InnerException != null ? "\n" + e.InnerException.Message : "");
                }

            }).Wait();


            return storeUrl;
        }

        /// <summary>
        /// Set store name and description
        /// </summary>
        /// <param name="storeName"></param>
        /// <param name="storeAbout"></param>
        /// <returns></returns>
        public async Task<bool> SetStoreNameDesc(string storeName,string storeAbout)
        {
            bool success = false;

            if (_client == null)
            {
                bool bConnected = await ConnectToWebServer();
                if (!bConnected)
                    return false;
            }


            Task.Run(async delegate()
            {
                try
                {

                    var dict = new Dictionary<string, string>(new Dictionary<string, string>()
{
    {"name", storeName },
    {"description", storeAbout }
});


                    // Both values are sent form-url-encoded under the keys name and description.
                    FormUrlEncodedContent dispwc = new FormUrlEncodedContent(dict);


                    HttpResponseMessage hrm = await WebConnection.SetStoreNameDesc(_client, dispwc);
                    if (hrm.IsSuccessStatusCode)
                    {
                        success = true;
                    }
                    else
                    {
                        // Only the status name is kept; the response body is not read.
                        _errorDescription = hrm.StatusCode.ToString();
                    }
                }
                catch (Exception e)
                {
                    log.Error("SetStoreNameDesc",e);
                    _errorDescription = e.Message + (e.InnerException != null ? "\n" + e.InnerException.Message : "");
                }

            }).Wait();


            return success;
        }

        internal async Task<bool> SetShippingSettings(ShippingRules shippingRules)
        {
            bool success = false;

            if (_client == null)
            {
                bool bConnected = await ConnectToWebServer();
                if (!bConnected)
                    return false;
            }


            Task.Run(async delegate()
            {
                try
                {


                    HttpResponseMessage hrm = await WebConnection.SetShippingSettings(_client,  shippingRules);
                    if (hrm.IsSuccessStatusCode)
                    {
                        success = true;
                    }
                    else
                    {
                        string status = hrm.StatusCode.ToString();
                        string body = await hrm.Content.ReadAsStringAsync();

                        // The status name and the body are joined with no separator, e.g.
                        // "BadRequest" immediately followed by the server's message.
                        _errorDescription = status + body;
                    }
                }
                catch (Exception e)
                {
                    log.Error("SetShippingSettings", e);
                    _errorDescription = e.Message + (e.InnerException != null ? "\n" + e.InnerException.Message : "");
                }

            }).Wait();


            return success;
        }

        /// <summary>
        /// Set store payment settings (
        /// </summary>
        /// <param name="ps"></param>
        /// <returns></returns>
        public async Task<bool> SetStorePaymentSettings(PaymentSettings ps)
        {
            bool success = false;
            
            if (_client == null)
            {
                bool bConnected = await ConnectToWebServer();
                if (!bConnected)
                    return false;
            }


            Task.Run(async delegate()
            {
                try
                {


                    HttpResponseMessage hrm = await WebConnection.SetStorePaymentSettings(_client, ps);
                    if (hrm.IsSuccessStatusCode)
                    {
                        success = true;
                    }
                    else
                    {
                        string status = hrm.StatusCode.ToString();
                        string body = await hrm.Content.ReadAsStringAsync();

                        // Same status-plus-body error text as the shipping settings call.
                        _errorDescription = status + body;
                    }
                }
                catch (Exception e)
                {
                    log.Error("SetStorePaymentSettings", e);
                    _errorDescription = e.Message + (e.InnerException != null ? "\n" + e.InnerException.Message : "");
                }

            }).Wait();


            return success;
        }

        internal WebCard GetCardFromWeb(Guid guid)
        {
            // Returns null on any failure and does not reconnect. An exception here is only logged
            // and leaves _errorDescription unchanged.
            WebCard wc = null;

            Task.Run(async delegate()
            {
                try
                {
                HttpResponseMessage hrm = await WebConnection.GetCard(_client,guid);
                if (hrm.IsSuccessStatusCode)
                {
                    // ConvertToWebCard may still yield null; that case is handled by the check
                    // below together with a failed status.
                    wc = await WebConnection.ConvertToWebCard(hrm);
                }
                else
                {
                    string res = await hrm.Content.ReadAsStringAsync();
                    log.Error("GetCard " + guid.ToString() + " : " + res);
                }

                // Reached after a failed status as well as a null conversion, so a failed status
                // is logged twice.
                if (wc == null)
                {
                    _errorDescription = "TODO:Cannot get Card :(";
                    log.Error("Cannot get card from web: " + guid.ToString());
                }
                }catch (Exception e)
                {
                    log.Error("GetCardFromWeb: " + guid.ToString(), e);
                }
            }).Wait();

            return wc;
        }

        internal async Task<bool> SetStoreBanner(string wantedBanner)
        {
            bool success = false;

            if (_client == null)
            {
                bool bConnected = await ConnectToWebServer();
                if (!bConnected)
                    return false;
            }


            
            Task.Run(async delegate()
            {
                try
                {

                    MultipartFormDataContent form = new MultipartFormDataContent(Guid.NewGuid().ToString());
                    // The file is opened read-only at the given path; a missing or locked file
                    // throws and its message ends up in _errorDescription. The request is sent
                    // inside the using block, so the stream stays open until the upload completes.
                    using (Stream BannerImageStream = new FileStream(wantedBanner, FileMode.Open, FileAccess.Read))
                    {
                        // The part is always labelled image/jpeg, named file.jpg and sent under
                        // the field banner, whatever format the file really has; a fresh GUID
                        // serves as the multipart boundary.
                        form.Add(new StreamContent(BannerImageStream) { Headers = { ContentType = new MediaTypeHeaderValue("image/jpeg") } }, "banner", "file.jpg");

                        HttpResponseMessage hrm = await WebConnection.SetStoreBanner(_client, form);
                        if (hrm.IsSuccessStatusCode)
                        {
                            success = true;
                        }
                        else
                        {
                            _errorDescription = hrm.StatusCode.ToString();
                        }
                    }
                }
                catch (Exception e)
                {
                    log.Error("SetStoreBanner", e);
                    _errorDescription = e.Message + (e.InnerException != null ? "\n" + e.InnerException.Message : "");
                }

            }).Wait();


            return success;
        }

        internal async Task<bool> SetStoreAutoAnswers(OfferRules ors)
        {
            bool success = false;

            if (_client == null)
            {
                bool bConnected = await ConnectToWebServer();
                if (!bConnected)
                    return false;
            }



            Task.Run(async delegate()
            {
                try
                {
                    HttpResponseMessage hrm = await WebConnection.SetStoreAutoAnswers(_client, ors);
                    if (hrm.IsSuccessStatusCode)
                    {
                        success = true;
                    }
                    else
                    {
                        // Only the status name is kept on failure; the body is not read.
                        _errorDescription = hrm.StatusCode.ToString();
                    }
                    
                }
                catch (Exception e)
                {
                    log.Error("SetStoreAutoAnswers", e);
                    _errorDescription = e.Message + (e.InnerException != null ? "\n" + e.InnerException.Message : "");
                }

            }).Wait();


            return success;
        }

        internal GroupInfoListItem[] GetGroups2Document(ref string continuationToken)
        {
            // Synchronous and does not reconnect: without a client it returns null and leaves the
            // caller's token unchanged.
            if (_client == null)
                return null;

            // Working copy of the token. The caller's ref value is updated only when the first
            // request succeeds.
            string nextToken = continuationToken;

            List<GroupInfoListItem> groups = null;

            bool success = false;

            Task.Run(async delegate()
            {
                try
                {
                    HttpResponseMessage hrm = await WebConnection.GetGroups2Document(_client, nextToken);
                    if (hrm.IsSuccessStatusCode)
                    {
                        dynamic res = WebConnection.JSonDeserializeObject(await hrm.Content.ReadAsStringAsync());

                         groups = res.results.ToObject<List<GroupInfoListItem>>();
                        nextToken = (string)res.continuationToken;

                        // sometimes has less than 50
                        if (groups.Count < 50 && !string.IsNullOrEmpty(nextToken))
                        {
                            HttpResponseMessage hrm2   = await WebConnection.GetGroups2Document(_client, nextToken);
                            if (hrm2.IsSuccessStatusCode)
                            {
                                res = WebConnection.JSonDeserializeObject(await hrm2.Content.ReadAsStringAsync());

                                groups.AddRange(res.results.ToObject<List<GroupInfoListItem>>());
                                nextToken = (string)res.continuationToken;

                            }
                        }


                        success = true;

                    }
                    else
                    {
                        _errorDescription = hrm.StatusCode.ToString();
                    }
                }
                catch (Exception e)
                {
                    log.Error("GetGroups2Document",e);
                    _errorDescription = e.Message + (e.InnerException != null ? "\n" + e.InnerException.Message : "");
                }

            }).Wait();


            if (success)
            {
                continuationToken = nextToken;
                // On failure, null is returned and the caller's token is not touched, so a retry
                // repeats the same page.
                return groups.ToArray();
            }
            else
                return null;
        }

        internal async Task<GroupInfoListItem[]> GetMyLockedGroups()
        {
            if (_client == null)
            {
                bool bConnected = await ConnectToWebServer();
                if (!bConnected)
                    return null;
            }

            List<GroupInfoListItem> groups = null;

            bool success = false;

            Task.Run(async delegate()
            {
                try
                {
                    HttpResponseMessage hrm = await WebConnection.GetMyLockedGroups(_client);
                    if (hrm.IsSuccessStatusCode)
                    {
                        dynamic res = WebConnection.JSonDeserializeObject(await hrm.Content.ReadAsStringAsync());

                        // Single page only; no continuation token is read from this response.
                        groups = res.results.ToObject<List<GroupInfoListItem>>();
                        
                        success = true;

                    }
                    else
                    {
                        _errorDescription = hrm.StatusCode.ToString();
                    }
                }
                catch (Exception e)
                {
                    log.Error("GetMyLockedGroups",e);
                    _errorDescription = e.Message + (e.InnerException != null ? "\n" + e.InnerException.Message : "");
                }

            }).Wait();


            if (success)
            {
                return groups.ToArray();
            }
            else
                return null;
        }

        internal async Task<bool> LockGroup(Guid GrpId)
        {
            if (_client == null)
            {
                bool bConnected = await ConnectToWebServer();
                if (!bConnected)
                    return false;
            }

            bool success = false;

            Task.Run(async delegate()
            {
                try
                {
                    HttpResponseMessage hrm = await WebConnection.LockGroup(_client,GrpId);
                    if (hrm.IsSuccessStatusCode)
                    {
                        success = true;

                    }
                    else
                    {
                        string body = await hrm.Content.ReadAsStringAsync();
                        // The failure text is the status, a space and the body, and it is also
                        // logged.
                        _errorDescription = hrm.StatusCode.ToString()+ " "+ body;
                        log.Error("LockGroup: " + _errorDescription);
                    }
                }
                catch (Exception e)
                {
                    log.Error("LockGroup", e);
                    _errorDescription = e.Message + (e.InnerException != null ? "\n" + e.InnerException.Message : "");
                }

            }).Wait();


            return success;
        }

        internal async Task<WebDocGroup> GetGroupDetails(Guid GroupId)
        {
            if (_client == null)
            {
                bool bConnected = await ConnectToWebServer();
                if (!bConnected)
                    return null;
            }

            WebDocGroup wdg = null;

            Task.Run(async delegate()
            {
                try
                {
                    HttpResponseMessage hrm = await WebConnection.GetGroupDetails(_client, GroupId);
                    if (hrm.IsSuccessStatusCode)
                    {
                        dynamic res = WebConnection.JSonDeserializeObject(await hrm.Content.ReadAsStringAsync());

                        // The whole response converts straight to WebDocGroup; a non-success
                        // status keeps only the status name.
                        wdg = ((Newtonsoft.Json.Linq.JToken)res).ToObject<WebDocGroup>();

                    }
                    else
                    {
                        _errorDescription = hrm.StatusCode.ToString();
                    }
                }
                catch (Exception e)
                {
                    log.Error("GetGroupDetails",e);
                    _errorDescription = e.Message + (e.InnerException != null ? "\n" + e.InnerException.Message : "");
                }

            }).Wait();


            return wdg;
        }

        internal async Task<WebAccount> GetAccountDetails(Guid AccountId)
        {
            if (_client == null)
            {
                bool bConnected = await ConnectToWebServer();
                if (!bConnected)
                    return null;
            }

            WebAccount wa = null;

            Task.Run(async delegate()
            {
                try
                {
                    HttpResponseMessage hrm = await WebConnection.GetAccountDetails(_client, AccountId);
                    if (hrm.IsSuccessStatusCode)
                    {
                        dynamic res = WebConnection.JSonDeserializeObject(await hrm.Content.ReadAsStringAsync());

                        // Same shape as GetGroupDetails, converting the response to a WebAccount.
                        wa = ((Newtonsoft.Json.Linq.JToken)res).ToObject<WebAccount>();
                        
                    }
                    else
                    {
                        _errorDescription = hrm.StatusCode.ToString();
                    }
                }
                catch (Exception e)
                {
                    log.Error("GetAccountDetails",e);
                    _errorDescription = e.Message + (e.InnerException != null ? "\n" + e.InnerException.Message : "");
                }

            }).Wait();


            return wa;
        }

        internal async Task<WebOffers> GetOffers()
        {
            if (_client == null)
            {
                bool bConnected = await ConnectToWebServer();
                if (!bConnected)
                    return null;
            }

            WebOffers offers = null;

            Task.Run(async delegate()
            {
                try
                {
                    HttpResponseMessage hrm = await WebConnection.GetOffers(_client);
                    if (hrm.IsSuccessStatusCode)
                    {
                        dynamic res = WebConnection.JSonDeserializeObject(await hrm.Content.ReadAsStringAsync());

                        // Only the offers array of the response is used, copied into a new
                        // WebOffers wrapper, so an empty array still gives a non-null result.
                        List<WebOffer>  wos = res.offers.ToObject<List<WebOffer>>();
                        offers = new WebOffers();
                        offers.offers = wos.ToArray();
                    }
                    else
                    {
                        _errorDescription = hrm.StatusCode.ToString();
                    }
                }
                catch (Exception e)
                {
                    log.Error("GetOffers", e);
                    _errorDescription = e.Message + (e.InnerException != null ? "\n" + e.InnerException.Message : "");
                }

            }).Wait();


            return offers;
        }

        internal async Task<bool> OfferResponse(WebOffer wo,bool isAccepted)
        {
            if (_client == null)
            {
                bool bConnected = await ConnectToWebServer();
                if (!bConnected)
                    return false;
            }

            bool success = false;

            Task.Run(async delegate()
            {
                try
                {
                    HttpResponseMessage hrm ;
                    // An empty offerId selects the endpoint that builds a new response from the
                    // whole offer; otherwise the existing offer is answered by card id and offer
                    // id.
                    if (wo.offerId == Guid.Empty)
                    {
                         hrm = await WebConnection.NewResponseOffer(_client, wo,isAccepted);

                    }
                    else
                    {
                         hrm = await WebConnection.ResponseOffer(_client, wo.cardId, wo.offerId, isAccepted);

                    }
                        if (hrm.IsSuccessStatusCode)
                    {
                        success = true;
                    }
                    else
                    {
                        // 422 Unprocessable Entity
                        if ((int)hrm.StatusCode == 422)
                        {
                            // 422 Unprocessable Entity gets the localized OfferNot text instead of
                            // the body.
                            _errorDescription = LanguageManager.Instance.GetAppText("OfferNot");
                        }
                        else
                        {
                            string status = hrm.StatusCode.ToString();
                            string body = await hrm.Content.ReadAsStringAsync();

                            _errorDescription = status + ": " + body;
                        }

                    
                    }
                }
                catch (Exception e)
                {
                    log.Error("OfferResponse", e);
                    _errorDescription = e.Message + (e.InnerException != null ? "\n" + e.InnerException.Message : "");
                }

            }).Wait();


            return success;
        }

        internal async Task<bool> UpdateOrderStatus(WebOrder wo)
        {
            if (_client == null)
            {
                bool bConnected = await ConnectToWebServer();
                if (!bConnected)
                    return false;
            }

            bool success = false;

            Task.Run(async delegate()
            {
                try
                {

                    // Cancellation takes precedence over shipping, and shipping over paid: an
                    // order flagged both cancelled and shipped is sent as a cancellation, and one
                    // with neither flag is marked paid.
                    var hrm = wo.isCancelled ? await WebConnection.UpdateOrderStatusCancel(_client, wo) : wo.isShipped ? await WebConnection.UpdateOrderStatusShip(_client, wo) : await WebConnection.UpdateOrderStatusPaid(_client,wo);
                    
                    if (hrm.IsSuccessStatusCode)
                    {
                        success = true;
                    }
                    else
                    {
                        _errorDescription = hrm.StatusCode.ToString();
                    }
                }
                catch (Exception e)
                {
                    log.Error("ChangeOrderStatus", e);
                    _errorDescription = e.Message + (e.InnerException != null ? "\n" + e.InnerException.Message : "");
                }

            }).Wait();


            return success;
        }

        internal async Task<Tuple<string,GroupInfoListItem[]>> GetAllGroups2Document(DateTimeOffset dtuFrom, DateTimeOffset dtuTo, string status, string continuationToken)
        {
            // Unlike GetGroups2Document, this awaits the requests directly instead of blocking on
            // Task.Run. It does not reconnect: no client means null.
            if (_client == null)
            {
                return null;
            }

            string nextToken = continuationToken;

            List<GroupInfoListItem> groups = null;

            bool success = false;

            try
            {
                log.Info(dtuFrom.ToString("O") + " " + dtuTo.ToString("O") + " S:" + status + " T:" + nextToken);

                HttpResponseMessage hrm;
                // A null or empty status selects the unfiltered endpoint; otherwise the status is
                // sent as a filter too.
                if (string.IsNullOrEmpty(status))
                    hrm = await WebConnection.GetAllGroups2Document(_client, dtuFrom, dtuTo, nextToken);
                else
                    hrm = await WebConnection.GetAllGroups2DocumentStatus(_client, dtuFrom, dtuTo, status,nextToken);

                if (hrm.IsSuccessStatusCode)
                {
                    dynamic res = WebConnection.JSonDeserializeObject(await hrm.Content.ReadAsStringAsync());

                    groups = res.results.ToObject<List<GroupInfoListItem>>();
                    nextToken = (string)res.continuationToken;

                    int iLoop = 0;
                    
                    // loop while there are less than 50 groups
                    while (groups.Count < 50 && !string.IsNullOrEmpty(nextToken) && iLoop<5)
                    {
                        HttpResponseMessage hrm2 ;
                        if (string.IsNullOrEmpty(status))
                             hrm2 = await WebConnection.GetAllGroups2Document(_client, dtuFrom, dtuTo, nextToken);
                        else
                             hrm2 = await WebConnection.GetAllGroups2DocumentStatus(_client, dtuFrom, dtuTo, status, nextToken);

                        if (hrm2.IsSuccessStatusCode)
                        {
                            res = WebConnection.JSonDeserializeObject(await hrm2.Content.ReadAsStringAsync());

                            groups.AddRange(res.results.ToObject<List<GroupInfoListItem>>());
                            nextToken = (string)res.continuationToken;

                        }
                        iLoop++;
                    }
                    success = true;
                }
                else
                {
                    _errorDescription = hrm.StatusCode.ToString();
                }
            }
            catch (Exception e)
            {
                log.Error("GetAllGroups2Document",e);
                _errorDescription = e.Message + (e.InnerException != null ? "\n" + e.InnerException.Message : "");
            }


            // Returns the token to continue from, which is null or empty when the server has no
            // more, together with all accumulated groups.
            if (success)
                return new Tuple<string, GroupInfoListItem[]>(nextToken, groups.ToArray());
            else
                return null;
        }

        internal bool ChangeDocGroupStatus(Guid GrpId, string status)
        {
            // Synchronous and does not reconnect; a missing client gives false with no error text.
            if (_client== null)
                    return false;

            bool success = false;

            Task.Run(async delegate()
            {
                try
                {

                    HttpResponseMessage hrm = await WebConnection.UpdateDocGroupStatus(_client, GrpId, status);

                    if (hrm.IsSuccessStatusCode)
                    {
                    success = true;
                    log.Info("Doc Group Status changed to " + status + " " + GrpId.ToString());
                    }
                    else
                    {
                        // 409 Conflict counts as success, since the group already has the
                        // requested status. The error text is still set, so callers cannot rely on
                        // it being empty after success.
                        if (hrm.StatusCode == System.Net.HttpStatusCode.Conflict)
                        {
                            success = true;
                            _errorDescription = "Conflict: Group was already " + status;
                        log.Error("ChangeDocGroupStatus GROUP WAS ALREADY " + status + " " + GrpId.ToString());

                        }
                    else if (hrm.StatusCode == System.Net.HttpStatusCode.BadRequest)
                    {
                        // 400 Bad Request is reported as the group not having been documented; the
                        // body is not read.
                        _errorDescription = "Group was not documented";
                        log.Error("ChangeDocGroupStatus GROUP WAS NOT DONE " + GrpId.ToString());

                    }
                    else
                        {
                            string body = await hrm.Content.ReadAsStringAsync();

                            _errorDescription = "Error updating group status to " + status + " " + hrm.StatusCode.ToString() + ": " + body;
                        log.Error("ChangeDocGroupStatus Error "+GrpId.ToString()+" " + _errorDescription);
                    }
                    }
                }
                catch (Exception e)
                {
                log.Error("ChangeDocGroupStatus " + GrpId.ToString(), e);
                // Here the inner message is separated by "<br/>" instead of a newline.
                _errorDescription = "Exception setting group " + status + " " + e.Message + (e.InnerException != null ? "<br/>" + e.InnerException.Message : "");
                }

            }).Wait();


            return success;

        }

        internal async Task<Card[]> GetCards(Guid[] cardIds)
        {
            if (_client == null)
            {
                bool bConnected = await ConnectToWebServer();
                if (!bConnected)
                    return null;
            }

            Card[] cards = null;

            try
            {
                // Each returned WebCard becomes a new Card with the same id, filled by UpdateCard,
                // with Index set to its position in the returned array.
                WebCard[] webcards = await WebConnection.GetCards(_client, cardIds);

                // A null or empty answer returns null rather than an empty array.
                if (webcards != null && webcards.Length > 0)
                {
                    cards = new Card[webcards.Length];
                    for (int i = 0; i < webcards.Length; i++)
                    {
                        Card thisCard = new Card(webcards[i].Id);
                        webcards[i].UpdateCard(thisCard);
                        thisCard.Index = i;
                        cards[i] = thisCard;
                    }
                }

            }
            catch (Exception e)
            {
                log.Error("GetAllGroups2Document",e);
                _errorDescription = e.Message + (e.InnerException != null ? "\n" + e.InnerException.Message : "");
            }


            return cards;
        }

        internal bool GetPurchasedProducts(Seller seller)
        {
            bool success = false;

            Task.Run(async delegate()
            {
                try
                {
                    // Reconnects without a seller when no client exists. Passing no seller keeps
                    // ConnectToWebServer from calling back into this method. The result of that
                    // connect is not checked.
                    if (_client == null)
                    {
                        await ConnectToWebServer();
                    }

                    HttpResponseMessage hrm = await WebConnection.GetPurchasedProducts(_client);
                    if (hrm.IsSuccessStatusCode)
                    {
                        // success is set before the body is parsed, so a later parse failure still
                        // returns true while the catch records the error.
                        success = true;
                        string body = await hrm.Content.ReadAsStringAsync();
                        log.Info("Purchased products " + body);

                        dynamic res = WebConnection.JSonDeserializeObject(body);

                        List<WebProduct> wps = res.ToObject<List<WebProduct>>();
                        foreach(WebProduct w in wps)
                        {
                            // For a recurring product, the expiry is rebuilt from the purchase day
                            // in the current month plus duration months; offset is how far the
                            // purchase day exceeds the current month's length. Example in April
                            // (30 days), purchase on the 31st, duration 1: offset 1, date April
                            // 30, plus one month gives May 30, plus one day gives May 31, then the
                            // purchase time of day in UTC is added. A purchase on the 15th gives
                            // the 15th of this month plus duration months.
                            if (w.recurring)
                            {
                                // let it the date
                                var purchaseDate = w.purchaseDate.Value.UtcDateTime;
                                // A recurring product with no purchaseDate throws at Value; the
                                // catch logs it, and the rest of the list, including the local
                                // update, is skipped.
                                int day = w.purchaseDate.Value.Day;
                                int offset = day - DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month);
                                if (offset < 0)
                                    offset = 0;
                                w.expiration = new DateTime(DateTime.Now.Year, DateTime.Now.Month, w.purchaseDate.Value.Day - offset).AddMonths(w.duration).AddDays(offset)+purchaseDate.TimeOfDay;
                            }
                        }

                        // update local products
                        if (seller.webProducts.AddAndUpdate(wps))
                        {
                            // Store info is saved only when AddAndUpdate reports a change.
                            seller.SaveStoreInfos();
                            // When the flag is set after the update, it is reset and the service
                            // is restarted, both after the store info has been saved.
                            if (seller.webProducts.MUST_RESTART_KRONOSERV)
                            {
                                log.Info("NOW AN EBAY SELLER. MUST RESTART KRONOSERV!");
                                // reset flag
                                seller.webProducts.MUST_RESTART_KRONOSERV = false;

                                SvcUtil.RestartService();
                            }
                        }

                    }
                    else
                    {
                        string status = hrm.StatusCode.ToString();
                        string body = await hrm.Content.ReadAsStringAsync();

                        log.Error("Purchased products " + status + body);
                    }
                }
                catch (Exception e)
                {
                    log.Error("GetPurchasedProducts", e);
                    _errorDescription = e.Message + (e.InnerException != null ? "\n" + e.InnerException.Message : "");
                }

            }).Wait();

            return success;
        }

        public async Task<List<WebProduct>> GetProductsFromWeb(Seller seller)
        {
            List<WebProduct> wps = null;
            try
            {
                // Authenticates directly through WebConnection rather than ConnectToWebServer, so
                // the SameMachine gate and the machine-id check do not apply here.
                if (!IsConnected())
                    _client = await WebConnection.Authenticate(_Username, _Password, ValrovexMain.ProductVersion);

                if (IsConnected())
                {
                    HttpResponseMessage hrm = await WebConnection.GetPurchasedProducts(_client);
                    if (hrm.IsSuccessStatusCode)
                    {
                        
                        string body = await hrm.Content.ReadAsStringAsync();

                        dynamic res = WebConnection.JSonDeserializeObject(body);

                        wps = res.ToObject<List<WebProduct>>();
                        foreach (WebProduct w in wps)
                        {
                            // Same expiry rebuild as in GetPurchasedProducts, e.g. a purchase on
                            // the 31st in a 30-day month with duration 1 lands on the 31st of the
                            // next month; the list is then only returned.
                            if (w.recurring)
                            {
                                // let it the date
                                var purchaseDate = w.purchaseDate.Value.UtcDateTime;
                                int day = w.purchaseDate.Value.Day;
                                int offset = day - DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month);
                                if (offset < 0)
                                    offset = 0;
                                w.expiration = new DateTime(DateTime.Now.Year, DateTime.Now.Month, w.purchaseDate.Value.Day - offset).AddMonths(w.duration).AddDays(offset) + purchaseDate.TimeOfDay;
                            }
                        }

                    }
                    else
                    {
                        string status = hrm.StatusCode.ToString();
                        string body = await hrm.Content.ReadAsStringAsync();

                        log.Error("GetProductsFromWeb :: " + status + body);
                    }

                }
            }
            catch (Exception e)
            {
                log.Error("GetProductsFromWeb", e);
                _errorDescription = e.Message + (e.InnerException != null ? "\n" + e.InnerException.Message : "");
            }

            // null when authentication fails, on a non-success status, or on an exception.
            return wps;
        }

        /// <summary>
        /// Get credits
        /// </summary>
        /// <returns></returns>
        internal int GetAvailableCredits(Seller seller)
        {
            // int.MinValue marks credits as not read and is returned on any failure. Uses the
            // shared client without reconnecting.
            int Credits = int.MinValue;

            _errorDescription = "";
            // The seller is marked invalid with a waiting note before the request, so after a
            // failure its credits are not shown as valid.
            seller.WebCreditsValid = false;
            seller.WebCreditsDetails = "Waiting...";

            Task.Run(async delegate()
            {
                try
                {
                    HttpResponseMessage hrm = await WebConnection.GetAvailableCredits(_client);
                    if (hrm.IsSuccessStatusCode)
                    {
                        string body = await hrm.Content.ReadAsStringAsync();
                        log.Info("Web Credits " + body);

                        // The return value is the parsed figure as is, while the seller's copy is
                        // floored at zero: a body of -3 returns -3 but stores 0.
                        Credits = Util.Parse(body);
                        seller.WebCredits = Math.Max(Credits, 0);
                        seller.WebCreditsValid = true;// no throw
                        seller.WebCreditsDetails = "Credits read on " + DateTime.Now.ToString();

                    }
                    else
                    {
                        // The seller's details and the error text both get the status name
                        // followed by the body.
                        seller.WebCreditsDetails = _errorDescription = hrm.StatusCode.ToString() + (await hrm.Content.ReadAsStringAsync());
                        log.Error("GetAvailableCredits " + _errorDescription);
                    }
                }
                catch (Exception e)
                {
                    log.Error("GetAvailableCredits", e);

                    _errorDescription = e.Message + (e.InnerException != null ? "\n" + e.InnerException.Message : "");
                    seller.WebCreditsDetails = e.Message;
                }

            }).Wait();

            return Credits;
        }
        /// <summary>
        /// Deduct credits
        /// </summary>
        /// <param name="NbCredits"></param>
        internal bool DeductCredits(int NbCredits)
        {
            // Uses the shared client without reconnecting; NbCredits is passed through unchanged.
            bool success = false;
            _errorDescription = "";

            Task.Run(async delegate()
            {
                try
                {
                    HttpResponseMessage hrm = await WebConnection.DeductCredits(_client, NbCredits);
                    if (hrm.IsSuccessStatusCode)
                    {
                        success = true;
                    }
                    else
                    {
                        _errorDescription = hrm.StatusCode.ToString() + (await hrm.Content.ReadAsStringAsync());
                        log.Error("DeductCredits " + _errorDescription);
                    }
                }
                catch (Exception e)
                {
                    log.Error("DeductCredits",e);
                    _errorDescription = e.Message + (e.InnerException != null ? "\n" + e.InnerException.Message : "");
                }

            }).Wait();

            return success;
        }

        internal async Task<WebRating> GetRating(Guid UserId)
        {
            _errorDescription = "";

            try
            {
                // Awaited directly without Task.Run and without reconnecting; every failure path
                // returns null.
                HttpResponseMessage hrm = await WebConnection.GetRating(_client, UserId);
                
                if (hrm.IsSuccessStatusCode)
                {
                    dynamic res = WebConnection.JSonDeserializeObject(await hrm.Content.ReadAsStringAsync());

                    // The cast to JContainer requires the body to be a JSON object or array.
                    return ((Newtonsoft.Json.Linq.JContainer)res).ToObject<WebRating>();
                }
                else
                {
                    _errorDescription = hrm.StatusCode.ToString() + (await hrm.Content.ReadAsStringAsync());
                    log.Error("GetRating " + _errorDescription);
                    return null;
                }
            }
            catch (Exception e)
            {
                log.Error("GetRating", e);
                _errorDescription = e.Message + (e.InnerException != null ? "\n" + e.InnerException.Message : "");
                return null;
            }
        }

        internal bool PostRating(Guid OrderId, int StarsFast, int StarsEase)
        {
            bool success = false;
            _errorDescription = "";

            Task.Run(async delegate()
            {
                try
                {
                    // Star values are passed unchanged; no range check happens here.
                    HttpResponseMessage hrm = await WebConnection.PostRating(_client, OrderId,StarsFast,StarsEase);
                    if (hrm.IsSuccessStatusCode)
                    {
                        success = true;
                    }
                    else
                    {
                        _errorDescription = hrm.StatusCode.ToString() + (await hrm.Content.ReadAsStringAsync());
                        log.Error("PostRating " + _errorDescription);
                    }
                }
                catch (Exception e)
                {
                    log.Error("PostRating", e);
                    _errorDescription = e.Message + (e.InnerException != null ? "\n" + e.InnerException.Message : "");
                }

            }).Wait();

            return success;
        }

        
        internal bool SaveCardsBatch(List<WebCard> Cards, ref List<Guid> ErrGuid)
        {
            bool success = false;

            // WebConnection.SaveCardsBatch returns the error text and receives ErrGuid by
            // reference; an empty string means success. Its result replaces any earlier error.
            _errorDescription = WebConnection.SaveCardsBatch(_client, Cards,ref ErrGuid);
            if (_errorDescription.Length == 0)
                success = true;

            return success;
        }

        internal async Task<Guid[]> GetCardsFromQuery(string search)
        {
            if (_client == null)
            {
                bool bConnected = await ConnectToWebServer();
                if (!bConnected)
                    return null;
            }

            Guid[] cardIds = null;

            List<SearchResults> searchResults = null;

            try
            {
                HttpResponseMessage hrm = await WebConnection.GetCardsFromQuery(_client, search);

                if (hrm.IsSuccessStatusCode)
                {
                    dynamic res = WebConnection.JSonDeserializeObject(await hrm.Content.ReadAsStringAsync());

                    // results must be a JSON array; only each entry's id is kept, in the returned
                    // order.
                    searchResults = ((Newtonsoft.Json.Linq.JArray)res.results).ToObject< List<SearchResults>>();

                    // No results gives null, not an empty array.
                    if (searchResults.Count > 0)
                    {
                        cardIds = new Guid[searchResults.Count];
                        // Copy all GUIDS for caller
                        for (int icount = 0; icount < cardIds.Length; icount++)
                            cardIds[icount] = searchResults[icount].id;
                    }

                }
                else
                {
                    _errorDescription = hrm.StatusCode.ToString() + (await hrm.Content.ReadAsStringAsync());
                    log.Error("PostRating " + _errorDescription);
                    
                }
            }
            catch (Exception e)
            {
                log.Error("GetCardsFromQuery", e);
                _errorDescription = e.Message + (e.InnerException != null ? "\n" + e.InnerException.Message : "");
            }

            return cardIds;
        }


        internal async Task<bool> PostActivity(ActivityModel am)
        {
            if (_client == null)
            {
                bool bConnected = await ConnectToWebServer();
                if (!bConnected)
                    return false;
            }

            bool success = false;

            // No try/catch here: exceptions from the request reach the caller, and a non-success
            // status returns false without setting _errorDescription.
            HttpResponseMessage hrm = await WebConnection.PostActivity(_client, am);
            if (hrm.IsSuccessStatusCode)
            {
                success = true;
            }

            return success;
        }

        internal string GetUserName()
        {
            // Returns the user name as stored; it is null if the parameterless constructor was
            // used and no credentials were supplied since.
            return _Username;
        }
    }
}
