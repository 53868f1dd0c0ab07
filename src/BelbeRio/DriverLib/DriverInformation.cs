/*
 * Holds one driver's record: its identity and category, the device's hardware and compatible IDs,
 * the installed driver package beside an available one, and status flags. The class is
 * serializable and has only a parameterless constructor. That constructor fills the lists and most
 * installed-side text fields so readers can use them without null checks. The two age properties
 * share one backing field.
 */
using System;
using System.Collections.Generic;

namespace BelbeRio.DriverLib
{
    [Serializable]
    public class DriverInformation
    {
        public string DriverKey { get; set; }
        public string InstallId { get; set; }
        public int DriverId { get; set; }
        public string DriverName { get; set; }
        public string ClassGUID { get; set; }
        public string CategoryName { get; set; }
        public int IconIndex { get; set; }

        public bool IsConnected { get; set; }
        public List<string> HardwareIds { get; set; }
        public List<string> CompatibleIds { get; set; }

        public DateTime InstalledDate { get; set; }
        public string InstalledVersion { get; set; }
        public string InstalledPublisher { get; set; }
        public string InstalledInf { get; set; }
        public string InstalledInfSection { get; set; }
        public string InstalledRank { get; set; }
        public bool IsInstalledSigned { get; set; }

        public DateTime AvailableDate { get; set; }
        public string AvailableVersion { get; set; }
        public string AvailablePublisher { get; set; }
        public string AvailableInf { get; set; }
        public string AvailableCatFile { get; set; }
        public string AvailableRank { get; set; }
        public string AvailableHardwareId { get; set; }
        public string Url { get; set; }
        public string Md5 { get; set; }


        /// <summary>
        /// The single store behind both AgeDifference and AgeDifferenceTicks, so writing either one
        /// changes what the other returns.
        /// </summary>
        private TimeSpan _ageDifference;
        public TimeSpan AgeDifference
        {
            get { return _ageDifference; }
            set { _ageDifference = value; }
        }

        /// <summary>
        /// Tick view of the same span: the setter builds a new TimeSpan from the count, so setting
        /// 10,000,000 ticks makes AgeDifference read back as one second.
        /// </summary>
        public long AgeDifferenceTicks
        {
            get { return _ageDifference.Ticks; }
            set { _ageDifference = new TimeSpan(value); }
        }

        public string ExcludedMd5 { get; set; }
        public string backupInfPath { get; set; }
        public bool bTrustedPublisher { get; set; }
        public bool IsIgnored { get; set; }
        public bool IsOutdated { get; set; }
        public DateTime LastUpdateDate { get; set; }
        public int nodeStatus
        {
            get;
            set;
        }
        public Base.eSubTypes SubType { get; set; }
        public bool IsOutdateItemChecked { get; set; }
        public OutdateDetection OutdateDetection { get; set; }

        /// <summary>
        /// Both ID lists start empty rather than null. Properties not set here keep their defaults:
        /// InstallId, ClassGUID, every Available text field, Url and Md5 stay null, and
        /// AvailableDate and LastUpdateDate are DateTime.MinValue.
        /// </summary>
        public DriverInformation()
        {
            HardwareIds = new List<string>();
            CompatibleIds = new List<string>();

            DriverKey = string.Empty;
            DriverId = 0;
            DriverName = string.Empty;
            CategoryName = string.Empty;
            InstalledInf = string.Empty;
            InstalledDate = DateTime.MinValue;
            InstalledVersion = string.Empty;
            InstalledInfSection = string.Empty;
            InstalledPublisher = string.Empty;
            IsInstalledSigned = false;
            InstalledRank = "0x00050000";
            IsOutdateItemChecked = false;
            IconIndex = 0;
            // A new record counts as connected until a caller sets otherwise.
            IsConnected = true;
            nodeStatus = 0;
            ExcludedMd5 = string.Empty;
            bTrustedPublisher = false;
            backupInfPath = string.Empty;
        }
    }
}
