/*
 * Unknown is 0, returned for unmatched product names or platforms.
 */
namespace PelritixLib.HttpClientService.Models
{
    public enum OsVersionType
    {
        Unknown,
        Win7,
        Win8,
        Win8_1,
        Win10
    }
}
