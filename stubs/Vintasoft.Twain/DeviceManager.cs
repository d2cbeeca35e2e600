// Stand-in for Vintasoft.Twain (a scanner device): a plain device manager that lists one device,
// the folder scanner of Device.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Vintasoft.Twain
{
    public class DeviceManager : IDisposable
    {
        private readonly DeviceCollection _devices = new DeviceCollection();

        public DeviceManager()
        {
        }

        /// <summary>The name the application gives itself to the devices.</summary>
        public string ApplicationProductName { get; set; }

        public bool IsOpened { get; private set; }

        /// <summary>The devices found when the manager was opened (none before).</summary>
        public DeviceCollection Devices { get { return _devices; } }

        public void Open()
        {
            if (IsOpened)
                return;
            _devices.Add(new Device());
            IsOpened = true;
        }

        public void Close()
        {
            foreach (Device d in _devices)
                d.Close();
            _devices.Clear();
            IsOpened = false;
        }

        public void Dispose()
        {
            Close();
        }
    }

    public class DeviceCollection : IEnumerable<Device>
    {
        private readonly List<Device> _list = new List<Device>();

        public int Count { get { return _list.Count; } }

        public Device this[int index] { get { return _list[index]; } }

        /// <summary>The device of that product name, null when there is none.</summary>
        public Device Find(string productName)
        {
            return _list.Find(d => d.Info.ProductName == productName);
        }

        internal void Add(Device d) { _list.Add(d); }
        internal void Clear() { _list.Clear(); }

        public IEnumerator<Device> GetEnumerator() { return _list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
