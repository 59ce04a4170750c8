/*
 * Stand-in for 32feet.NET's BluetoothDeviceInfo, the record of a device that a Bluetooth radio
 * found. That library isn't to be had here and these machines have no radio: the caller fills
 * the members that Databasemanager reads.
 */
using System;

namespace InTheHand.Net.Sockets
{
    public class BluetoothDeviceInfo
    {
        public string DeviceAddress { get; set; }
        public string DeviceName { get; set; }
        public string ClassOfDevice { get; set; }
        public string DeviceID { get; set; }
        public bool Authenticated { get; set; }
        public bool Connected { get; set; }
        public bool Remembered { get; set; }
        public DateTime LastSeen { get; set; }
        public DateTime LastUsed { get; set; }
    }
}
