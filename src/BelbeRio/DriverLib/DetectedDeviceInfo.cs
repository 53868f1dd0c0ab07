/*
 * Pairs a detected device's name with the path to its icon, both as plain unchecked strings.
 */
namespace BelbeRio.DriverLib
{
    public class DetectedDeviceInfo
    {
        private string _detDeviceName;
        private string _detDeviceIconPath;

        public string detDeviceName { get => _detDeviceName; set => _detDeviceName = value; }
        public string detDeviceIconPath { get => _detDeviceIconPath; set => _detDeviceIconPath = value; }
    }
}
