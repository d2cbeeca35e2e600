// Stand-in for Vintasoft.Twain (a scanner device): a plain device manager that lists one device,
// the folder scanner of Device.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Vintasoft.Twain
{
    public class DeviceManager
    {
        private readonly DeviceCollection _devices = new DeviceCollection();

        public DeviceManager()
        {
        }

        /// <summary>The name the application gives itself to the devices.</summary>
        public string ApplicationProductName { get; set; }

        /// <summary>The devices found when the manager was opened (none before).</summary>
        public DeviceCollection Devices { get { return _devices; } }

        public void Open()
        {
            if (_devices.Count == 0)
                _devices.Add(new Device());
        }

        public void Close()
        {
            foreach (Device d in _devices)
                d.Close();
            _devices.Clear();
        }
    }

    public class DeviceCollection : IEnumerable<Device>
    {
        private readonly List<Device> _list = new List<Device>();

        public int Count { get { return _list.Count; } }

        public Device this[int index] { get { return _list[index]; } }

        internal void Add(Device d) { _list.Add(d); }
        internal void Clear() { _list.Clear(); }

        public IEnumerator<Device> GetEnumerator() { return _list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
