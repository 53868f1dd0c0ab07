/*
 * Describes one video controller's adapter, memory, mode, refresh rate, driver and status. Every
 * value is stored as a string except the driver date.
 */
using System;

namespace BelbeRio.Utility
{
    [Serializable]
    public class cVideoControllerDetails
    {
        public string VideoAdapterName { get; set; }
        public string VideoProcessor { get; set; }
        public string Manufacturer { get; set; }
        public string VideoArchitecture { get; set; }
        public string AdapterDACType { get; set; }
        public string VideoMemoryType { get; set; }
        public string VideoMode { get; set; }
        public string CurrentRefreshRate { get; set; }
        public string DriverVersion { get; set; }
        /// <summary>
        /// DriverDate is a value type, so an unset instance reads as DateTime.MinValue instead of
        /// null like the string fields.
        /// </summary>
        public DateTime DriverDate { get; set; }
        public string Status { get; set; }
        public string Caption { get; set; }
        public string DeviceID { get; set; }
        public string AdapterRAM { get; set; }
        public string Monochrom { get; set; }
        public string InstalledDisplayDrivers { get; set; }
    }
}
