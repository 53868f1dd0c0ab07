/*
 * Serializable data holders describing a machine's hardware (monitors, network adapters, memory,
 * disks) and benchmark figures to compare against. The classes hold only auto-properties and empty
 * parameterless constructors, so whatever fills them sets each property after construction. The
 * benchmark base class is the one place with logic: it formats its stored numbers as display
 * strings. NetworkDetails groups per-adapter cNetworkCardDetail entries under a summary flag and
 * MAC address.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using BelbeRio.Base;

namespace BelbeRio.Utility
{
    [Serializable]
    public class cDesktopMonitor
    {
        public string Name { get; set; }
        public string Screen_Height { get; set; }
        public string Screen_Width { get; set; }
        public string Status { get; set; }

        public cDesktopMonitor()
        {
        }
    }

    [Serializable]
    public class cNetWorkingDetails
    {
        public string NetConnectionID { get; set; }
        public string ProductName { get; set; }
        public string ServiceName { get; set; }
        public string Manufacturer { get; set; }
        public string MAC_Address { get; set; }

        public cNetWorkingDetails()
        {
        }
    }

    [Serializable]
    public class cTotalMemory_HardDiskSpace
    {
        public string TotalMemory { get; set; }
        public string FreeMemory { get; set; }
        public string TotalHardDisk { get; set; }
        public string FreeHardDisk { get; set; }

        public cTotalMemory_HardDiskSpace()
        {
        }
    }

    /// <summary>
    /// Abstract, non-generic base so benchmark entries with different TValue types can share one
    /// collection and expose the same numeric fields and formatted strings.
    /// </summary>
    [Serializable]
    public abstract class IBenchMarkHardwareDetails
    {
        public cEnumsAll.eSubSection hType { get; set; }
        public double Recommended { get; set; }
        public double AvgWorldWide { get; set; }
        public string ValueSuffix { get; set; }
        public double CurrentValue { get; set; }

        /// <summary>
        /// Each formatted value is the number, then a table string, then ValueSuffix. For example,
        /// CurrentValue 2.5 with ValueSuffix "GB" yields "2.5", the table string, then "GB". The
        /// double is printed with the current culture, so the decimal separator can vary, and a
        /// null suffix adds nothing.
        /// </summary>
        public string CurrentValueWithSuffix
        {
            get
            {
                return CurrentValue + StringTable.Get(7868) + ValueSuffix;
            }
        }
        public string AvgWorldWideWithSuffix
        {
            get
            {
                return AvgWorldWide + StringTable.Get(7868) + ValueSuffix;
            }
        }
        public string RecommendedWithSuffix
        {
            get
            {
                return Recommended + StringTable.Get(7868) + ValueSuffix;
            }
        }

        protected IBenchMarkHardwareDetails()
        {
        }
    }
    /// <summary>
    /// The WithSuffix properties read CurrentValue, not Value, so assigning Value alone leaves the
    /// formatted text unchanged.
    /// </summary>
    [Serializable]
    public class BenchMarkHardwareDetails<TValue> : IBenchMarkHardwareDetails
    {
        public TValue Value { get; set; }

        public BenchMarkHardwareDetails()
        {
        }
    }

    [Serializable]
    public class cTotalPhysicalMemory
    {
        public long TotalRamSize { get; set; }
        public string RamDescription { get; set; }
        public string Manufacturer { get; set; }
        public string Type { get; set; }
        public cTotalPhysicalMemory()
        {
        }
    }

    [Serializable]
    public class cUsedPhysicalMemory
    {
        /// <summary>
        /// Nothing here derives the free or percent fields from TotalRam, so they agree only if the
        /// code that fills them keeps them consistent.
        /// </summary>
        public long TotalRam { get; set; }
        public long UsedRam { get; set; }
        public long FreeRam { get; set; }
        public decimal UsedPercent { get; set; }
        public decimal FreePercent { get; set; }
        public cUsedPhysicalMemory()
        {
        }
    }
    [Serializable]
    public class cDriveInfo
    {
        public string Caption { get; set; }
        public string Deviceid { get; set; }
        public string Name { get; set; }
        public string Serialno { get; set; }
        public long sSize { get; set; }

        public cDriveInfo()
        {
        }
    }

    [Serializable]
    public class NetworkDetails
    {
        public bool isAvailable { get; set; }
        public string MacAddress { get; set; }
        /// <summary>
        /// The constructor does not create this list, so it stays null until assigned.
        /// </summary>
        public List<cNetworkCardDetail> LsCardDetails { get; set; }

        public NetworkDetails()
        {
        }
    }
    [Serializable]
    public class cNetworkCardDetail
    {
        public string Description { get; set; }
        public string Name { get; set; }
        public string InterfaceType { get; set; }
        /// <summary>
        /// Kept as the OperationalStatus enum rather than text, unlike most other descriptive
        /// fields here.
        /// </summary>
        public OperationalStatus Status { get; set; }
        public bool isAvailable { get; set; }
        public long Speed { get; set; }
        public string MacAddress { get; set; }
        public string sIPAddress { get; set; }
        public string gateway { get; set; }

        public cNetworkCardDetail()
        {
        }
    }
}
