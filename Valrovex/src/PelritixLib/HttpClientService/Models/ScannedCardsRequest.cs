/*
 * JSON body holding one count; the lowercase property name becomes the key.
 */
namespace PelritixLib.HttpClientService.Models
{
    public class ScannedCardsRequest
    {
        public int quantity { get; set; }
    }
}
