/*
 * Supports driver and component updates with predicates and actions over found items, conversion
 * of a DriverInformation into a Driver record, and per-item update records. DriverUpdate and
 * ComponentUpdate work out, in their constructors, an installer folder, an installer file name and
 * an extraction folder from the item's name, id and download url. Their Succeeded and Failed flags
 * come only from IsPackageInstalled and NotNow, which callers set.
 */
using System;
using System.Linq;
using System.Text;
using Microsoft.Win32;
using System.Windows;
using BelbeRio.DriverLib.Helper;
using System.IO.Compression;
using BelbeRio.DriverLib.InfParser;
using BelbeRio.Base;
using BelbeRio.DBObjects;
using Microsoft.VisualBasic;
using BelbeRio.Utility;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Timers;

namespace BelbeRio.DriverLib
{
    public partial class DriverClassLibrary
    {
        /// <summary>
        /// Listable only when the category differs from the localized "UnidentifiedDevice" text
        /// (case-sensitive compare) and the key and node status pass IsValidDriverKeyAndNodeStatus.
        /// </summary>
        private bool IsListableDriver(DriverInformation x){return string.Compare(StringLoader.GetString("UnidentifiedDevice"), x.CategoryName) != 0 && IsValidDriverKeyAndNodeStatus(x.DriverKey, x.IsConnected, x.nodeStatus);}

        /// <summary>
        /// Always returns true after adding.
        /// </summary>
        private bool AddFoundDriver(DriverInformation x){this.AddFoundItems<DriverInformation>(x);return true;}

        private bool AddFoundComponent(ComponentInformation x){this.AddFoundItems<ComponentInformation>(x);return true;}

        /// <summary>
        /// Signed is stored as 1 or 0. The class GUID loses its braces and is upper-cased, e.g.
        /// "{ab-cd}" becomes "AB-CD". A null or empty GUID becomes the all-zero Guid text.
        /// </summary>
        private Driver ToDriver(DriverInformation x){Driver drv = new Driver();drv.DrvId = x.DriverId;drv.DrvName = x.DriverName;drv.HardwareIds = x.HardwareIds;drv.CompatibleIds = x.CompatibleIds;drv.Rank = x.InstalledRank;drv.Signed = x.IsInstalledSigned ? 1 : 0;drv.DrvDate = x.InstalledDate;drv.Provider = x.InstalledPublisher;drv.classGuid = !string.IsNullOrEmpty(x.ClassGUID) ? x.ClassGUID.TrimStart('{').TrimEnd('}').ToUpper() : Guid.Empty.ToString().TrimStart('{').TrimEnd('}');drv.Version = driverHelper.FormatVersionString(x.InstalledVersion, true);return drv;}

        private bool IsCurrentDownloadComponent(ComponentInformation x){return x.Id == curComponentDownloadId;}

        /// <summary>
        /// Only the first driver with a matching InstallId is changed, and no match changes
        /// nothing. The update time is recorded in UTC.
        /// </summary>
        private void MarkDriverUpdated(DriverClassLibrary.DriverUpdate x){DriverInformation f=DriverList.Where((DriverInformation y)=>y.InstallId==x.DriverInfo.InstallId).FirstOrDefault();if(f!=null){f.IsOutdated=false;f.LastUpdateDate=DateTime.UtcNow;}}

        private bool EnableDeviceItem(string x){EnableDevice(x);return true;}

        /// <summary>An update's extraction folder: the install temp folder, the package's folder and the last folder of its url.</summary>
        private static string GetExtractionPath(string sFolder, string sUrl)
        {
            string sParentUrl = sUrl.Remove(sUrl.LastIndexOf('/'));
            return System.IO.Path.Combine(System.IO.Path.Combine(GlobalObjects.GetInstallTempPath(), sFolder), sParentUrl.Substring(sParentUrl.LastIndexOf('/') + 1));
        }

        private class DriverUpdate
        {
            public DriverUpdate(int id, DriverInformation info)
            {
                // The folder name is the cleaned name with every "v." replaced by "_".
                string sFolder = RemoveSpecialChar(info.DriverName, info.DriverId.ToString()).Replace("v.", "_");
                DriverInfo = info;
                InstallerPath = System.IO.Path.Combine(GlobalObjects.GENERAL_SETTINGS.urlDriverDownloadFolder, sFolder);
                // The installer name is the url's last path segment, e.g. "file.zip". A relative
                // or invalid url makes the Uri constructor throw.
                InstallerName = new Uri(info.Url).Segments.Last();
                ExtractionPath = GetExtractionPath(sFolder, info.Url);
            }

            public bool Succeeded { get { return IsPackageInstalled; } }
            /// <summary>
            /// An item that was deferred through NotNow counts as neither failed nor succeeded.
            /// </summary>
            public bool Failed { get { return !IsPackageInstalled && !NotNow; } }
            public bool NotNow { get; set; }
            public DriverInformation DriverInfo { get; set; }
            public string InstallerPath { get; set; }
            public string InstallerName { get; set; }
            public string ExtractionPath { get; set; }
            public bool IsPackageDownloaded { get; set; }
            public bool IsPackageInstalled { get; set; }
        }

        private class ComponentUpdate
        {
            public ComponentUpdate(int id, ComponentInformation info)
            {
                // Builds its paths the same way as DriverUpdate, but from DisplayName, Id and url.
                string sFolder = RemoveSpecialChar(info.DisplayName, info.Id.ToString()).Replace("v.", "_");
                ComponentInfo = info;
                InstallerPath = System.IO.Path.Combine(GlobalObjects.GENERAL_SETTINGS.urlDriverDownloadFolder, sFolder);
                InstallerName = new Uri(info.url).Segments.Last();
                ExtractionPath = GetExtractionPath(sFolder, info.url);
            }

            public bool Succeeded { get { return IsPackageInstalled; } }
            public bool Failed { get { return !IsPackageInstalled && !NotNow; } }
            public bool NotNow { get; set; }
            public ComponentInformation ComponentInfo { get; set; }
            public string InstallerPath { get; set; }
            public string InstallerName { get; set; }
            public string ExtractionPath { get; set; }
            public bool IsPackageDownloaded { get; set; }
            public bool IsPackageInstalled { get; set; }
        }
    }
}
