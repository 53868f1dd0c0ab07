/*
 * Holds one component's record as plain, mutable state: identity, dates, available and installed
 * versions, download and install details, and status flags. Each member is a get/set property over
 * a private field, or an auto-property, with no checks or logic in between, so callers can write
 * any value in any order. The constructor gives seven string properties an empty string. Every
 * other string starts null, numbers start at zero, flags start false and LastUpdateDate starts at
 * DateTime.MinValue. The class is marked serializable, so serializers that honour that attribute
 * can save and restore its field state.
 */
using System;
using BelbeRio.Base;

namespace BelbeRio.DriverLib
{
    /// <summary>
    /// Serializers that honour this attribute store fields, including private ones. Renaming or
    /// retyping a field changes the stored shape, and data saved earlier may no longer load.
    /// </summary>
    [Serializable]
    public class ComponentInformation
    {
        private int id;
        private string guid;
        private string date;
        private string availableVersion;
        private string urlValue;
        private string installCommandLine;
        private string displayName;
        private string publisher;
        /// <summary>
        /// Size is an int, so it cannot hold values above int.MaxValue (2,147,483,647). It also
        /// accepts negative values, because nothing checks them.
        /// </summary>
        private int size;
        private string hash;
        private string installPublisher;
        private bool isActive;
        private string installVersion;
        private string severity;
        private string installDate;
        private string icon;
        private string excludedMd5;
        /// <summary>
        /// Until a caller sets it, this holds the eSubTypes value whose underlying number is zero.
        /// </summary>
        private eSubTypes subType;
        /// <summary>
        /// The three flags below start false and change only when a caller sets them. Nothing here
        /// keeps them consistent with each other or with the version strings.
        /// </summary>
        private bool isOutdateItemComponentChecked;
        private bool isIgnored;
        private bool isOutdated;
        /// <summary>
        /// Stays DateTime.MinValue until it is assigned, so that value means "never set" rather
        /// than a real date.
        /// </summary>
        private DateTime lastUpdateDate;

        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        public string Guid
        {
            get
            {
                return guid;
            }
            set
            {
                guid = value;
            }
        }

        public string Date
        {
            get
            {
                return date;
            }
            set
            {
                date = value;
            }
        }

        public string AvailableVersion
        {
            get
            {
                return availableVersion;
            }
            set
            {
                availableVersion = value;
            }
        }

        /// <summary>
        /// The lowercase property url reads and writes the field urlValue. The names differ, so
        /// search for both when changing either one.
        /// </summary>
        public string url
        {
            get
            {
                return urlValue;
            }
            set
            {
                urlValue = value;
            }
        }

        public string InstallCommandLine
        {
            get
            {
                return installCommandLine;
            }
            set
            {
                installCommandLine = value;
            }
        }

        public string DisplayName
        {
            get
            {
                return displayName;
            }
            set
            {
                displayName = value;
            }
        }

        public string Publisher
        {
            get
            {
                return publisher;
            }
            set
            {
                publisher = value;
            }
        }

        public int Size
        {
            get
            {
                return size;
            }
            set
            {
                size = value;
            }
        }

        public string Hash
        {
            get
            {
                return hash;
            }
            set
            {
                hash = value;
            }
        }

        public string InstallPublisher
        {
            get
            {
                return installPublisher;
            }
            set
            {
                installPublisher = value;
            }
        }

        public bool IsActive
        {
            get
            {
                return isActive;
            }
            set
            {
                isActive = value;
            }
        }

        public string InstallVersion
        {
            get
            {
                return installVersion;
            }
            set
            {
                installVersion = value;
            }
        }

        public string Severity
        {
            get
            {
                return severity;
            }
            set
            {
                severity = value;
            }
        }

        public string InstallDate
        {
            get
            {
                return installDate;
            }
            set
            {
                installDate = value;
            }
        }

        public string Icon
        {
            get
            {
                return icon;
            }
            set
            {
                icon = value;
            }
        }

        public string ExcludedMd5
        {
            get
            {
                return excludedMd5;
            }
            set
            {
                excludedMd5 = value;
            }
        }

        public eSubTypes SubType
        {
            get
            {
                return subType;
            }
            set
            {
                subType = value;
            }
        }

        public bool IsOutdateItemComponentChecked
        {
            get
            {
                return isOutdateItemComponentChecked;
            }
            set
            {
                isOutdateItemComponentChecked = value;
            }
        }

        public bool IsIgnored
        {
            get
            {
                return isIgnored;
            }
            set
            {
                isIgnored = value;
            }
        }

        public bool IsOutdated
        {
            get
            {
                return isOutdated;
            }
            set
            {
                isOutdated = value;
            }
        }

        public DateTime LastUpdateDate
        {
            get
            {
                return lastUpdateDate;
            }
            set
            {
                lastUpdateDate = value;
            }
        }

        /// <summary>
        /// An auto-property with no initial value here. It keeps its type's default until assigned.
        /// </summary>
        public OutdateDetection OutdateDetection { get; set; }

        /// <summary>
        /// Both type settings are raw ints that nothing here checks against a set of allowed
        /// values. They start at 0.
        /// </summary>
        public int DriversReplaceType { get; set; }

        public int DriversDownloadType { get; set; }

        /// <summary>
        /// Writes go through the property setters, which only store the value. Because of this
        /// initialisation, Guid, Date, AvailableVersion, url, InstallCommandLine, Hash and
        /// ExcludedMd5 read as empty rather than null on a new object. DisplayName, Publisher,
        /// InstallPublisher, InstallVersion, Severity, InstallDate and Icon are not set here and
        /// stay null until assigned.
        /// </summary>
        public ComponentInformation()
        {
            Guid = string.Empty;
            Date = string.Empty;
            AvailableVersion = string.Empty;
            url = string.Empty;
            InstallCommandLine = string.Empty;
            Hash = string.Empty;
            ExcludedMd5 = string.Empty;
        }
    }
}
