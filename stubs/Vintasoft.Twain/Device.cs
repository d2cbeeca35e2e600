// Stand-in for Vintasoft.Twain (a scanner device): a plain device whose paper is the image files of
// a folder. The folder is the one setting of this stand-in: the environment variable
// VALROVEX_SCANNER_FOLDER, else the folder "ScannerInput" beside the running program. Acquire hands
// out the files not yet handed out, in name order, one page per image: with the feeder disabled
// (flatbed glass) one page per call, starting again from the first when all were handed out; with
// the feeder enabled every page left, up to XferCount (-1: all). The events are raised before
// Acquire returns, in a device's order: per page ImageAcquiring, ImageAcquiringProgress,
// ImageAcquired; then ScanCompleted (ScanFailed when there was no page) and ScanFinished.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace Vintasoft.Twain
{
    public enum DeviceState
    {
        Closed,
        Open,
    }

    public class DeviceInfo
    {
        internal DeviceInfo(string productName)
        {
            ProductName = productName;
        }

        public string ProductName { get; private set; }
    }

    public class Device
    {
        internal const string FolderVariable = "VALROVEX_SCANNER_FOLDER";
        private static readonly string[] ImageExtensions = { ".jpg", ".jpeg", ".png", ".bmp", ".tif", ".tiff", ".gif" };
        // The pages handed out so far, for the life of the program (the paper that went through).
        private static readonly HashSet<string> _handedOut = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        internal Device()
        {
            Info = new DeviceInfo("Stand-in folder scanner");
            DocumentFeeder = new DocumentFeeder(this);
            XferCount = -1;
            Capabilities = new DeviceCapabilityCollection(new[]
            {
                new DeviceCapability(DeviceCapability.XferCountId, v => XferCount = Convert.ToInt32(v)),
                new DeviceCapability(DeviceCapability.FeederEnabledId, v => DocumentFeeder.Enabled = Convert.ToBoolean(v)),
                new DeviceCapability(DeviceCapability.FeederLoadedId, null),
            });
        }

        public DeviceInfo Info { get; private set; }
        public DeviceState State { get; private set; }
        public bool HasFeeder { get { return true; } }
        public DocumentFeeder DocumentFeeder { get; private set; }
        public DeviceCapabilityCollection Capabilities { get; private set; }

        /// <summary>The number of pages one Acquire hands out from the feeder; -1 for all.</summary>
        public int XferCount { get; set; }

        /// <summary>Whether the driver's own dialog is asked for (this device has none).</summary>
        public bool ShowUI { get; set; }
        public bool ShowIndicators { get; set; }
        public bool DisableAfterAcquire { get; set; }

        public event EventHandler<ImageAcquiringEventArgs> ImageAcquiring;
        public event EventHandler<ImageAcquiringProgressEventArgs> ImageAcquiringProgress;
        public event EventHandler<ImageAcquiredEventArgs> ImageAcquired;
        public event EventHandler ScanCompleted;
#pragma warning disable CS0067 // never raised: this device has no dialog to cancel from and sends no device events
        public event EventHandler ScanCanceled;
        public event EventHandler<DeviceAsyncEventArgs> AsyncEvent;
#pragma warning restore CS0067
        public event EventHandler<ScanFailedEventArgs> ScanFailed;
        public event EventHandler ScanFinished;
        public event EventHandler UserInterfaceClosed;

        /// <summary>The folder whose image files are this device's pages.</summary>
        internal static string Folder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable(FolderVariable);
                if (string.IsNullOrEmpty(folder))
                    folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ScannerInput");
                return folder;
            }
        }

        private static List<string> Pages()
        {
            string folder = Folder;
            if (!Directory.Exists(folder))
                return new List<string>();
            return Directory.GetFiles(folder)
                .Where(f => ImageExtensions.Contains(Path.GetExtension(f).ToLowerInvariant()))
                .OrderBy(f => Path.GetFileName(f), StringComparer.OrdinalIgnoreCase)
                .ToList();
        }

        /// <summary>The pages not yet handed out.</summary>
        internal static List<string> PagesLeft()
        {
            lock (_handedOut)
                return Pages().Where(p => !_handedOut.Contains(p)).ToList();
        }

        public void Open()
        {
            State = DeviceState.Open;
        }

        public void Close()
        {
            State = DeviceState.Closed;
        }

        /// <summary>Scans: hands out the pages (opening the device first when it is closed) and raises the events.</summary>
        public void Acquire()
        {
            if (State == DeviceState.Closed)
                Open();
            List<string> pages;
            lock (_handedOut)
            {
                List<string> all = Pages();
                List<string> left = all.Where(p => !_handedOut.Contains(p)).ToList();
                if (!DocumentFeeder.Enabled)
                {
                    if (left.Count == 0 && all.Count > 0)
                    {
                        foreach (string p in all)
                            _handedOut.Remove(p);
                        left = all;
                    }
                    pages = left.Take(1).ToList();
                }
                else
                {
                    pages = XferCount < 0 ? left : left.Take(XferCount).ToList();
                }
                foreach (string p in pages)
                    _handedOut.Add(p);
            }

            if (pages.Count == 0)
            {
                ScanFailed?.Invoke(this, new ScanFailedEventArgs("No page to scan in " + Folder));
                ScanFinished?.Invoke(this, EventArgs.Empty);
                return;
            }
            foreach (string page in pages)
            {
                ImageAcquiring?.Invoke(this, new ImageAcquiringEventArgs());
                ImageAcquiringProgress?.Invoke(this, new ImageAcquiringProgressEventArgs());
                ImageAcquired?.Invoke(this, new ImageAcquiredEventArgs(new AcquiredImage(page)));
                // A handler that closes the device ends the scan.
                if (State == DeviceState.Closed)
                    break;
            }
            ScanCompleted?.Invoke(this, EventArgs.Empty);
            if (ShowUI)
                UserInterfaceClosed?.Invoke(this, EventArgs.Empty);
            ScanFinished?.Invoke(this, EventArgs.Empty);
        }

        public override string ToString()
        {
            return Info.ProductName + " (" + Folder + ")";
        }
    }

    /// <summary>The sheet feeder: enabled or not; loaded while the folder has pages not yet handed out.</summary>
    public class DocumentFeeder
    {
        private readonly Device _device;

        internal DocumentFeeder(Device device)
        {
            _device = device;
        }

        public bool Enabled { get; set; }
        public bool PaperDetectable { get { return true; } }
        public bool Loaded { get { return Device.PagesLeft().Count > 0; } }
    }
}
