using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Forms;
using log4net;
using log4net.Appender;
using log4net.Layout;
using log4net.Repository.Hierarchy;

namespace Valrovex.PelritixLib
{
    /// <summary>
    /// The program's root object: where its data lives (data folder, databases, images, logs, ini),
    /// its categories, and the settings every module reads. It also starts the log and loads the
    /// language texts.
    /// </summary>
    public class ValrovexMain
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ValrovexMain));

        /// <summary>
        /// Environment variables that override the defaults below; one place each.
        /// VALROVEX_DATA is the root of the data folders (default: common application data\Valrovex).
        /// </summary>
        public const string SettingDataFolder = "VALROVEX_DATA";
        public const string SettingCardsRootUrl = "VALROVEX_CARDS_URL";
        public const string SettingImagesRootUrl = "VALROVEX_IMAGES_URL";
        public const string SettingImagesRootUrlRot = "VALROVEX_IMAGES_ROT_URL";
        public const string SettingStoresRootUrl = "VALROVEX_STORES_URL";
        public const string SettingCreditsUrl = "VALROVEX_CREDITS_URL";

        public static string CardsRootUrl = Setting(SettingCardsRootUrl, "https://www.valrovex.example/card/");
        public static string ImagesRootUrl = Setting(SettingImagesRootUrl, "https://images.valrovex.example/cards/");
        public static string ImagesRootUrlRot = Setting(SettingImagesRootUrlRot, "https://images.valrovex.example/rotate/");
        public static string StoresRootUrl = Setting(SettingStoresRootUrl, "https://www.valrovex.example/store/");
        public static string CreditsUrl = Setting(SettingCreditsUrl, "https://www.valrovex.example/credits");

        public static string Language = "EN";
        public static string ProductVersion = Application.ProductVersion;
        public static bool Production = true;
        public static bool Freelancer;
        public static bool StartService = true;
        public static int MinYear = 1850;
        public static int NextYear = DateTime.Today.Year + 1;
        public static string ImageCacheFolder;
        public static DirectorySecurity DirectorySecurity;

        private readonly string _appName;
        private readonly string _module;

        public string AppDataFolder { get; private set; }
        public string LogFolder { get; private set; }
        public string ImagesFolder { get; private set; }
        public string DataFile { get; private set; }
        public string EbayFile { get; private set; }
        public string CommFile { get; private set; }
        public string FTSFile { get; private set; }
        public string AIFile { get; private set; }
        public IniWrapper Ini { get; private set; }
        public Categories Categs { get; private set; }

        // Credits asked by the documentation service: per card description, per product.
        public int CreditForBasicDoc { get; } = 2;
        public int CreditForProductDoc { get; } = 5;

        public ValrovexMain(string appName, string module)
        {
            _appName = appName;
            _module = module;

            string root = Setting(SettingDataFolder, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Valrovex"));
            AppDataFolder = Path.Combine(root, appName);
            LogFolder = Path.Combine(root, "Logs");
            ImagesFolder = Path.Combine(AppDataFolder, "Images");
            ImageCacheFolder = Path.Combine(AppDataFolder, "Cache");
            string dbFolder = Path.Combine(AppDataFolder, "DB");
            DataFile = Path.Combine(dbFolder, "Cards.sdf");
            EbayFile = Path.Combine(dbFolder, "eBay.sdf");
            CommFile = Path.Combine(dbFolder, "Comm.sdf");
            FTSFile = Path.Combine(dbFolder, "Search.sdf");
            AIFile = Path.Combine(dbFolder, "AI.sdf");

            CreateDirectorySecurity();
            foreach (string folder in new[] { AppDataFolder, LogFolder, ImagesFolder, ImageCacheFolder, dbFolder, Path.Combine(AppDataFolder, "dict") })
                Directory.CreateDirectory(folder, DirectorySecurity);
            // The files shipped in the program's Reports (queries and reports), Store (the store
            // setup pages), banners and dict (categories, lists, field tips) folders go to the data
            // folder's same-named folder when missing, where the screens read them.
            foreach (string shipped in new[] { "Reports", "Store", "banners", "dict" })
            {
                string reports = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, shipped);
                if (Directory.Exists(reports))
                    foreach (string f in Directory.GetFiles(reports))
                    {
                        string dest = Path.Combine(Directory.CreateDirectory(Path.Combine(AppDataFolder, shipped), DirectorySecurity).FullName, Path.GetFileName(f));
                        if (!File.Exists(dest)) File.Copy(f, dest);
                    }
            }

            StartLog();

            Ini = new IniWrapper(appName, Path.Combine(AppDataFolder, appName + ".ini"));
            Language = Ini.Read(ResNames.I_SETUP, "Lng", "EN").ToUpper();
            Freelancer = Ini.ReadInt(ResNames.I_SETUP, "Freelancer", 0) == 1;
            StartService = Ini.ReadInt(ResNames.I_SETUP, "StartService", 1) == 1;

            string langFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "lang");
            LanguageManager.Instance.LoadTextRessources(
                Path.Combine(langFolder, "Common_" + Language + ".txt"),
                Path.Combine(langFolder, module + "_" + Language + ".txt"));

            Categs = new Categories(Path.Combine(AppDataFolder, "dict"));
            Categs.ReadNormalUseCategories();

            log.Info(appName + "/" + module + " " + ProductVersion + " started on " + AppDataFolder);
        }

        /// <summary>
        /// A setting's value: its environment variable when set, else the given default.
        /// </summary>
        public static string Setting(string name, string defaultValue)
        {
            string v = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(v) ? defaultValue : v;
        }

        private void StartLog()
        {
            Hierarchy hierarchy = (Hierarchy)LogManager.GetRepository();
            if (hierarchy.Configured)
                return;
            PatternLayout layout = new PatternLayout("%date [%thread] %-5level %logger - %message%newline%exception");
            layout.ActivateOptions();
            RollingFileAppender appender = new RollingFileAppender
            {
                File = Path.Combine(LogFolder, _module + ".log"),
                AppendToFile = true,
                RollingStyle = RollingFileAppender.RollingMode.Size,
                MaxSizeRollBackups = 5,
                MaximumFileSize = "5MB",
                Layout = layout,
                LockingModel = new FileAppender.MinimalLock()
            };
            appender.ActivateOptions();
            hierarchy.Root.AddAppender(appender);
            hierarchy.Root.Level = log4net.Core.Level.Info;
            hierarchy.Configured = true;
        }

        /// <summary>
        /// The access rules given to the data folders and files: every local user may read and
        /// write them, so all the modules share them.
        /// </summary>
        public static void CreateDirectorySecurity()
        {
            if (DirectorySecurity != null)
                return;
            DirectorySecurity ds = new DirectorySecurity();
            ds.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null),
                FileSystemRights.FullControl, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                PropagationFlags.None, AccessControlType.Allow));
            DirectorySecurity = ds;
        }

        /// <summary>
        /// Gives the shared access rules again to the data folder of every module and all below it,
        /// reporting each folder. A folder whose rules cannot be set is reported and skipped.
        /// </summary>
        public static void FixSecurity(DelegateReportAction reportAction)
        {
            CreateDirectorySecurity();
            string root = Setting(SettingDataFolder, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Valrovex"));
            if (!Directory.Exists(root))
                return;
            foreach (string dir in Directory.GetDirectories(root, "*", SearchOption.AllDirectories))
            {
                reportAction?.Invoke(dir);
                try
                {
                    new DirectoryInfo(dir).SetAccessControl(DirectorySecurity);
                }
                catch (Exception ex)
                {
                    log.Warn("FixSecurity " + dir, ex);
                    reportAction?.Invoke(dir + ": " + ex.Message);
                }
            }
        }
    }
}
