/*
 * Gathers a machine's hardware and operating-system description into one serializable object with
 * no behaviour. Most values are plain strings. Graphics, registry, processor, motherboard,
 * monitor, memory and networking data sit in nested objects and lists.
 */
using System;
using System.Collections.Generic;

namespace BelbeRio.Utility
{
    /// <summary>
    /// Serializing an instance also serializes every nested object and list it holds, so their
    /// types must be serializable too.
    /// </summary>
    [Serializable]
    public class cHardwareDetails
    {
        public string systemType { get; set; }
        public string ComputerName { get; set; }
        public string PhysicalMemory { get; set; }
        public string CPUManuFacturer { get; set; }
        public string SoundDevice { get; set; }
        public string DriverDetails { get; set; }
        public string OS { get; set; }
        public cGraphicCard GraphicCard { get; set; }
        public bool IsVirtualMachine { get; set; }
        public string sOsImage { get; set; }
        public string DisplayOS { get; set; }
        public string OSEdition { get; set; }
        public string OSVersion { get; set; }
        public string OSProductID { get; set; }
        public string IEVersion { get; set; }
        public string BoardMaker { get; set; }
        public string BoardDetails { get; set; }
        /// <summary>
        /// Because this is a DateTime, it reads as DateTime.MinValue rather than null when it was
        /// never set.
        /// </summary>
        public DateTime systemUpTime { get; set; }
        public cRegistryDetails registryDetails { get; set; }
        public cProcessorDetails processorDetails { get; set; }
        public cMotherBoardDetails motherboardDetails { get; set; }
        public string Openglversioncheck { get; set; }
        public string DirectxMajorVersion { get; set; }
        public List<cVideoControllerDetails> videoControllerDetails { get; set; }
        public cDesktopMonitor desktopMonitor { get; set; }
        public cTotalMemory_HardDiskSpace totalMemory_HardDiskSpace { get; set; }
        public List<cNetWorkingDetails> netWorkingDetails { get; set; }
    }
}
