/*
 * JSON body holding a count and a category as a plain integer.
 */
namespace PelritixLib.HttpClientService.Models
{
    public class AIIdentifiedRequest
    {
        public int quantity { get; set; }

        public int card_category { get; set; }
    }
}
