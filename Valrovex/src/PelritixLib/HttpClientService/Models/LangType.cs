/*
 * NotFound is 0, the default, returned when no language is read.
 */
namespace PelritixLib.HttpClientService.Models
{
    public enum LangType
    {
        NotFound,
        En,
        Fr,
        Sp,
    }
}
