/*
 * Values are numbered by position, Unknown 0 to Yogioh 18; OTHER and unrecognized names are
 * converted to Unknown.
 */
namespace PelritixLib.HttpClientService.Models
{
    public enum CardCategory
    {
        Unknown,
        Baseball,
        Football,
        Basketball,
        Hockey,
        Soccer,
        Wrestling,
        Racing,
        MMA,
        Tennis,
        Golf,
        MultiSport,
        NonSport,
        Boxing,
        Pokemon,
        Magic,
        Lorcana,
        OnePiece,
        Yogioh
    }
}
