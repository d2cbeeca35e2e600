/*
 * Two status strings; each value equals its constant's name.
 */
namespace Valrovex.DB
{
    public static class eBAddCardsStatus
    {
        public const string STOPPED = "STOPPED";
        public const string INACTIVE = "INACTIVE";
    }
}
