/*
 * Nineteen two-letter string codes naming kinds of communication tasks, kept as constants so
 * callers compare against named values rather than literals.
 */
using System;

namespace Valrovex.CommLib
{
    static public class CommTaskGenre
    {
        /// <summary>
        /// Every value is distinct across the nineteen constants, so each code maps back to exactly
        /// one name.
        /// </summary>
        public const string CARD = "UC";
        public const string DOCGROUP = "UG";
        public const string WEBCARDUPD = "WC";
        public const string WEBGROUPRECUP = "WR";
        public const string WEBGROUPUPD = "WG";
        public const string ORDERSHIPPED = "OS";
        public const string GD_CARDDATA = "DC";
        public const string DNCARDIMAGE = "DI";
        public const string GD_GROUP = "DG";
        public const string GD_CARDDATADNDONE = "GC";
        public const string GD_ALLIMAGESDNDONE = "GI";
        public const string GD_SAVECARDDATA = "SC";
        public const string GD_SAVEGROUPDONE = "SG";
        public const string QC_PRELOADGROUP = "QC";
        public const string EBAY2VALROVEX = "EK";
        public const string SHIPORDER = "SO";
        public const string RCVOFFER = "RO";
        public const string RCVNOTPAID = "RP";
        public const string TRANSFEROWNERSHIP = "TO";
    }
}
