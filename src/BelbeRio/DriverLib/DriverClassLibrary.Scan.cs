/*
 * Builds the list of installed device drivers through SetupAPI enumeration and registry reads,
 * then merges it with update data and the user's ignore choices. ScanDrivers walks every device in
 * a device information set and records the installed INF, date, version, publisher, rank,
 * signature and hardware IDs of each kept device. It then asks GetLatestDrivers and
 * GetLatestComponents for available updates and copies ignore, exclusion and prior-update state
 * from the old DriverList and ComponentList onto the fresh lists. Finally it saves both lists and
 * reports progress stages to the optional BackgroundWorker, while a keep-awake timer runs for the
 * whole scan.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using BelbeRio.Utility;
using BelbeRio.Base;

namespace BelbeRio.DriverLib
{
    public partial class DriverClassLibrary
    {
        /// <summary>
        /// Runs the full scan on the calling thread; workerThread may be null, in which case every
        /// progress and cancellation step is skipped. The method returns null when the device
        /// information set cannot be opened, and otherwise returns the DriverList field, which
        /// holds the new scan only if the driver fetch succeeded and the previous list in every
        /// other case, cancellation included.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<DriverInformation> ScanDrivers(ref BackgroundWorker workerThread)
        {
            // Starts as Error so the final progress report carries Error unless GetLatestDrivers
            // actually ran and returned a code.
            ServiceReturnCode driverServiceReturnCode = ServiceReturnCode.Error;
            // Set only by the cancellation check; once true, the driver and component merge and
            // both saves are skipped.
            bool workerCancelled = false;
            try
            {
                //START wake
                StartKeepAwakeTimer();
                // Runs after the keep-awake timer has started; the matching StopKeepAwakeTimer
                // call sits in the finally block so it runs on every exit, including the early
                // null return.
                initvars();
                // Doubles as the SetupAPI member index and as the DriverId given to kept devices;
                // it is incremented on every pass, even when a device throws, so one bad device
                // does not stall the loop.
                int driverId = 0;
                // Counts only devices added to the list; it feeds the progress count, not the
                // enumeration.
                int driverCounter = 0;
                List<DriverInformation> InstalledDriverList = new List<DriverInformation>();

                GlobalObjects.AppLogger.WriteLogVerbose("Searching for installed software driver list...");

                if (workerThread != null)
                {
                    BackgroundThreadReportProgressBegin();
                }

                // ShowAllDrivers chooses the device set: 0 limits it to devices that are present
                // in the current hardware profile, and any other value lists every device of every
                // class, including ones not currently attached.
                int showDriver = GlobalObjects.GetKeyFromConfig<int>("ShowAllDrivers");

                SetupAPIDriver.ClassDevsFlags enumFlag = SetupAPIDriver.ClassDevsFlags.DIGCF_ALLCLASSES;
                if (showDriver == 0)
                {
                    enumFlag = enumFlag | SetupAPIDriver.ClassDevsFlags.DIGCF_PRESENT | SetupAPIDriver.ClassDevsFlags.DIGCF_PROFILE;
                }
                // An empty class GUID; with the all-classes flag set the class filter is not used,
                // so a zero GUID here does not restrict the set.
                Guid guid = new Guid();

                IntPtr handle = SetupAPIDriver.SetupDiGetClassDevs(ref guid, IntPtr.Zero, IntPtr.Zero, enumFlag);

                // The invalid-handle value; returning from inside the try still runs the finally
                // block, but the completion report at the end of the method is not reached on this
                // path.
                if (handle.ToInt64() == -1L)
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("SetupDiGetClassDevs returns: {0}", (-1).ToString());
                    return null;
                }
                bool bContinue = true;
                do
                {
                    // Pause is polled every 250 ms, so a paused scan holds its place in the
                    // enumeration and resumes at the same driverId.
                    while (Pause)
                    {
                        Thread.Sleep(250);
                    }

                    // Supprt for Cancel
                    if (workerThread != null)
                    {
                        // Checked once per device, so a cancel takes effect before the next device
                        // is read; breaking here still reaches SetupDiDestroyDeviceInfoList after
                        // the loop.
                        if (workerThread.CancellationPending)
                        {
                            workerCancelled = true;
                            GlobalObjects.AppLogger.WriteLogVerbose("The Driver Scan USER CANCEL EVENT");
                            workerThread.CancelAsync();
                            break;
                        }
                    }

                    //query the information
                    try
                    {
                        // Each SetupAPI structure gets its cbSize from its marshaled size before
                        // use, because the native calls check that field to recognise the
                        // structure layout.
                        SetupAPIDriver.SP_DEVINFO_DATA diData = new SetupAPIDriver.SP_DEVINFO_DATA();
                        diData.cbSize = (uint)Marshal.SizeOf(diData);

                        SetupAPIDriver.SP_ALTPLATFORM_INFO_V2 platformInfo = new SetupAPIDriver.SP_ALTPLATFORM_INFO_V2();
                        platformInfo.cbSize = Marshal.SizeOf(platformInfo);

                        SetupAPIDriver.SP_INF_SIGNER_INFO signerInfo = new SetupAPIDriver.SP_INF_SIGNER_INFO();
                        signerInfo.cbSize = Marshal.SizeOf(signerInfo);

                        // Fetches the device at index driverId; the loop ends on the first index
                        // where this does not return 1, through the else branch.
                        IntPtr ret = SetupAPIDriver.SetupDiEnumDeviceInfo(handle, driverId, ref diData);
                        if (ret.ToInt32() == 1)
                        {
                            StringBuilder sb = new StringBuilder(260);
                            int requiredSize = 0;

                            // The return value is not checked; if the call fails, sb stays empty
                            // and the category later falls back to the localized unknown-category
                            // name.
                            ret = SetupAPIDriver.SetupDiGetClassDescription(ref diData.ClassGuid, sb, 260u, ref requiredSize);
                            string categoryName = sb.ToString();
                            // Devices whose class description contains the
                            // UnknownDeviceCategoryName value are skipped entirely and never reach
                            // the list.
                            if (!categoryName.ToString().Contains(BelbeRio.Base.GlobalObjects.UnknownDeviceCategoryName))
                            {
                                DriverInformation driverItem = new DriverInformation();

                                // The driver key is a path below ClassRegistryStore; it is used
                                // later both to read registry values and to decide whether the
                                // registry fallback can run.
                                driverItem.DriverKey = GetRegistryProperty(handle, ref diData, SetupAPIDriver.RegPropertyType.SPDRP_DRIVER);
                                // Name fallback chain: friendly name, then device description,
                                // then the localized unknown-device string, so DriverName is never
                                // empty after this block.
                                driverItem.DriverName = GetRegistryProperty(handle, ref diData, SetupAPIDriver.RegPropertyType.SPDRP_FRIENDLYNAME);
                                if (String.IsNullOrEmpty(driverItem.DriverName))
                                {
                                    driverItem.DriverName = GetRegistryProperty(handle, ref diData, SetupAPIDriver.RegPropertyType.SPDRP_DEVICEDESC);
                                }
                                if (String.IsNullOrEmpty(driverItem.DriverName))
                                {
                                    driverItem.DriverName = BelbeRio.Base.StringLoader.GetString(BelbeRio.Base.GlobalObjects.UnknownDeviceDescription);
                                }
                                int reqSize = 256;
                                int currSize = 0;

                                StringBuilder bufferPnpId = new StringBuilder(reqSize);
                                // Reads the device instance ID into a 256-character buffer; it
                                // later serves as the key below PnPRegistryStore and as the
                                // InstallId used to match entries across scans.
                                SetupAPIDriver.SetupDiGetDeviceInstanceId(handle, ref diData, bufferPnpId, reqSize, out currSize);

                                driverItem.InstallId = bufferPnpId.ToString();
                                driverItem.ClassGUID = GetRegistryProperty(handle, ref diData, SetupAPIDriver.RegPropertyType.SPDRP_CLASSGUID);

                                driverItem.CategoryName = categoryName;
                                if (String.IsNullOrEmpty(driverItem.CategoryName))
                                {
                                    driverItem.CategoryName = BelbeRio.Base.StringLoader.GetString(BelbeRio.Base.GlobalObjects.UnknownDeviceCategoryName);
                                }

                                uint nIsConnectedStatus = 0;
                                uint ulStatus;
                                // Only the no-such-devinst result marks a device as disconnected;
                                // success or any other return code counts as connected.
                                driverItem.IsConnected = SetupAPIDriver.CM_Get_DevNode_Status(out ulStatus, out nIsConnectedStatus, diData.DevInst, 0) == CR_NO_SUCH_DEVINST ? false : true;
                                // Stores the second out value of the status call as nodeStatus,
                                // whatever the call returned.
                                driverItem.nodeStatus = (int)nIsConnectedStatus;

                                // Driver installed classes
                                bool driverOutdated = false;
                                GlobalObjects.AppLogger.WriteLogVerbose("Find driver for: {0}", driverItem.DriverName);

                                // Builds the driver list of type 2 for this device; the same type
                                // value is used in the enumeration and in the destroy call, and
                                // they must agree.
                                if (SetupAPIDriver.SetupDiBuildDriverInfoList(handle, ref diData, 2))
                                {
                                    SetupAPIDriver.SP_DRVINFO_DATA drvInfo = new SetupAPIDriver.SP_DRVINFO_DATA();

                                    drvInfo.cbSize = Marshal.SizeOf(drvInfo);
                                    bool installedVersionFound = false;

                                    // Enumerates driver entries by index until
                                    // SetupDiEnumDriverInfo returns false; any entry at all sets
                                    // installedVersionFound and rules out the registry fallback
                                    // below.
                                    for (int j = 0; SetupAPIDriver.SetupDiEnumDriverInfo(handle, ref diData, 2, j, ref drvInfo); j++)
                                    {
                                        installedVersionFound = true;
                                        SetupAPIDriver.SP_DRVINFO_DETAIL_DATA drvDetail = new SetupAPIDriver.SP_DRVINFO_DETAIL_DATA();
                                        drvDetail.cbSize = Marshal.SizeOf(drvDetail);

                                        IntPtr pRes = new IntPtr(0);
                                        // Fills the detail structure; pRes receives the size the
                                        // call reports and is reused by the alternate call below.
                                        SetupAPIDriver.SetupDiGetDriverInfoDetail(handle, ref diData, ref drvInfo, ref drvDetail, drvDetail.cbSize, ref pRes);

                                        string drvDescription = drvDetail.DrvDescription;
                                        string inf = drvDetail.InfFileName;
                                        string sec = drvDetail.SectionName;

                                        // An empty INF name after the first detail call triggers a
                                        // retry with the alternate structure layout, whose
                                        // description, INF and section then replace the first
                                        // results.
                                        if (inf == String.Empty)
                                        {
                                            SetupAPIDriver.SP_DRVINFO_DETAIL_DATA_XP drvDetailXP = new SetupAPIDriver.SP_DRVINFO_DETAIL_DATA_XP();
                                            drvDetailXP.cbSize = Marshal.SizeOf(drvDetailXP);

                                            SetupAPIDriver.SetupDiGetDriverInfoDetailXP(handle, ref diData, ref drvInfo, ref drvDetailXP, drvDetailXP.cbSize, ref pRes);
                                            drvDescription = drvDetailXP.DrvDescription;
                                            inf = drvDetailXP.InfFileName;
                                            sec = drvDetailXP.SectionName;
                                        }

                                        // The first entry (j == 0) is always considered; later
                                        // entries are only used when their description equals the
                                        // device name, ignoring case.
                                        if (j <= 0 || string.Compare(driverItem.DriverName, drvDescription, true) == 0)
                                        {
                                            // Entries whose INF file does not exist on disk are
                                            // skipped, so a device with only such entries ends up
                                            // with no installed data from this loop.
                                            if (File.Exists(inf))
                                            {
                                                string keyPath = Path.Combine(GlobalObjects.ClassRegistryStore, driverItem.DriverKey);
                                                object regInfValue = Registry.GetValue(keyPath, GlobalObjects.DriverInfPath, null);
                                                if (regInfValue != null)
                                                {
                                                    string regInfValueStr = regInfValue.ToString();
                                                    // When the registry names a different INF, the path
                                                    // is rebuilt from the INF directory; for example an
                                                    // enumerated path ending in a repository copy with a
                                                    // registry value of oem12.inf becomes the INF
                                                    // directory joined with oem12.inf.
                                                    if (!inf.Contains(regInfValueStr))
                                                    {
                                                        inf = Path.Combine(driverHelper.GetDirectoryPath((int)SetupAPIDriver.DIRID.DIRID_INF), regInfValueStr);
                                                    }
                                                }
                                                string MyDriverDesc = string.Empty;
                                                DateTime driverDate;
                                                object dateValue = Registry.GetValue(keyPath, GlobalObjects.DriverDateValue, null);
                                                if (dateValue != null)
                                                {
                                                    // A registry date is parsed with the short pattern
                                                    // from DateTimeShortFormatYMD; without a registry
                                                    // value, the date and description are read from the
                                                    // INF file itself.
                                                    driverDate = Convert.ToDateTime(dateValue, new System.Globalization.DateTimeFormatInfo() { ShortDatePattern = GlobalObjects.DateTimeShortFormatYMD });
                                                }
                                                else
                                                {
                                                    driverDate = InfParser.InfFileParser.GetInfDateVer(inf, ref MyDriverDesc);
                                                }

                                                // The registry version string wins; otherwise the
                                                // packed DriverVersion from the driver entry is
                                                // turned into a version by the helper.
                                                string driverVersion = string.Empty;
                                                object driverVersionValue = Registry.GetValue(keyPath, GlobalObjects.DriverVersionValue, null);
                                                if (driverVersionValue != null)
                                                {
                                                    driverVersion = driverVersionValue.ToString();
                                                }
                                                else
                                                {
                                                    driverVersion = driverHelper.GetVersion(drvInfo.DriverVersion).ToString();
                                                }
                                                // Keeps the newest entry: an entry replaces the
                                                // recorded one when its date is equal or later, so
                                                // on equal dates the later-enumerated entry wins.
                                                if (driverItem.InstalledDate <= driverDate)
                                                {
                                                    driverItem.InstalledDate = driverDate;
                                                    driverItem.InstalledVersion = driverVersion;
                                                    driverItem.InstalledInf = inf;
                                                    driverItem.InstalledInfSection = sec;
                                                    object InstalledPublisherValue = Registry.GetValue(keyPath, GlobalObjects.DriverPublisherNode1, null);
                                                    if (InstalledPublisherValue != null)
                                                    {
                                                        driverItem.InstalledPublisher = InstalledPublisherValue.ToString();
                                                    }
                                                    else
                                                    {
                                                        driverItem.InstalledPublisher = drvInfo.ProviderName;
                                                    }
                                                    // Both ID lists are cleared first so that a newer
                                                    // entry replaces the IDs of an older one instead of
                                                    // adding to them.
                                                    driverItem.HardwareIds.Clear();
                                                    driverItem.CompatibleIds.Clear();
                                                    string keyPnPPath = Path.Combine(GlobalObjects.PnPRegistryStore, driverItem.InstallId);
                                                    if ((Registry.GetValue(keyPnPPath, GlobalObjects.DriverHardwareID, null)) != null)
                                                    {
                                                        // Multi-string registry values come back as string
                                                        // arrays; a value of another type makes this cast
                                                        // throw, which is caught per device and drops that
                                                        // device.
                                                        driverItem.HardwareIds.AddRange((string[])Registry.GetValue(keyPnPPath, GlobalObjects.DriverHardwareID, null));
                                                    }

                                                    if ((Registry.GetValue(keyPnPPath, GlobalObjects.DriverCompatibleID, null)) != null)
                                                    {
                                                        driverItem.CompatibleIds.AddRange((string[])Registry.GetValue(keyPnPPath, GlobalObjects.DriverCompatibleID, null));
                                                    }

                                                    SetupAPIDriver.SP_DRVINSTALL_PARAMS drvParams = new SetupAPIDriver.SP_DRVINSTALL_PARAMS();
                                                    drvParams.cbSize = Marshal.SizeOf(drvParams);
                                                    SetupAPIDriver.SetupDiGetDriverInstallParams(handle, ref diData, ref drvInfo, ref drvParams);
                                                    // The rank is formatted as 16 hex digits and only
                                                    // the last six are kept; for example a rank of
                                                    // 0x00FF0001 becomes 0000000000FF0001 and then
                                                    // FF0001.
                                                    driverItem.InstalledRank = drvParams.Rank.ToString("X16");
                                                    if (driverItem.InstalledRank.Length > 6)
                                                    {
                                                        driverItem.InstalledRank = driverItem.InstalledRank.Substring(driverItem.InstalledRank.Length - 6);
                                                    }
                                                    // When SetupVerifyInfFile succeeds, the driver
                                                    // counts as signed only if a digital signer name
                                                    // came back; when it fails, the DNF_INF_IS_SIGNED
                                                    // bit of the install flags decides instead.
                                                    driverItem.IsInstalledSigned = SetupAPIDriver.SetupVerifyInfFile(inf, ref platformInfo, ref signerInfo) == true ? string.IsNullOrEmpty(signerInfo.DigitalSigner) ? false : true : (drvParams.Flags & DNF_INF_IS_SIGNED) != 0;
                                                    driverOutdated = true;
                                                }
                                            }
                                        }
                                    }

                                    // Registry fallback for a device that has a driver key but
                                    // produced no driver entries: each value is read
                                    // independently, so any missing value leaves its field
                                    // untouched.
                                    if (!installedVersionFound && !String.IsNullOrEmpty(driverItem.DriverKey))
                                    {
                                        GlobalObjects.AppLogger.WriteLogVerbose("SetupDiEnumDriverInfo fail and use registry.");
                                        GlobalObjects.AppLogger.WriteLogVerbose("Driver Installed Version Not Found: {0}", driverItem.DriverKey);

                                        string keyPath = Path.Combine(GlobalObjects.ClassRegistryStore, driverItem.DriverKey);
                                        object dateValue = Registry.GetValue(keyPath, GlobalObjects.DriverDateValue, null);
                                        if (dateValue != null)
                                        {
                                            driverItem.InstalledDate = Convert.ToDateTime(dateValue, new System.Globalization.DateTimeFormatInfo() { ShortDatePattern = GlobalObjects.DateTimeShortFormatYMD });
                                        }
                                        object driverVersionValue = Registry.GetValue(keyPath, GlobalObjects.DriverVersionValue, null);
                                        if (driverVersionValue != null)
                                        {
                                            driverItem.InstalledVersion = driverVersionValue.ToString();
                                        }
                                        object driverInfValue = Registry.GetValue(keyPath, GlobalObjects.DriverInfPath, null);
                                        if (driverInfValue != null)
                                        {
                                            driverItem.InstalledInf = Path.Combine(driverHelper.GetDirectoryPath((int)SetupAPIDriver.DIRID.DIRID_INF), driverInfValue.ToString());
                                        }
                                        // If the booting value exists, it replaces the
                                        // InstalledVersion read a few lines above.
                                        object driverBootingValue = Registry.GetValue(keyPath, GlobalObjects.DriverBootingValue, null);
                                        if (driverBootingValue != null)
                                        {
                                            driverItem.InstalledVersion = driverBootingValue.ToString();
                                        }
                                        object driverPublisherValue = Registry.GetValue(keyPath, GlobalObjects.DriverPublisherNode1, null);
                                        if (driverPublisherValue != null)
                                        {
                                            driverItem.InstalledPublisher = driverPublisherValue.ToString();
                                        }
                                        // Signature is decided only by the signer name; the return
                                        // value of the verify call is not used on this path.
                                        SetupAPIDriver.SetupVerifyInfFile(driverItem.InstalledInf, ref platformInfo, ref signerInfo);
                                        driverItem.IsInstalledSigned = string.IsNullOrEmpty(signerInfo.DigitalSigner) ? false : true;

                                        string keyPnPPath = Path.Combine(GlobalObjects.PnPRegistryStore, driverItem.InstallId);
                                        driverItem.HardwareIds.Clear();
                                        if ((Registry.GetValue(keyPnPPath, GlobalObjects.DriverHardwareID, null)) != null)
                                        {
                                            driverItem.HardwareIds.AddRange((string[])Registry.GetValue(keyPnPPath, GlobalObjects.DriverHardwareID, null));
                                        }
                                        driverItem.CompatibleIds.Clear();
                                        if ((Registry.GetValue(keyPnPPath, GlobalObjects.DriverCompatibleID, null)) != null)
                                        {
                                            driverItem.CompatibleIds.AddRange((string[])Registry.GetValue(keyPnPPath, GlobalObjects.DriverCompatibleID, null));
                                        }
                                        driverOutdated = true;
                                    }
                                }

                                // When neither pass found registry IDs, the SetupAPI hardware ID
                                // property is added as a single string entry, and only if it is
                                // not empty.
                                if (driverItem.HardwareIds.Count == 0)
                                {
                                    string hardwareIds = GetRegistryProperty(handle, ref diData, SetupAPIDriver.RegPropertyType.SPDRP_HARDWAREID);
                                    if (hardwareIds != String.Empty)
                                    {
                                        driverItem.HardwareIds.Add(hardwareIds);
                                    }
                                }

                                if (driverItem.CompatibleIds.Count == 0)
                                {
                                    string compatIds = GetRegistryProperty(handle, ref diData, SetupAPIDriver.RegPropertyType.SPDRP_COMPATIBLEIDS);
                                    if (compatIds != String.Empty)
                                    {
                                        driverItem.CompatibleIds.Add(compatIds);
                                    }
                                }

                                // For a device in the unknown category with no driver data but
                                // some hardware IDs, the PnP registry IDs are appended to what is
                                // already there and the device is marked for inclusion.
                                if (driverItem.CategoryName == BelbeRio.Base.StringLoader.GetString(BelbeRio.Base.GlobalObjects.UnknownDeviceCategoryName) && !driverOutdated
                                    && driverItem.HardwareIds.Count > 0)
                                {
                                    string keyPnPPath = Path.Combine(GlobalObjects.PnPRegistryStore, driverItem.InstallId);
                                    if ((Registry.GetValue(keyPnPPath, GlobalObjects.DriverHardwareID, null)) != null)
                                    {
                                        driverItem.HardwareIds.AddRange((string[])Registry.GetValue(keyPnPPath, GlobalObjects.DriverHardwareID, null));
                                    }
                                    if ((Registry.GetValue(keyPnPPath, GlobalObjects.DriverCompatibleID, null)) != null)
                                    {
                                        driverItem.CompatibleIds.AddRange((string[])Registry.GetValue(keyPnPPath, GlobalObjects.DriverCompatibleID, null));
                                    }
                                    driverOutdated = true;
                                }

                                // A device is added only if it collected driver data and
                                // DriverDuplicate returns -1 for it; its DriverId is the
                                // enumeration index, so ids skip over dropped devices, for example
                                // indexes 0, 1, 3 and 4 when device 2 was skipped.
                                if (driverOutdated && DriverDuplicate(InstalledDriverList, driverItem) == -1)
                                {
                                    driverItem.DriverId = driverId;
                                    InstalledDriverList.Add(driverItem);
                                    if (workerThread != null)
                                    {
                                        // Progress reports the running count of added devices
                                        // against DriverList.Count, the list held before this scan
                                        // replaces it.
                                        BackgroundThreadReportProgressState(++driverCounter, DriverList.Count, driverItem.DriverName, 0, true);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Reached on the first index past the last device; the driver list
                            // destroy call is made with the diData of that failed enumeration.
                            bContinue = false;
                            SetupAPIDriver.SetupDiDestroyDriverInfoList(handle, ref diData, 2);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception for one device is logged and the loop moves on to the next
                        // index, leaving that device out of the list.
                        GlobalObjects.AppLogger.LogException(GlobalObjects.EXCEPTION_MESSAGE, ex);
                    }

                    driverId++;
                }
                while (bContinue);
                // Runs after a normal end and after a cancel break alike, releasing the device
                // information set opened before the loop.
                SetupAPIDriver.SetupDiDestroyDeviceInfoList(handle);

                // driverId counts enumeration attempts; with five devices and no cancel, indexes 0
                // to 5 are tried, so 6 is logged.
                GlobalObjects.AppLogger.WriteLogVerbose("Searched: {0} installed drivers found.", driverId);

                List<ComponentInformation> copiedComponentList = new List<ComponentInformation>();
                // Ignored components' Id and Hash are captured before the fetch and before
                // ComponentList is replaced, because the old list is the only record of the user's
                // choices.
                List<Tuple<int, string>> excludedComponentList = ComponentList.Where(r => r.IsIgnored).Select(r => new Tuple<int, string>(r.Id, r.Hash)).ToList();
                // The component fetch runs even after a cancel; its result is only applied when
                // the scan was not cancelled.
                ServiceReturnCode componentServiceReturnCode = GetLatestComponents(ref copiedComponentList, ref workerThread);

                if (workerThread != null)
                {
                    // Reports stage 1 with the number of devices kept by the scan.
                    BackgroundThreadReportProgressState(0, InstalledDriverList.Count(), "", 1, true);
                }

                // After a cancel, nothing below runs: neither list is replaced or saved, and
                // DriverList keeps the previous scan.
                if (workerCancelled == false)
                {
                    try
                    {
                        // InstalledDriverList is passed by ref to be filled with available-update
                        // data; all merge steps below run only when this returns Success.
                        driverServiceReturnCode = GetLatestDrivers(ref InstalledDriverList, ref workerThread);

                        if (driverServiceReturnCode == ServiceReturnCode.Success)
                        {
                            List<DriverInformation> excludedDriverList = new List<DriverInformation>();
                            excludedDriverList = DriverList.Where(r => r.IsIgnored).ToList();

                            List<Tuple<string, DateTime, DateTime>> updatedDriverList = new List<Tuple<string, DateTime, DateTime>>();
                            List<Tuple<string, string>> excludedIdList = new List<Tuple<string, string>>();
                            excludedIdList = DriverList.Where(r => r.IsIgnored).Select(r => new Tuple<string, string>(r.InstallId, r.Md5)).ToList();
                            // Keeps the install ID, AvailableDate and LastUpdateDate of drivers
                            // that were current and had been updated before.
                            updatedDriverList = DriverList.Where(r => !r.IsOutdated && r.LastUpdateDate != DateTime.MinValue).Select(r => new Tuple<string, DateTime, DateTime>(r.InstallId, r.AvailableDate, r.LastUpdateDate)).ToList();

                            DriverList = InstalledDriverList;
                            foreach (var ignoredDriver in excludedDriverList)
                            {
                                // Matching is by InstallId; an ignored driver whose device no
                                // longer appears in the new scan is dropped.
                                var driverItem = DriverList.FirstOrDefault(r => r.InstallId == ignoredDriver.InstallId);
                                if (driverItem != null)
                                {
                                    driverItem.IsIgnored = true;
                                    driverItem.AvailableDate = ignoredDriver.AvailableDate;
                                    driverItem.AvailableVersion = ignoredDriver.AvailableVersion;
                                    driverItem.AvailablePublisher = ignoredDriver.AvailablePublisher;
                                    driverItem.AvailableInf = ignoredDriver.AvailableInf;
                                    driverItem.AvailableCatFile = ignoredDriver.AvailableCatFile;
                                    driverItem.AvailableRank = ignoredDriver.AvailableRank;
                                    driverItem.AvailableHardwareId = ignoredDriver.AvailableHardwareId;
                                    driverItem.Url = ignoredDriver.Url;
                                    driverItem.Md5 = ignoredDriver.Md5;
                                    // Recomputed from the ignored entry's own dates; an available
                                    // date 30 days after the installed date gives an AgeDifference
                                    // of 30 days.
                                    driverItem.AgeDifference = ignoredDriver.AvailableDate - ignoredDriver.InstalledDate;
                                    driverItem.IsOutdated = ignoredDriver.IsOutdated;
                                    driverItem.bTrustedPublisher = ignoredDriver.bTrustedPublisher;
                                    driverItem.LastUpdateDate = ignoredDriver.LastUpdateDate;
                                }
                            }
                            foreach (var excludedId in excludedIdList)
                            {
                                GlobalObjects.AppLogger.WriteLogVerbose("Ignored: excludedIdList: {0}", excludedIdList.Count);
                                var driverItem = DriverList.FirstOrDefault(r => r.InstallId == excludedId.Item1);
                                if (driverItem != null)
                                {
                                    GlobalObjects.AppLogger.WriteLogVerbose("Md5 Hit: driverItem.DriverName {0}", driverItem.DriverName);
                                    GlobalObjects.AppLogger.WriteLogVerbose("Md5 Hit: driverItem.InstallId {0}", driverItem.InstallId);
                                    // A hash matches if equal ignoring case, or if the new entry
                                    // has no hash while the old one had; for example an empty new
                                    // Md5 against an old non-empty value still sets ExcludedMd5.
                                    if (string.Compare(driverItem.Md5, excludedId.Item2, true) == 0
                                        || (String.IsNullOrEmpty(driverItem.Md5) && !String.IsNullOrEmpty(excludedId.Item2)))
                                    {
                                        driverItem.ExcludedMd5 = excludedId.Item2;
                                        GlobalObjects.AppLogger.WriteLogVerbose("Excluded: driverItem.match");
                                    }
                                }
                            }

                            // All is used only to visit every item, since the lambda always
                            // returns true; the sort order does not change the outcome because
                            // each item is updated on its own.
                            DriverList.OrderByDescending(r => r.AgeDifference).ThenBy(r => r.DriverName).All(driverItem =>
                            {
                                // Every branch writes back the value read here, so IsOutdated is
                                // unchanged and the branches only choose OutdateDetection.
                                bool isDriverItemOutdated = driverItem.IsOutdated;
                                if (!isDriverItemOutdated)
                                {
                                    driverItem.IsOutdated = isDriverItemOutdated;
                                    driverItem.OutdateDetection = OutdateDetection.NormalCategory;
                                }
                                else if (driverItem.CategoryName == StringLoader.GetString(GlobalObjects.MouseCategoryName) && driverItem.DriverName.Contains("Pointing Device"))
                                {
                                    if (GlobalObjects.AvailableSusbscription.IsSubscribed)
                                    {
                                        driverItem.IsOutdated = isDriverItemOutdated;
                                        driverItem.OutdateDetection = OutdateDetection.SpecialCategory;
                                    }
                                }
                                else if (driverItem.CategoryName == StringLoader.GetString(GlobalObjects.SoundCategoryName) &&
                                        (driverItem.DriverName.Contains("Realtek") || driverItem.DriverName.Contains("High Definition Audio") || driverItem.DriverName.Contains("Conexant")))
                                {
                                    if (GlobalObjects.AvailableSusbscription.IsSubscribed)
                                    {
                                        driverItem.IsOutdated = isDriverItemOutdated;
                                        driverItem.OutdateDetection = OutdateDetection.SpecialCategory;
                                    }
                                }
                                else if (driverItem.CategoryName == StringLoader.GetString(GlobalObjects.BluetoothCategoryName))
                                {
                                    if (GlobalObjects.AvailableSusbscription.IsSubscribed)
                                    {
                                        driverItem.IsOutdated = isDriverItemOutdated;
                                        driverItem.OutdateDetection = OutdateDetection.SpecialCategory;
                                    }
                                }
                                else
                                {
                                    driverItem.IsOutdated = isDriverItemOutdated;
                                    driverItem.OutdateDetection = OutdateDetection.NormalCategory;
                                }
                                return true;
                            });

                            // Runs after categorisation: each driver that was current and updated
                            // before gets its AvailableDate and LastUpdateDate back, has every
                            // other available field cleared and is marked not outdated.
                            foreach (var updatedId in updatedDriverList)
                            {
                                GlobalObjects.AppLogger.WriteLogVerbose("DriverList.Update: updatedDriverList");
                                var driverItem = DriverList.FirstOrDefault(r => r.InstallId == updatedId.Item1);
                                if (driverItem != null)
                                {
                                    driverItem.AvailableDate = updatedId.Item2;
                                    driverItem.AvailableVersion = null;
                                    driverItem.AvailablePublisher = null;
                                    driverItem.AvailableInf = null;
                                    driverItem.AvailableCatFile = null;
                                    driverItem.AvailableRank = null;
                                    driverItem.AvailableHardwareId = null;
                                    driverItem.Url = null;
                                    driverItem.Md5 = null;
                                    driverItem.AgeDifference = new TimeSpan(0L);
                                    driverItem.IsOutdated = false;
                                    driverItem.bTrustedPublisher = false;
                                    driverItem.LastUpdateDate = updatedId.Item3;
                                }
                            }
                            // All stops at the first item for which AddFoundDriver returns false,
                            // so any listable drivers after that item are not added.
                            DriverList.Where(IsListableDriver).All(AddFoundDriver);
                            GlobalObjects.AppLogger.WriteLogVerbose("Driver Scan All Done!");

                            //All Driver Info after driver check
                            SaveDriverList();
                            SaveDriverListForDebugOnly(GlobalObjects.DriverListTextFileName);

                            UpdateScanStausAfterScan();
                            RefreshScanResult = true;
                        }

                        // The component merge is independent of the driver result; a failed driver
                        // fetch does not block it.
                        if (componentServiceReturnCode == ServiceReturnCode.Success)
                        {
                            List<ComponentInformation> excludedComponentList1 = new List<ComponentInformation>();
                            excludedComponentList1 = ComponentList.Where(r => r.IsIgnored).ToList();
                            // The old list is snapshotted first because this assignment discards
                            // its ignore state.
                            ComponentList = copiedComponentList;
                            foreach (var ignoredDriver in excludedComponentList1)
                            {
                                var driverItem = ComponentList.FirstOrDefault(r => r.Id == ignoredDriver.Id);
                                if (driverItem != null)
                                {
                                    driverItem.IsIgnored = true;
                                    driverItem.AvailableVersion = ignoredDriver.AvailableVersion;
                                    driverItem.IsOutdated = ignoredDriver.IsOutdated;
                                    driverItem.LastUpdateDate = ignoredDriver.LastUpdateDate;
                                    driverItem.AvailableVersion = ignoredDriver.AvailableVersion;
                                    driverItem.Date = ignoredDriver.Date;
                                    driverItem.DisplayName = ignoredDriver.DisplayName;
                                    driverItem.Guid = ignoredDriver.Guid;
                                    driverItem.Icon = ignoredDriver.Icon;
                                    driverItem.Id = ignoredDriver.Id;
                                    driverItem.InstallCommandLine = ignoredDriver.InstallCommandLine;
                                    driverItem.InstallDate = ignoredDriver.InstallDate;
                                    driverItem.InstallPublisher = ignoredDriver.InstallPublisher;
                                    driverItem.InstallVersion = ignoredDriver.InstallVersion;
                                    driverItem.IsActive = ignoredDriver.IsActive;
                                    // Overrides the IsOutdated copied above: a component is
                                    // outdated whenever its Severity string differs from the name
                                    // of ComponentStatus.Updated.
                                    driverItem.IsOutdated = ignoredDriver.Severity != ComponentStatus.Updated.ToString() ? true : false;
                                    driverItem.IsOutdateItemComponentChecked = false;
                                    driverItem.Publisher = ignoredDriver.Publisher;
                                    driverItem.Severity = ignoredDriver.Severity;
                                    driverItem.Size = ignoredDriver.Size;
                                    driverItem.url = ignoredDriver.url;
                                    driverItem.Hash = ignoredDriver.Hash;
                                }
                            }
                            // Runs after the carry-over loop, so an ignored component whose hash
                            // matches ends with IsIgnored false, IsOutdated false and ExcludedMd5
                            // set.
                            foreach (var excludedId in excludedComponentList)
                            {
                                GlobalObjects.AppLogger.WriteLogVerbose("Ignored: excludedIdList: {0}", excludedComponentList.Count);
                                var driverItem = ComponentList.FirstOrDefault(r => r.Id == excludedId.Item1);
                                if (driverItem != null)
                                {
                                    GlobalObjects.AppLogger.WriteLogVerbose("Md5 Hit: driverItem.DisplayName {0}", driverItem.DisplayName);
                                    GlobalObjects.AppLogger.WriteLogVerbose("Md5 Hit: driverItem.Id {0}", driverItem.Id);
                                    if (string.Compare(driverItem.Hash, excludedId.Item2, true) == 0
                                        || (String.IsNullOrEmpty(driverItem.Hash) && !String.IsNullOrEmpty(excludedId.Item2)))
                                    {
                                        // The later assignments in this block write each field
                                        // back to itself, so the changes that take effect are
                                        // ExcludedMd5, IsIgnored, IsOutdated and
                                        // IsOutdateItemComponentChecked.
                                        driverItem.ExcludedMd5 = excludedId.Item2;
                                        driverItem.IsIgnored = false;
                                        driverItem.AvailableVersion = driverItem.AvailableVersion;
                                        driverItem.IsOutdated = false;
                                        driverItem.LastUpdateDate = driverItem.LastUpdateDate;
                                        driverItem.AvailableVersion = driverItem.AvailableVersion;
                                        driverItem.Date = driverItem.Date;
                                        driverItem.DisplayName = driverItem.DisplayName;
                                        driverItem.Guid = driverItem.Guid;
                                        driverItem.Icon = driverItem.Icon;
                                        driverItem.Id = driverItem.Id;
                                        driverItem.InstallCommandLine = driverItem.InstallCommandLine;
                                        driverItem.InstallDate = driverItem.InstallDate;
                                        driverItem.InstallPublisher = driverItem.InstallPublisher;
                                        driverItem.InstallVersion = driverItem.InstallVersion;
                                        driverItem.IsActive = driverItem.IsActive;
                                        driverItem.IsOutdateItemComponentChecked = false;
                                        driverItem.Publisher = driverItem.Publisher;
                                        driverItem.Severity = driverItem.Severity;
                                        driverItem.Size = driverItem.Size;
                                        driverItem.url = driverItem.url;
                                        driverItem.Hash = driverItem.Hash;
                                        GlobalObjects.AppLogger.WriteLogVerbose("Excluded: driverItem.match");
                                    }
                                }
                            }

                            if (workerThread != null)
                            {
                                // Adds 1.5 seconds before and after reporting stage 4, three
                                // seconds in all, only when a worker is present.
                                Thread.Sleep(1500);
                                BackgroundThreadReportProgressState(0, ComponentList.Count(), "", 4, false);
                                Thread.Sleep(1500);
                            }


                            // Only logs the fields of items whose Publisher equals one fixed
                            // string; it changes no state, and the sort only affects the order of
                            // the log lines.
                            ComponentList.OrderBy(r => r.DisplayName).All(driverItem =>
                            {
                                if (driverItem.Publisher == "Google")
                                {
                                    GlobalObjects.AppLogger.WriteLogVerbose("System.Linq.Google.driverItem.Publisher: {0}", driverItem.Publisher);
                                    GlobalObjects.AppLogger.WriteLogVerbose("System.Linq.Google.driverItem.DisplayName: {0}", driverItem.DisplayName);
                                    GlobalObjects.AppLogger.WriteLogVerbose("System.Linq.Google.driverItem.OutdateDetection: {0}", driverItem.OutdateDetection);
                                    GlobalObjects.AppLogger.WriteLogVerbose("System.Linq.Google.driverItem.DriversReplaceType: {0}", driverItem.DriversReplaceType);
                                    GlobalObjects.AppLogger.WriteLogVerbose("System.Linq.Google.driverItem.DriversDownloadType: {0}", driverItem.DriversDownloadType);
                                    GlobalObjects.AppLogger.WriteLogVerbose("System.Linq.Google.driverItem.Size: {0}", driverItem.Size);
                                    GlobalObjects.AppLogger.WriteLogVerbose("System.Linq.Google.driverItem.Id: {0}", driverItem.Id);
                                    GlobalObjects.AppLogger.WriteLogVerbose("System.Linq.Google.driverItem.ComponentId: {0}", driverItem.Id);
                                }
                                return true;
                            });
                            // All stops at the first component for which AddFoundComponent returns
                            // false, leaving the remaining components unadded.
                            ComponentList.All(AddFoundComponent);

                            if (workerThread != null)
                            {
                                Thread.Sleep(1500);
                                BackgroundThreadReportProgressState(0, ComponentList.Count(), "", 5, false);
                                Thread.Sleep(1500);
                            }

                            SaveComponentList();
                            UpdateScanStausAfterScan();

                            RefreshScanResult = true;
                        }
                        else if (componentServiceReturnCode == ServiceReturnCode.NoInternet && workerThread != null)
                        {
                            BackgroundThreadReportProgressState(0, ComponentList.Count(), "", -1, false);
                        }
                        // Both lists are saved whether or not either fetch succeeded; when a fetch
                        // failed, the previous list is written back unchanged.
                        SaveComponentList();

                        //All Driver Info after driver check
                        SaveDriverList();
                        SaveDriverListForDebugOnly(GlobalObjects.DriverListTextFileName);

                        UpdateScanStausAfterScan();
                        RefreshScanResult = true;
                    }
                    catch (Exception ex)
                    {
                        // An exception here is logged only, and any merge steps already done stay
                        // applied to DriverList and ComponentList.
                        GlobalObjects.AppLogger.LogException(GlobalObjects.EXCEPTION_MESSAGE, ex);
                    }
                }
            }

            catch (Exception ex)
            {
                // Catches failures outside the per-device handler, such as those from the progress
                // or config calls; the method then still returns DriverList.
                GlobalObjects.AppLogger.LogException(GlobalObjects.EXCEPTION_MESSAGE, ex);
            }
            finally
            {
                //STOP wake
                StopKeepAwakeTimer();
            }
            if (workerThread != null)
            {
                // The final report carries Error unless GetLatestDrivers ran, together with the
                // cancel flag, and is sent on every path except the early null return.
                BackgroundThreadReportProgressDone(driverServiceReturnCode, workerCancelled);
            }
            // Returns the field rather than the local list, so callers get the new scan only after
            // a successful driver fetch.
            return DriverList;
        }
    }
}
