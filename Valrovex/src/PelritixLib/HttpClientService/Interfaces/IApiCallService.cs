/*
 * Contract for asynchronous reporting calls, each returning a Task with no result. Their
 * parameters line up with the request models in this namespace, such as quantity and
 * valueOfInvoice with SoldCardRequest.
 */
using Valrovex.PelritixLib;
using PelritixLib.HttpClientService.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PelritixLib.HttpClientService.Interfaces
{
    public interface IApiCallService
    {
        Task ProProductNotificationAsync(bool isAutoRenewal, float? price, System.DateTimeOffset? startTime);

        Task OpenEvvaviaNotificationAsync(List<string> products, Seller seller);

        Task ScanFlatbedCardsNotificationAsync(int quantity);

        Task ScanAutoFeederCardsNotificationAsync(int quantity);

        Task ValrovexSoldCardNotificationAsync(int quantity, float valueOfInvoice);

        Task EBaySoldCardNotificationAsync(int quantity, float valueOfInvoice);

        Task EBayListedCardsNotificationAsync(int quantity);

        /// <summary>
        /// Takes the enum, while AIIdentifiedRequest stores an int; the enum's position gives the
        /// number, from Unknown 0 up to Yogioh 18.
        /// </summary>
        Task AIIdentifiedCardsNotificationAsync(int quantity, CardCategory card_category);

        Task evvaviaUninstallSurveyAsync(string reason);

        Task UpdateContactAttributesAsync(
           string contactEmail,
           System.Collections.Generic.Dictionary<string, string> attr
       );

    }
}
