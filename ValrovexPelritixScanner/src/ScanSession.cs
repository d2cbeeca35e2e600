using System;
using log4net;
using Vintasoft.Twain;
using Valrovex.PelritixLib;

namespace Valrovex.Pelritix.Scanner
{
    /// <summary>
    /// One run of the scanner program as the wizard set it up: the scanner device, the options
    /// (binder pages, QR separator sheets), where the cards go (the images folder, or files when
    /// exportToFile is set), and the common infos with the storage box the next cards take.
    /// </summary>
    public class ScanSession
    {
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private readonly ValrovexMain _km;

        public Card commonInfos;
        public ExportToFile exportToFile;
        public bool UseTwain;
        public bool UseBinder;
        public bool WithQR;

        public DeviceManager twainCtrlVintasoft;
        public Device _currentDeviceVintasoft;

        public ScanSession(ValrovexMain km)
        {
            _km = km;
            twainCtrlVintasoft = new DeviceManager();
            twainCtrlVintasoft.ApplicationProductName = "BelvonoScan";

            // The session starts on the category last scanned (else the first one), quality A, in
            // the last storage box used for that category.
            string[] names = km.Categs.GetNames();
            commonInfos = new Card();
            commonInfos.quality = "A";
            commonInfos.category = km.Ini.Read(ResNames.I_SCANNER, "Category", names.Length > 0 ? names[0] : "");
            SelectLastStorageBoxFromCategory(km.Categs.GetCodeFromName(commonInfos.category));
        }

        /// <summary>
        /// Keeps the current category and its storage box (place and position) in the ini, for
        /// the next session or the next switch back to that category.
        /// </summary>
        public void SaveLastStorageBox()
        {
            StorageBox sb = commonInfos.storeBox;
            _km.Ini.Write(ResNames.I_SCANNER, "Category", commonInfos.category);
            if (sb != null && !string.IsNullOrEmpty(sb.CategoryCode))
            {
                _km.Ini.Write(ResNames.I_STORAGEBOX, sb.CategoryCode, sb.SBLocation);
                _km.Ini.Write(ResNames.I_STORAGEBOX, sb.CategoryCode + ".position", sb.position.ToString());
            }
            _km.Ini.Save();
        }

        /// <summary>
        /// Makes the last storage box saved for the category the current one; a category never
        /// scanned starts at box A1, row 1, letter A.
        /// </summary>
        public void SelectLastStorageBoxFromCategory(string categoryCode)
        {
            StorageBox sb = new StorageBox();
            sb.SBLocation = _km.Ini.Read(ResNames.I_STORAGEBOX, categoryCode ?? "", (categoryCode ?? "") + "-A-1-1-A");
            sb.CategoryCode = categoryCode;
            sb.position = _km.Ini.ReadInt(ResNames.I_STORAGEBOX, categoryCode + ".position", 0);
            sb.cardsPerSection = ScanParams.Instance.CardsPerSection;
            commonInfos.storeBox = sb;
        }

        private bool OpenDevice()
        {
            if (_currentDeviceVintasoft == null)
                return false;
            if (_currentDeviceVintasoft.State == DeviceState.Closed)
                _currentDeviceVintasoft.Open();
            return true;
        }

        /// <summary>
        /// Sheet feeder on (auto-feed scanning) or off (the flatbed glass).
        /// </summary>
        public void ScannerSetDuplexAutoFeed(bool autoFeed)
        {
            if (OpenDevice())
            {
                _currentDeviceVintasoft.DocumentFeeder.Enabled = autoFeed && _currentDeviceVintasoft.HasFeeder;
                log.Info("Feeder " + _currentDeviceVintasoft.DocumentFeeder.Enabled);
            }
        }

        /// <summary>
        /// The number of pages one scan takes from the feeder (-1: all it holds).
        /// </summary>
        public void ScannerSetBasicSettings(int pages)
        {
            if (OpenDevice())
            {
                _currentDeviceVintasoft.XferCount = pages;
            }
        }

        /// <summary>
        /// One page from the glass per scan.
        /// </summary>
        public void ScanFlatbedScannerSetBasicSettings()
        {
            if (OpenDevice())
            {
                _currentDeviceVintasoft.DocumentFeeder.Enabled = false;
                _currentDeviceVintasoft.XferCount = 1;
            }
        }

        /// <summary>
        /// Whether the feeder still holds paper.
        /// </summary>
        public bool ScannerHasFeederFeeded()
        {
            return OpenDevice() && _currentDeviceVintasoft.DocumentFeeder.Loaded;
        }
    }
}
