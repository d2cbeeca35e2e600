/*
 * Each public method builds a request model, or an anonymous object, from its arguments and hands
 * it with a route to the generic Post. Post sends it to the base address read once in the
 * constructor. Every method returns Post's task, and Post catches any failure of the HTTP call and
 * logs it with the route. Awaiting callers therefore see the task complete rather than fault for a
 * network or server error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using log4net;
using PelritixLib.HttpClientService.Helpers;
using PelritixLib.HttpClientService.Interfaces;
using PelritixLib.HttpClientService.Models;
using Valrovex.PelritixLib;

namespace PelritixLib.HttpClientService
{
    /// <summary>
    /// Reports the program's events to the dashboard API by posting the request models to the
    /// ConstantsNames routes. The dashboard's address is the setting VALROVEX_DASHBOARD_URL
    /// (default ConstantsNames.BaseUrl). A report that fails is logged; the program goes on.
    /// </summary>
    public class ApiCallService : IApiCallService
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ApiCallService));

        public const string SettingDashboardUrl = "VALROVEX_DASHBOARD_URL";

        /// <summary>Route of the seller's contact attributes (the KRC_ counters).</summary>
        public const string ContactAttributes = "api/contact/attributes/";

        /// <summary>
        /// Read only in the constructor, so a later change of the setting takes effect only in a
        /// new instance.
        /// </summary>
        private readonly string _baseUrl;

        public ApiCallService()
        {
            _baseUrl = ValrovexMain.Setting(SettingDashboardUrl, ConstantsNames.BaseUrl);
        }

        public Task ProProductNotificationAsync(bool isAutoRenewal, float? price, DateTimeOffset? startTime)
        {
            return Post(ConstantsNames.ProProduct, new ProProductRequest { auto_renewal = isAutoRenewal, price = price, start_time = startTime });
        }

        public Task OpenEvvaviaNotificationAsync(List<string> products, Seller seller)
        {
            // The seller's fields are read while the request is built, before Post's try block, so
            // a null seller throws to the caller instead of being logged. AccountEmail fills both
            // username and email.
            return Post(ConstantsNames.OpenEvvavia, new OpenEvvaviaRequest
            {
                product_list = products,
                evvavia_id = PelritixLibHelper.GetInstallationId(log),
                user = new UserRequest
                {
                    username = seller.AccountEmail,
                    email = seller.AccountEmail,
                    store_url = seller.StoreUrl,
                    store_name = seller.StoreName,
                    location = seller.Address,
                    language = (int)PelritixLibHelper.GetOsLanguage(),
                    os = (int)PelritixLibHelper.GetOsVersion(),
                    pro = PelritixLibHelper.IsProProduct(products)
                }
            });
        }

        public Task ScanFlatbedCardsNotificationAsync(int quantity)
        {
            return Post(ConstantsNames.FlatbedCardScanned, new ScannedCardsRequest { quantity = quantity });
        }

        public Task ScanAutoFeederCardsNotificationAsync(int quantity)
        {
            return Post(ConstantsNames.AutoFeederCardScanned, new ScannedCardsRequest { quantity = quantity });
        }

        public Task ValrovexSoldCardNotificationAsync(int quantity, float valueOfInvoice)
        {
            return Post(ConstantsNames.ValrovexSoldCard, new SoldCardRequest { quantity = quantity, value_of_invoice = valueOfInvoice });
        }

        public Task EBaySoldCardNotificationAsync(int quantity, float valueOfInvoice)
        {
            return Post(ConstantsNames.EbaySoldCard, new SoldCardRequest { quantity = quantity, value_of_invoice = valueOfInvoice });
        }

        /// <summary>
        /// Reuses ScannedCardsRequest, the scan reports' model, which carries only a quantity.
        /// </summary>
        public Task EBayListedCardsNotificationAsync(int quantity)
        {
            return Post(ConstantsNames.EbayListedSoldCards, new ScannedCardsRequest { quantity = quantity });
        }

        public Task AIIdentifiedCardsNotificationAsync(int quantity, CardCategory card_category)
        {
            // The category is sent as its integer value.
            return Post(ConstantsNames.AIIdentifiedListedSoldCards, new AIIdentifiedRequest { quantity = quantity, card_category = (int)card_category });
        }

        public Task evvaviaUninstallSurveyAsync(string reason)
        {
            return Post(ConstantsNames.evvaviaUninstallSurvey, new UninstallSurveyRequest { reason = reason });
        }

        public Task UpdateContactAttributesAsync(string contactEmail, Dictionary<string, string> attr)
        {
            // No request model here: an anonymous object with email and attributes is posted, and
            // T is inferred as its anonymous type.
            return Post(ContactAttributes, new { email = contactEmail, attributes = attr });
        }

        /// <summary>
        /// Generic so each request reaches HttpHelper.Post with its own type. Any exception from
        /// that call is caught here, so the returned task does not fault because of the HTTP step.
        /// </summary>
        private async Task Post<T>(string route, T request)
        {
            try
            {
                await HttpHelper.Post(_baseUrl, route, request);
            }
            catch (Exception ex)
            {
                log.Error("Dashboard " + route, ex);
            }
        }
    }
}
