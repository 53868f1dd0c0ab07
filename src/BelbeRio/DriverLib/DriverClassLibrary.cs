/*
 * Keeps the results of a driver and component scan in memory, saves and loads them through the
 * SERIALIZE_DATA helper, and copies their counts into the last scan status stored by
 * GENERAL_SETTINGS. Ignore-list edits set IsIgnored on list entries, save the affected list, and
 * then recompute the status counts from the lists. The load methods read a file only when the
 * status records a scan and the list is not already in memory. The rest runs a ten-second
 * keep-awake timer, wraps SetupAPI calls, and fetches a system model image from a web service into
 * the user's app-data folder, caching the names in the registry. Most methods log exceptions and
 * return false or null instead of throwing.
 */
using BelbeRio.Base;
using BelbeRio.Settings;
using BelbeRio.Upgrader;
using BelbeRio.Utility;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Threading;
using System.Timers;
using System.IO;

namespace BelbeRio.DriverLib
{
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public partial class DriverClassLibrary
    {
        
        /// <summary>
        /// Set to true by the ignore-list removal methods when they change data; nothing in this
        /// class clears it again.
        /// </summary>
        public bool RefreshScanResult = false;
        public List<DriverInformation> DriverList { get; set; }
        public List<ComponentInformation> ComponentList { get; set; }
        /// <summary>
        /// Returns null, not an empty list, when DriverList is null or empty, so callers must check
        /// for null before enumerating.
        /// </summary>
        public List<DriverInformation> IgnoredDrivers
        {
            get
            {
                List<DriverInformation> ignoredDrivers = null;
                if (DriverList != null && DriverList.Count > 0)
                {
                    ignoredDrivers = DriverList.Where(j => j.IsIgnored == true).ToList();
                }
                return ignoredDrivers;
            }
        }
        public List<ComponentInformation> IgnoredComponents
        {
            get
            {
                List<ComponentInformation> ignoredComponents = null;
                if (ComponentList != null && ComponentList.Count > 0)
                {
                    ignoredComponents = ComponentList.Where(j => j.IsIgnored == true).ToList();
                }
                return ignoredComponents;
            }
        }
        /// <summary>
        /// Ignored drivers are excluded here and in UpToDateDriversCount but counted in
        /// IgnoredDriversCount, so the three add up to DeviceCount. Example: 10 drivers, 2 ignored
        /// (one of them outdated) and 3 other outdated gives Outdated 3, Ignored 2, UpToDate 5,
        /// Device 10.
        /// </summary>
        public int OutdatedDriversCount
        {
            get
            {
                int count = 0;
                if (DriverList != null && DriverList.Count > 0)
                {
                    count = DriverList.Where(d => d.IsOutdated == true && d.IsIgnored == false).Count();
                }
                return count;
            }

        }
        public int IgnoredDriversCount
        {
            get
            {
                int count = 0;
                if (DriverList != null && DriverList.Count > 0)
                {
                    count = DriverList.Where(d => d.IsIgnored == true).Count();
                }
                return count;
            }

        }
        public int UpToDateDriversCount
        {
            get
            {
                int count = 0;
                if (DriverList != null && DriverList.Count > 0)
                {
                    count = DriverList.Where(d => d.IsOutdated == false && d.IsIgnored == false).Count();
                }
                return count;
            }

        }
        public int DeviceCount
        {
            get
            {
                int count = 0;
                if (DriverList != null && DriverList.Count > 0)
                {
                    count = DriverList.Count();
                }
                return count;
            }

        }
        public int OutdatedComponentsCount
        {
            get
            {
                int count = 0;
                if (ComponentList != null && ComponentList.Count > 0)
                {
                    count = ComponentList.Where(d => d.IsOutdated == true && d.IsIgnored == false).Count();
                }
                return count;
            }

        }
        public int IgnoredComponentsCount
        {
            get
            {
                int count = 0;
                if (ComponentList != null && ComponentList.Count > 0)
                {
                    count = ComponentList.Where(d => d.IsIgnored == true).Count();
                }
                return count;
            }

        }


        /// <summary>
        /// Only the first driver with a matching id is changed. The method returns false without
        /// saving when the driver is missing or already ignored. A null DriverList makes
        /// FirstOrDefault throw, which is caught, logged and reported as false.
        /// </summary>
        public bool AddDriverToIgnoreList(int driverId)
        {
            try
            {
                var driver = DriverList.FirstOrDefault(d => d.DriverId == driverId);
                if (driver != null && driver.IsIgnored == false)
                {
                    driver.IsIgnored = true;
                    // The list is saved before the status is recomputed so that the stored counts
                    // match what is on disk.
                    SaveDriverList();
                    UpdateScanStausAfterAddToIgnoreList();
                    return true;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(ServicesStrings.WLE_1, ex);
            }
            return false;
        }
        /// <summary>
        /// The join yields one entry for each id that matches a driver, so ids with no match are
        /// skipped. A driver that was not ignored still counts as matched, so the method can return
        /// true and save even when no flag actually changed.
        /// </summary>
        public bool RemoveDriversFromIgnoreList(List<int> driverIds)
        {
            bool driversRemoved = false;
            try
            {
                var driversForUpdate = from driverId in driverIds
                             join driver in DriverList on driverId equals driver.DriverId
                             select driver;

                foreach(var drv in driversForUpdate)
                {
                    drv.IsIgnored = false;
                    driversRemoved = true;
                }

                if (driversRemoved)
                {
                    SaveDriverList();
                    UpdateScanStausAfterRemoveFromIgnoreList();
                    // Unlike AddDriverToIgnoreList, removal also raises RefreshScanResult.
                    RefreshScanResult = true;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(ServicesStrings.WLE_1, ex);
            }
            return driversRemoved;
        }
        /// <summary>
        /// Works the same way as RemoveDriversFromIgnoreList but on ComponentList, matching by Id,
        /// and saves to the component result file.
        /// </summary>
        public bool RemoveComponentsFromIgnoreList(List<int> componentIDs)
        {
            bool componentsRemoved = false;
            try
            {
                var componentForRemove = from componentID in componentIDs
                                       join component in ComponentList on componentID equals component.Id
                                       select component;

                foreach (var drv in componentForRemove)
                {
                    drv.IsIgnored = false;
                    componentsRemoved = true;
                }

                if (componentsRemoved)
                {
                    SaveComponentList();
                    UpdateComponentStausAfterRemoveFromIgnoreList();
                    RefreshScanResult = true;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(ServicesStrings.WLE_1, ex);
            }
            return componentsRemoved;
        }
        /// <summary>
        /// This function has to be called after the initial scan and all the information object have been loaded into the datamembers
        /// </summary>
        /// <returns></returns>
        public ScanStatus UpdateScanStausAfterScan()
        {
            // Every status updater below follows one pattern: read the stored status, overwrite
            // some fields from the live counts, then write it back. When no status is stored,
            // nothing is written and null is returned. On an exception the object is still
            // returned, even if it was never saved.
            ScanStatus scandata = null;
            try
            {
                scandata = GlobalObjects.GENERAL_SETTINGS.GetLastScanStaus();
                if (scandata != null)
                {
                    scandata.DevicesScanned = this.DeviceCount;
                    scandata.IgnoredDrivers = this.IgnoredDriversCount;
                    scandata.OldMissingDrivers = this.OutdatedDriversCount;
                    scandata.UpToDateDrivers = this.UpToDateDriversCount;
                    scandata.IgnoredComponents = this.IgnoredComponentsCount;
                    scandata.OldMissingComponents = this.OutdatedComponentsCount;
                    // Marks the status as CompletePending, and Rescan goes back to 0 because the
                    // counts have just been taken from a fresh scan.
                    scandata.DriverUpdateStatus = cEnumsAll.DriverUpdateStatus.CompletePending;
                    scandata.ScanDate = DateTime.UtcNow;
                    scandata.Rescan = 0;
                    GlobalObjects.GENERAL_SETTINGS.SetLastScanStatus(scandata);
                }
            }
            catch(Exception ex)
            {
                GlobalObjects.AppLogger.LogException(ServicesStrings.WLE_2, ex);
            }
            return scandata;
        }

        /// <summary>
        /// Runs after updates: only the outdated and up-to-date driver counts change here, and the
        /// update time is stamped in UTC.
        /// </summary>
        public ScanStatus UpdateScanStausAfterUpdate()
        {
            ScanStatus scandata = null;
            try
            {
                scandata = GlobalObjects.GENERAL_SETTINGS.GetLastScanStaus();
                if (scandata != null)
                {
                    scandata.OldMissingDrivers = this.OutdatedDriversCount;
                    scandata.UpToDateDrivers = this.UpToDateDriversCount;
                    scandata.DriverUpdateStatus = cEnumsAll.DriverUpdateStatus.UpdateComplete;
                    scandata.UpdateDate = DateTime.UtcNow;
                    GlobalObjects.GENERAL_SETTINGS.SetLastScanStatus(scandata);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(ServicesStrings.WLE_3, ex);
            }
            return scandata;
        }

        /// <summary>
        /// Touches only the driver counts an ignore can change. UpToDateDrivers is left as it is
        /// because the up-to-date count only drops when an up-to-date driver becomes ignored.
        /// </summary>
        public ScanStatus UpdateScanStausAfterAddToIgnoreList()
        {
            ScanStatus scandata = null;
            try
            {
                scandata = GlobalObjects.GENERAL_SETTINGS.GetLastScanStaus();
                if (scandata != null)
                {
                    scandata.IgnoredDrivers = this.IgnoredDriversCount;
                    scandata.OldMissingDrivers = this.OutdatedDriversCount;
                    GlobalObjects.GENERAL_SETTINGS.SetLastScanStatus(scandata);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(ServicesStrings.WLE_4, ex);
            }
            return scandata;
        }
        /// <summary>
        /// Component version of the ignore-list status update; it touches only the two component
        /// counts.
        /// </summary>
        public ScanStatus UpdateComponentScanStausAfterAddToIgnoreList()
        {
            ScanStatus scandata = null;
            try
            {
                scandata = GlobalObjects.GENERAL_SETTINGS.GetLastScanStaus();
                if (scandata != null)
                {
                    scandata.IgnoredComponents = this.IgnoredComponentsCount;
                    scandata.OldMissingComponents = this.OutdatedComponentsCount;
                    GlobalObjects.GENERAL_SETTINGS.SetLastScanStatus(scandata);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(ServicesStrings.WLE_5, ex);
            }
            return scandata;
        }

        /// <summary>
        /// Un-ignoring can move drivers back into both the outdated and the up-to-date counts, so
        /// all three driver counts are recomputed, and Rescan is set to 1.
        /// </summary>
        public ScanStatus UpdateScanStausAfterRemoveFromIgnoreList()
        {
            ScanStatus scandata = null;
            try
            {
                scandata = GlobalObjects.GENERAL_SETTINGS.GetLastScanStaus();
                if (scandata != null)
                {
                    scandata.IgnoredDrivers = this.IgnoredDriversCount;
                    scandata.OldMissingDrivers = this.OutdatedDriversCount;
                    scandata.UpToDateDrivers = this.UpToDateDriversCount;
                    scandata.Rescan = 1;
                    GlobalObjects.GENERAL_SETTINGS.SetLastScanStatus(scandata);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(ServicesStrings.WLE_6, ex);
            }
            return scandata;
        }

        /// <summary>
        /// Component version of the removal update; it also sets Rescan to 1.
        /// </summary>
        public ScanStatus UpdateComponentStausAfterRemoveFromIgnoreList()
        {
            ScanStatus scandata = null;
            try
            {
                scandata = GlobalObjects.GENERAL_SETTINGS.GetLastScanStaus();
                if (scandata != null)
                {
                    scandata.IgnoredComponents = this.IgnoredComponentsCount;
                    scandata.OldMissingComponents = this.OutdatedComponentsCount;
                    scandata.Rescan = 1;
                    GlobalObjects.GENERAL_SETTINGS.SetLastScanStatus(scandata);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(ServicesStrings.WLE_7, ex);
            }
            return scandata;
        }

        /// <summary>
        /// Sets only the Rescan flag and leaves every count as it is.
        /// </summary>
        public ScanStatus UpdateRescanScanStaus()
        {
            ScanStatus scandata = null;
            try
            {
                scandata = GlobalObjects.GENERAL_SETTINGS.GetLastScanStaus();
                if (scandata != null)
                {
                    scandata.Rescan = 1;
                    GlobalObjects.GENERAL_SETTINGS.SetLastScanStatus(scandata);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(ServicesStrings.WLE_2, ex);
            }
            return scandata;
        }

        /// <summary>
        /// After a restore, the outdated and up-to-date counts are recomputed from the current list
        /// and Rescan is set to 1.
        /// </summary>
        public ScanStatus UpdateScanStausAfterRestore()
        {
            ScanStatus scandata = null;
            try
            {
                scandata = GlobalObjects.GENERAL_SETTINGS.GetLastScanStaus();
                if (scandata != null)
                {
                    scandata.OldMissingDrivers = this.OutdatedDriversCount;
                    scandata.UpToDateDrivers = this.UpToDateDriversCount;
                    scandata.Rescan = 1;
                    GlobalObjects.GENERAL_SETTINGS.SetLastScanStatus(scandata);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(ServicesStrings.WLE_6, ex);
            }
            return scandata;
        }

        /// <summary>
        /// Returns true only when drivers are available. It exits early with false when no status
        /// is stored or its DriverUpdateStatus is zero.
        /// </summary>
        public bool LoadDriverList()
        {
            bool hasDrivers = false;
            try
            {
                ScanStatus stausInformation = GlobalObjects.GENERAL_SETTINGS.GetLastScanStaus();
                if (stausInformation == null || stausInformation.DriverUpdateStatus == 0)
                    return false;

                // A list already in memory with entries is reused without reading the file. A list
                // that is present but empty is read again from disk.
                if (DriverList != null && DeviceCount > 0)
                    return true;

                ICollection<DriverInformation> driverInformation = null;

                // If deserialization fails, DriverList keeps its previous value and the method
                // returns false.
                if (GlobalObjects.SERIALIZE_DATA.DeserializeDataEnc(ref driverInformation, GlobalObjects.GetDriverScanResultPath()))
                {
                    DriverList = driverInformation.ToList();
                    hasDrivers = driverInformation.Count > 0;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(ServicesStrings.WLE_9, ex);
            }
            return hasDrivers;
        }

        public void SaveDriverList()
        {
            try
            {
                if (DriverList != null)
                {
                    // The property is copied into a local because C# cannot pass a property by
                    // ref. Anything the helper assigns to the ref does not reach DriverList.
                    List<DriverInformation> driverList = DriverList;
                    GlobalObjects.SERIALIZE_DATA.SerializeDataEnc(ref driverList, GlobalObjects.GetDriverScanResultPath());
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(ServicesStrings.WLE_10, ex);
            }
        }

        /// <summary>
        /// Same flow as LoadDriverList but for ComponentList and the component result file.
        /// Components load only when the driver-side DriverUpdateStatus is non-zero.
        /// </summary>
        public bool LoadComponentList()
        {
            bool hasComponents = false;
            try
            {
                ScanStatus stausInformation = GlobalObjects.GENERAL_SETTINGS.GetLastScanStaus();
                if (stausInformation == null || stausInformation.DriverUpdateStatus == 0)
                    return false;

                if (ComponentList != null && ComponentList.Count > 0)
                    return true;

                ICollection<ComponentInformation> driverInformation = null;

                if (GlobalObjects.SERIALIZE_DATA.DeserializeDataEnc(ref driverInformation, GlobalObjects.GetComponentScanResultPath()))
                {
                    ComponentList = driverInformation.ToList();
                    hasComponents = driverInformation.Count > 0;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(ServicesStrings.WLE_11, ex);
            }
            return hasComponents;
        }

        public void SaveComponentList()
        {
            try
            {
                if (ComponentList != null)
                {
                    // Local copy needed for the ref argument, as in SaveDriverList.
                    List<ComponentInformation> driverList = ComponentList;
                    GlobalObjects.SERIALIZE_DATA.SerializeDataEnc(ref driverList, GlobalObjects.GetComponentScanResultPath());
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(ServicesStrings.WLE_12, ex);
            }
        }
        
        public void SaveDriverListForDebugOnly(string id)
        {
        }

    
        /// <summary>
        /// Interval is in milliseconds, so the timer fires every 10 seconds. Setting Enabled in the
        /// initializer already starts it, and Start() leaves it running. Elapsed is raised on a
        /// thread-pool thread, so the handler must not touch UI state directly.
        /// </summary>
        public void StartKeepAwakeTimer()
        {
            try
            {
                GlobalObjects.AppLogger.WriteLogVerbose(ServicesStrings.WLE_13);
                keepAwakeTimer = new System.Timers.Timer { Enabled = true, Interval = 10000 };
                keepAwakeTimer.Elapsed += new ElapsedEventHandler(DriverClassLibrary_TimerElapsed);
                keepAwakeTimer.Start();
                GlobalObjects.AppLogger.WriteLogVerbose(ServicesStrings.WLE_14);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(ServicesStrings.WLE_15, ex);
            }
        }

        public void StopKeepAwakeTimer()
        {
            try
            {
                GlobalObjects.AppLogger.WriteLogVerbose(ServicesStrings.WLE_16);
                // A timer that was never started, or was already stopped, only logs a message.
                // Setting the field to null lets a later StartKeepAwakeTimer create a fresh timer.
                if (keepAwakeTimer != null)
                {
                    keepAwakeTimer.Stop();

                    keepAwakeTimer.Dispose();

                    keepAwakeTimer = null;

                    GlobalObjects.AppLogger.WriteLogVerbose(ServicesStrings.WLE_17);
                }
                else
                   GlobalObjects.AppLogger.WriteLogVerbose(ServicesStrings.WLE_19);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(ServicesStrings.WLE_20, ex);
            }
        }

        System.Timers.Timer keepAwakeTimer;
        // Get the icon so we can use it later..
        private Icon GetDeviceIcon(ref Guid deviceClassGuid)
        {
            try
            {
                Icon ret_Icon = null;

                IntPtr hIcon;
                int picon;
                if (SetupAPIDriver.SetupDiLoadClassIcon(ref deviceClassGuid, out hIcon, out picon) != 0)
                {
                    ret_Icon = Icon.FromHandle(hIcon);
                }
                return ret_Icon;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(String.Format(ServicesStrings.WLE_21, deviceClassGuid.ToString()), ex);
                throw;
            }

        }

        // Helper function to get registry property as string.
        private String GetRegistryProperty(IntPtr PnPHandle, ref SetupAPIDriver.SP_DEVINFO_DATA DeviceInfoData, SetupAPIDriver.RegPropertyType Property)
        {
            int DataType = 0;
            int bufferSize = 1024;
            SetupAPIDriver.DATA_BUFFER bufferData = new SetupAPIDriver.DATA_BUFFER();
            SetupAPIDriver.SetupDiGetDeviceRegistryProperty(PnPHandle, ref DeviceInfoData, Property, IntPtr.Zero, ref bufferData, bufferSize, DataType);
            Marshal.GetLastWin32Error();
            return bufferData.Buffer;
        }
        /// <summary>
        /// Removes every character that Path.GetInvalidFileNameChars lists. For example, "Hub:
        /// USB/2?" becomes "Hub USB2". If IsValidFileName still rejects the result, the DRV_BT_L
        /// string and the driver id are appended so the name stays tied to that driver.
        /// </summary>
        private static string RemoveSpecialChar(string fileName, string DriverId)
        {
            string cleanFileName = Path.GetInvalidFileNameChars().Aggregate(fileName, (current, c) => current.Replace(c.ToString(), string.Empty));
            if (!IsValidFileName(cleanFileName))
            {
                cleanFileName = cleanFileName + ServicesStrings.DRV_BT_L + DriverId;
            }

            return cleanFileName;
        }
        /// <summary>
        /// Reads the cached logo and model image names from the registry. A web lookup runs only
        /// when the logo is empty or the cached image file is not on disk. Both the success path
        /// and the fallback path end by invoking cdv. The single | evaluates both operands, which
        /// does no harm here.
        /// </summary>
        public void GetSetSystemImage()
        {
            SystemManufacturerLogo = GlobalObjects.GetCommonRegValue(ServicesStrings.VendorName, string.Empty);
            SystemImage = GlobalObjects.GetCommonRegValue(ServicesStrings.SystemImageName, string.Empty);
            bool reCheckDownload = true;
            if(!string.IsNullOrEmpty(SystemImage) && File.Exists(GlobalObjects.GetBoardManufactureAviPath(SystemImage)))
            {
                reCheckDownload = false;
            }
            if (string.IsNullOrEmpty(SystemManufacturerLogo) | reCheckDownload)
            {
                try
                {
                    SystemInfoViewModel systemInfo = new SystemInfoViewModel();
                    systemInfo.SystemType = GlobalObjects.oHardwareDetails.systemType;
                    systemInfo.BoardManufacturer = GlobalObjects.oHardwareDetails.motherboardDetails.BoardMaker;
                    systemInfo.BoardProductID = GlobalObjects.oHardwareDetails.motherboardDetails.BoardProductId;
                    systemInfo.BoardDetail = GlobalObjects.oHardwareDetails.motherboardDetails.BoardDetails;

                    // The service address is the configured base URL with the action path
                    // appended.
                    string systemImageUrl = GlobalObjects.GetKeyFromConfig<string>(ServicesStrings.DisplayManufacturerUrl) + ServicesStrings.DisplayManufacturerAction;

                    
                    ServiceReturnCode returnCode;
                    NetHelper request = new NetHelper();
                    GlobalObjects.AppLogger.WriteLogVerbose(ServicesStrings.GherImaging);
                    var systemDetail = request.PostDataToWeb<SystemInfoViewModel, SystemImageViewModel>(systemImageUrl, systemInfo, out returnCode);
                    GlobalObjects.AppLogger.WriteLogVerbose(ServicesStrings.GherImagingComplete);
                    if (returnCode == ServiceReturnCode.Success)
                    {
                        // A null reply on success falls back to the default logo and image. A
                        // reply with a null Logo throws; the catch handles it and the default
                        // values are used.
                        SystemManufacturerLogo = systemDetail != null ? systemDetail.Logo.Replace(ServicesStrings.LocalServiceUrlDefault, ServicesStrings.BitdriverServiceUrl) : ServicesStrings.DefaultValue;
                        if (systemDetail != null) SystemImage = systemDetail.Model; else SetDefaultSystemImage();
                        // DownloadVendorImages may replace SystemImage with the full local path,
                        // so the value saved to the registry below is the path once the download
                        // succeeds.
                        if (systemDetail != null) DownloadVendorImages(GlobalObjects.GetKeyFromConfig<string>(ServicesStrings.ImagesBaseUrl) +systemDetail.Model);
                        GlobalObjects.SetCommonRegValue(ServicesStrings.VendorName, SystemManufacturerLogo, RegistryValueKind.String);
                        GlobalObjects.SetCommonRegValue(ServicesStrings.SystemImageName, SystemImage, RegistryValueKind.String);
                        // Returns early so the default values written below do not overwrite the
                        // values fetched from the service.
                        cdv.Invoke();
                        return;
                    }
                    else
                        GlobalObjects.AppLogger.WriteLogVerbose(ServicesStrings.VINST, returnCode);
                }
                catch (Exception ex)
                {
                    GlobalObjects.AppLogger.LogException(ServicesStrings.Vender_info, ex);
                }
                // Reached after a non-success return code or an exception. The default values are
                // stored in the registry, so the next call repeats the web lookup only if the
                // image file check still fails.
                SystemManufacturerLogo = ServicesStrings.DefaultValue;
                SetDefaultSystemImage();
                GlobalObjects.SetCommonRegValue(ServicesStrings.VendorName, SystemManufacturerLogo, RegistryValueKind.String);
                GlobalObjects.SetCommonRegValue(ServicesStrings.SystemImageName, SystemImage, RegistryValueKind.String);
            }

            cdv.Invoke();

        }

        /// <summary>
        /// Callback invoked when GetSetSystemImage finishes, whether the web lookup succeeded or
        /// fell back.
        /// </summary>
        private ImageDownloadComplete cdv;
        public DownloadManager fileDownloader;
        /// <summary>
        /// Saves the image under the user's app-data folder, named after the model returned by the
        /// service. A path that resolves outside that folder, or a failed download, switches to the
        /// default image instead.
        /// </summary>
        void DownloadVendorImages(string url)
        {
            string userAppData = GlobalObjects.GetUserAppData();
            string localSavePath = Path.Combine(userAppData, SystemImage);
            // Path.Combine returns SystemImage unchanged when it is rooted, and ".." segments can
            // climb out of the folder, so the resolved path is checked before downloading.
            if (!IsInsideFolder(userAppData, localSavePath))
            {
                SetDefaultSystemImage();
                return;
            }
            cUpgrade obj = new cUpgrade
            {
                LocalSavePath = localSavePath,
                UpgradeUrl = url
            };
            fileDownloader = new DownloadManager();
            var resultVendorImagesDownload = fileDownloader.DownloadResumableFile(obj, false, false, false);
            if (resultVendorImagesDownload != eDownloadStatus.Success)
            {
                SetDefaultSystemImage();
                return;
            }
            
            SystemImage = obj.LocalSavePath;
        }

        /// <summary>
        /// Both paths are made absolute and compared without regard to case. A separator is added
        /// to the root so that a sibling folder does not match. Example: with base "C:\Data", the
        /// root becomes "C:\Data\"; "C:\Data\a.png" is inside, while "C:\Data2\a.png" and
        /// "C:\Data\..\x.png" (which resolves to "C:\x.png") are not.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string path)
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
        
    }
}
