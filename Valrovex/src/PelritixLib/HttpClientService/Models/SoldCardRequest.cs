/*
 * JSON body pairing a count with an invoice value, keyed by property name.
 */
namespace PelritixLib.HttpClientService.Models
{
    public class SoldCardRequest
    {
        public int quantity { get; set; }

        public float value_of_invoice { get; set; }
    }
}
