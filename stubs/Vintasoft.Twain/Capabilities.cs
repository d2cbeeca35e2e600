// Stand-in for Vintasoft.Twain (a scanner device): the device's capabilities. The stand-in device
// has the TWAIN transfer count, feeder enabled and feeder loaded (read only) capabilities, each
// bound to the device setting it names; model-specific capabilities are absent.
using System;
using System.Collections.Generic;

namespace Vintasoft.Twain
{
    /// <summary>TWAIN capability numbers (the callers cast them from their numbers).</summary>
    public enum DeviceCapabilityId : ushort
    {
    }

    public class DeviceCapability
    {
        internal const ushort XferCountId = 0x0001;
        internal const ushort FeederEnabledId = 0x1002;
        internal const ushort FeederLoadedId = 0x1003;

        private readonly Action<object> _set;

        internal DeviceCapability(ushort id, Action<object> set)
        {
            Id = (DeviceCapabilityId)id;
            _set = set;
        }

        public DeviceCapabilityId Id { get; private set; }

        private void Set(object value)
        {
            if (_set == null)
                throw new InvalidOperationException("Capability " + (ushort)Id + " is read only");
            _set(value);
        }

        public void SetValue(bool value) { Set(value); }
        public void SetValue(int value) { Set(value); }
        public void SetValue(float value) { Set(value); }
    }

    public class DeviceCapabilityCollection
    {
        private readonly List<DeviceCapability> _list;

        internal DeviceCapabilityCollection(IEnumerable<DeviceCapability> capabilities)
        {
            _list = new List<DeviceCapability>(capabilities);
        }

        public DeviceCapability this[int index] { get { return _list[index]; } }

        /// <summary>The index of the capability of that number, -1 when the device lacks it.</summary>
        public int IndexOf(ushort id)
        {
            return _list.FindIndex(c => (ushort)c.Id == id);
        }

        /// <summary>The capability of that number, null when the device lacks it.</summary>
        public DeviceCapability Find(DeviceCapabilityId id)
        {
            return _list.Find(c => c.Id == id);
        }
    }
}
