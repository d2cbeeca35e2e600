namespace Valrovex.PelritixLib
{
    // Tous les noms constants que l'on va s'échange de l'un l'autre, fichier de travail etc...
    public class ResNames
	{
        //
        // DataGridViews ID
        public static string D_CARDSTATUSES = "CardStatuses";

        //
        // Les Arrays de constanteres
        public static string A_MEMORABILIA = "Memorabilia";
        /// <summary>
        /// Names of the constant arrays exchanged between modules; readers look these up by exact
        /// string, so renaming one breaks the match on both sides.
        /// </summary>
        public static string A_SPECIALFEATURE = "SpecialFeature";

        public static string A_NAMES = "Names";
        public static string A_SETWORDS = "SetWords";
        public static string A_SUBTITLES = "SubTitles";
        public static string A_CASEEXCEPTIONS= "CaseExceptions";

        //
        // Les icones de la barre principales
        public static string I_SEARCH = "SEARCH";
        /// <summary>
        /// Icon keys for the main bar, compared as exact uppercase strings.
        /// </summary>
        public static string I_STORAGEBOX = "STORAGEBOX";
        public static string I_DATABASE = "DATABASE";
        public static string I_SCANNER = "SCANNER";
        public static string I_SETUP = "SETUP";
        public static string I_FREELANCE = "FREELANCE";
        public static string I_PRINT = "PRINT";
        public static string I_LABELS = "LABELS";
        public static string I_STAGING = "STAGING";
        public static string I_WINDOW = "WINDOW";
        public static string I_ACTION = "ACTION";
        public static string I_BACKUP = "BACKUP";
        public static string I_MESSAGES = "MESSAGES";

        //
        // Variables GLOBAL
        public static string GE_SERVMSG = "ValrovexCommMsg";
        /// <summary>
        /// Global names shared between processes; every program using the same name reaches the
        /// same object, so they must stay identical everywhere.
        /// </summary>
        public static string GE_CARDDATA = "ValrovexMainCard";
        public static string GE_EBAYCOMM = "ValrovexEbay";
    }


    public class ValrovexConst
    {
        //
        // Formats d'affichage
        public static string BOXNUMBER_FORMAT = "D4";
        /// <summary>
        /// Row numbers are padded to two digits, so 3 shows as "03".
        /// </summary>
        public static string BOXROW_FORMAT = "D2";

        //
        // Format date/heure pour la communication
        public static string COMMDTH_FORMAT = "yyyy-MM-dd HH:mm:ss";

        //
        // Pour séparer les noms
        public static char[] NAMESEPARATORS = new char[] {',','/'};
    }
}
