/*
 * Holds the class GUID, display name and device path of one USB device as plain strings, with no
 * XML mapping or checks.
 */
namespace BelbeRio.DriverLib
{
    public class USBDeviceInfo
    {
        private string _classGuid;
        private string _deviceName;
        private string _devicePath;

        public string ClassGuid { get => _classGuid; set => _classGuid = value; }
        public string DeviceName { get => _deviceName; set => _deviceName = value; }
        public string DevicePath { get => _devicePath; set => _devicePath = value; }
    }
}
