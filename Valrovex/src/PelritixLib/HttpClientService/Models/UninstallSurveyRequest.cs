/*
 * JSON body carrying a single free-text reason under the key reason.
 */
namespace PelritixLib.HttpClientService.Models
{
    public class UninstallSurveyRequest
    {
        public string reason { get; set; }
    }
}
