/*
 * Holds counters and dates that describe a driver scan and its update state. It has no logic, and
 * nothing in it ties the counters to each other.
 */
using BelbeRio.Base;
using System;

namespace BelbeRio.Settings
{
    public class ScanStatus
    {
        public int OldMissingDrivers { get; set; }
        public int IgnoredDrivers { get; set; }
        public int OldMissingComponents { get; set; }
        public int IgnoredComponents { get; set; }
        public int UpToDateDrivers { get; set; }
        public int DevicesScanned { get; set; }
        /// <summary>
        /// Null until a scan date has been set.
        /// </summary>
        public DateTime? ScanDate { get; set; }
        public cEnumsAll.DriverUpdateStatus DriverUpdateStatus { get; set; }
        public DateTime? UpdateDate { get; set; }
        public int Rescan { get; set; }
    }
}
