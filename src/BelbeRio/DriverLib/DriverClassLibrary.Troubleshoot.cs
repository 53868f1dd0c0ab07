/*
 * Provides troubleshooting operations on the partial driver class. It writes game-component
 * operations into the SQLite store through cSQliteCoreObj and reads driver history back. It finds
 * devices with a nonzero node status in the DriverList member after RefreshDrivers, and re-enables
 * devices through the SetupAPI property-change class installer. It enumerates every device class
 * to collect devices whose devnode no longer exists, and makes sure the audio services are not
 * disabled and are started. It also reads device-change broadcasts and looks for connected sound
 * or portable devices that DriverList does not hold, in some cases adding them to _uSBDeviceInfo.
 * Each public method catches and logs its own exceptions and returns a default instead of
 * throwing.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using System.Text;
using Newtonsoft.Json;
using System.ServiceProcess;
using System.Windows.Forms;
using System.IO.Compression;
using System.Web;
using System.ServiceModel.Web;
using System.ServiceModel;
using System.Management;
using BelbeRio.DriverLib;
using BelbeRio.Base;
using BelbeRio.DriverLib.Helper;
using BelbeRio.DBObjects;
using BelbeRio.DriverLib.InfParser;
using System.Security.Permissions;

namespace BelbeRio.DriverLib
{
    public partial class DriverClassLibrary
    {
        #region
        /// <summary>
        /// Writes two rows for one component operation: a driver-information row, then a history
        /// row of the given operation type. Both rows share InstallId = component.Id.ToString(),
        /// which is what links them. The steps run in order inside one try, so if the first insert
        /// throws, no history row is written. If the second insert throws, the information row
        /// stays and the failure is only logged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddGameComponentInformationToHistory(ComponentInformation component, OPERATION_TYPE type)
        {
            try
            {
                // Add Driver Information
                DriverHistoryInfo driverHistoryObj = new DriverHistoryInfo();
                // A game component has no device node, so the device-only fields below are filled
                // with fixed placeholders. These are an empty DriverKey, rank, hardware ID and
                // compatible ID, a "False" connected or signed flag, and a zero icon index and
                // node status.
                driverHistoryObj.CategoryName = StringLoader.GetString("Cat_GameComponent");
                driverHistoryObj.ClassGUID = component.Guid;
                // DateTime.Now.ToString() uses the current culture, so the stored text changes
                // format with the machine's regional settings.
                driverHistoryObj.Date = System.DateTime.Now.ToString();
                driverHistoryObj.DriverId = component.Id;
                driverHistoryObj.DriverKey = "";
                driverHistoryObj.DriverName = component.DisplayName;
                driverHistoryObj.ExcludedMd5 = component.ExcludedMd5;
                driverHistoryObj.IconIndex = 0;
                driverHistoryObj.InstalledDate = component.InstallDate;
                driverHistoryObj.InstalledPublisher = component.InstallPublisher;
                driverHistoryObj.InstalledRank = "";
                driverHistoryObj.InstalledVersion = component.InstallVersion;
                driverHistoryObj.InstallId = component.Id.ToString();
                driverHistoryObj.IsConnected = "False";
                // Boolean flags are stored as text through bool.ToString(), giving "True" or
                // "False", to match the string-typed columns.
                driverHistoryObj.IsIgnored = component.IsIgnored.ToString();
                driverHistoryObj.IsInstalledSigned = "False";
                driverHistoryObj.IsOutdated = component.IsOutdated.ToString();
                driverHistoryObj.NodeStatus = 0;
                driverHistoryObj.HardwareId = "";
                driverHistoryObj.CompatibleId = "";
                cSQliteCoreObj.AddDriverInformation(driverHistoryObj);

                // Add Driver History
                DriverHistory history = new DriverHistory();
                // The OPERATION_TYPE enum name is stored, not its numeric value, so renaming an
                // enum member changes what later history rows contain.
                history.Type = type.ToString();
                history.Date = System.DateTime.Now.ToString();
                history.InstallId = component.Id.ToString();
                cSQliteCoreObj.AddHistory(history);
            }
            catch (Exception ex)
            {
                // The exception is swallowed, so callers get no signal that the history was not
                // recorded.
                GlobalObjects.AppLogger.LogException("{0} - Category List API Failed ", ex);
            }
            return;
        }

        /// <summary>
        /// Get Driver History Data
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<DriverHistoryDetails> GetDriverHistoryData()
        {
            // Passes the store's list straight through; only the exception path is handled here.
            try
            {
                return cSQliteCoreObj.GetDriverHistory();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("{0} - Get Connection Driver List API Failed ", ex);
            }

            // Null means the read threw; callers must check for null before treating the result as
            // a list.
            return null;
        }

        /// <summary>
        /// Scan for Devices Errors
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<DriverInformation> ScanDeviceErrors()
        {
            // Starts as an empty list so the method returns an empty list, not null, when nothing
            // is found or the scan throws.
            List<DriverInformation> _errorDeviceInfo = new List<DriverInformation>();

            try
            {
                // Runs before the filter so the nodeStatus values are read from the list as
                // RefreshDrivers leaves it, not from an earlier scan.
                RefreshDrivers();

                // A null or empty DriverList leaves the result empty instead of throwing inside
                // the LINQ query.
                if (DriverList != null && DriverList.Count() > 0)
                {
                    // Any nonzero nodeStatus counts as an error device. The filter does not tell
                    // apart the different problem states.
                    _errorDeviceInfo = DriverList.
                    Where(n => ((n.nodeStatus != 0)
                    )).ToList();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("{0} - Get Error Devices API Failed ", ex);
            }

            return _errorDeviceInfo;
        }

        /// <summary>
        /// Repair DisableDevice
        /// </summary>
        /// <param name="strDeviceInstances"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RepairDisableDevices(List<string> strDeviceInstances)
        {
            // A null list throws here, and that is logged as a failure of the whole batch.
            try
            {
                // The bool from EnableDevice is discarded. Because EnableDevice catches its own
                // exceptions, one device that fails does not stop the rest from being tried.
                strDeviceInstances.ForEach(deviceInstance => EnableDevice(deviceInstance));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("{0} - Fix Disabled Devices API Failed ", ex);
            }
        }

        /// <summary>
        /// Enable Device
        /// </summary>
        /// <param name="deviceInstanceId"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool EnableDevice(String deviceInstanceId)
        {
            // Stays false unless all four SetupAPI calls below succeed, so any failed step gives
            // false without saying which step failed.
            bool deviceEnabled = false;

            try
            {
                SetupAPIDriver.SP_DEVINFO_DATA devInfoData = new SetupAPIDriver.SP_DEVINFO_DATA();
                // SetupAPI checks cbSize against the structure it expects, so it must be set from
                // the marshalled size before the struct is passed in.
                devInfoData.cbSize = (uint)Marshal.SizeOf(devInfoData);

                // Creates an empty device information set with no class filter. The device is
                // added to it by the next call.
                IntPtr m_devInfo = SetupAPIDriver.SetupDiCreateDeviceInfoList(IntPtr.Zero, IntPtr.Zero);
                // Adds the device named by its instance ID to the set and fills devInfoData. An
                // unknown ID makes this return false, and the method returns false.
                if (SetupAPIDriver.SetupDiOpenDeviceInfo(m_devInfo, deviceInstanceId, IntPtr.Zero, 0, ref devInfoData))
                {
                    // Building the driver list must succeed before the class-install parameters
                    // are applied. If it fails, the enable is not attempted.
                    if (SetupAPIDriver.SetupDiBuildDriverInfoList(m_devInfo, ref devInfoData, 2))
                    {
                        SetupAPIDriver.PropertyChangeParameters property_change_params = new SetupAPIDriver.PropertyChangeParameters();

                        // The class-install header is two 32-bit fields, the size and the install
                        // function, so its size is 8 bytes. It is not the size of the whole
                        // parameter struct, which is passed separately as the last argument of
                        // SetupDiSetClassInstallParams.
                        property_change_params.Size = 8; // Not 'sizeof(Int32)'
                        property_change_params.DiFunction = SetupAPIDriver.DiFunction.PropertyChange;
                        // Global scope applies the enable to the device in every hardware profile,
                        // not only the current one.
                        property_change_params.Scope = SetupAPIDriver.Scopes.Global;

                        property_change_params.StateChange = SetupAPIDriver.StateChangeAction.Enable;

                        // The parameters only take effect when the class installer is called with
                        // the same DiFunction, so the two calls must stay in this order.
                        if (SetupAPIDriver.SetupDiSetClassInstallParams(m_devInfo, ref devInfoData, ref property_change_params, Marshal.SizeOf(property_change_params)))
                        {
                            // The property-change request runs here; its success alone sets the
                            // result.
                            if (SetupAPIDriver.SetupDiCallClassInstaller(SetupAPIDriver.DiFunction.PropertyChange, m_devInfo, ref devInfoData))
                            {
                                deviceEnabled = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("{0} - Enable Device API Failed ", ex);
            }

            return deviceEnabled;
        }

        /// <summary>
        /// Scan for Disconnected Devices
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<DriverInformation> ScanDisconnectedDevices()
        {
            // This local hides the class's DriverList member, so the scan builds a fresh list and
            // never reads or changes the shared one.
            List<DriverInformation> DriverList = new List<DriverInformation>();

            try
            {
                // Get All Class Devices
                SetupAPIDriver.ClassDevsFlags dwFlags = SetupAPIDriver.ClassDevsFlags.DIGCF_ALLCLASSES;

                Guid ClassGuid = new Guid();

                // DIGCF_ALLCLASSES without DIGCF_PRESENT makes SetupAPI also return devices that
                // are not present now. That is what lets devices that were seen before but are now
                // disconnected be found.
                IntPtr list = SetupAPIDriver.SetupDiGetClassDevs(ref ClassGuid, IntPtr.Zero, IntPtr.Zero, dwFlags);

                // -1 is the invalid handle value. Unlike the other failure paths, which return the
                // list built so far, this one returns null.
                if (list.ToInt64() == -1)
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("SetupDiGetClassDevs() Failed {0} ", (-1).ToString());
                    return null;
                }

                bool bHit = true;
                int deviceIndex = 0;
                int deviceCount = DeviceCount;

                // Walks the set by index until SetupDiEnumDeviceInfo stops returning 1, which
                // happens once the index passes the last device.
                while (bHit)
                {
                    // The per-device try means one device that throws, for example on a bad
                    // registry value, is logged with its index and skipped, and the loop still
                    // goes on to the next index.
                    try
                    {
                        SetupAPIDriver.SP_DEVINFO_DATA DeviceInfoData = new SetupAPIDriver.SP_DEVINFO_DATA();
                        DeviceInfoData.cbSize = (uint)Marshal.SizeOf(DeviceInfoData);

                        SetupAPIDriver.SP_ALTPLATFORM_INFO_V2 altPlatformInfo = new SetupAPIDriver.SP_ALTPLATFORM_INFO_V2();
                        altPlatformInfo.cbSize = Marshal.SizeOf(altPlatformInfo);

                        SetupAPIDriver.SP_INF_SIGNER_INFO infSignerInfo = new SetupAPIDriver.SP_INF_SIGNER_INFO();
                        infSignerInfo.cbSize = Marshal.SizeOf(infSignerInfo);

                        IntPtr value = SetupAPIDriver.SetupDiEnumDeviceInfo(list, deviceIndex, ref DeviceInfoData);
                        // The binding returns the native BOOL as an IntPtr, so success is compared
                        // to 1. Any other value is treated as the end of enumeration.
                        if (value.ToInt32() == 1)
                        {
                            StringBuilder sb = new StringBuilder(260);
                            int nSize = 0;

                            value = SetupAPIDriver.SetupDiGetClassDescription(ref DeviceInfoData.ClassGuid, sb, 260, ref nSize);

                            // Get Class Name
                            string ClassName = sb.ToString();
                            // Devices whose class description contains the localized
                            // Noted_MicrosoftGenericAttachment text are left out entirely.
                            if (!ClassName.ToString().Contains(StringLoader.GetString("Noted_MicrosoftGenericAttachment")))
                            {
                                if (string.IsNullOrEmpty(ClassName))
                                {
                                    ClassName = StringLoader.GetString("WinCategoryUnknown");
                                }

                                // Get CLASS GUID
                                string strClassGUID = GetRegistryProperty(list, ref DeviceInfoData, SetupAPIDriver.RegPropertyType.SPDRP_CLASSGUID);

                                // The display name is chosen in order: friendly name, then device
                                // description, then the generic WARN_HardwareInterface text.
                                string DriverDisplayName = GetRegistryProperty(list, ref DeviceInfoData, SetupAPIDriver.RegPropertyType.SPDRP_FRIENDLYNAME);

                                if (string.IsNullOrEmpty(DriverDisplayName))
                                {
                                    DriverDisplayName = GetRegistryProperty(list, ref DeviceInfoData, SetupAPIDriver.RegPropertyType.SPDRP_DEVICEDESC);
                                }

                                // A device is dropped only when all three hold: it has no name
                                // from the registry, its class resolves to unknown, and it has an
                                // empty hardware ID. Any one of them being present keeps it.
                                bool bAttachedDevice = true;

                                if (string.IsNullOrEmpty(DriverDisplayName))
                                {
                                    DriverDisplayName = StringLoader.GetString("WARN_HardwareInterface");

                                    if (ClassName == StringLoader.GetString("WinCategoryUnknown"))
                                    {
                                        if (GetRegistryProperty(list, ref DeviceInfoData, SetupAPIDriver.RegPropertyType.SPDRP_HARDWAREID) == string.Empty)
                                        {
                                            bAttachedDevice = false;
                                        }
                                    }
                                }

                                if (bAttachedDevice)
                                {
                                    uint Status, ProblemNumber;

                                    // Only CR_NO_SUCH_DEVINST counts as not connected. Every other
                                    // return code, including other errors, is treated as
                                    // connected, so only devices without a live devnode reach the
                                    // block below.
                                    bool bIsConnected = !(SetupAPIDriver.CM_Get_DevNode_Status(out Status, out ProblemNumber, DeviceInfoData.DevInst, 0) == CR_NO_SUCH_DEVINST);

                                    if (!bIsConnected)
                                    {
                                        // Device InstallId
                                        int nSizePNPId = 256;
                                        int nRequiredSize = 0;
                                        StringBuilder sbDevicID = new StringBuilder(nSizePNPId);

                                        // The 256-character buffer holds the instance ID. An ID
                                        // longer than that makes the call fail and leaves the
                                        // buffer empty, so the device gets an empty InstallId.
                                        SetupAPIDriver.SetupDiGetDeviceInstanceId(list, ref DeviceInfoData, sbDevicID, nSizePNPId, out nRequiredSize);

                                        string strInstallId = sbDevicID.ToString();

                                        // Driver ID
                                        int intDriverId = deviceIndex;

                                        // Driver Key
                                        string strDriverKey = GetRegistryProperty(list, ref DeviceInfoData, SetupAPIDriver.RegPropertyType.SPDRP_DRIVER);

                                        // Check driver already enumerated
                                        DriverInformation currentDriver = DriverList.FirstOrDefault(s => (s.InstallId == strInstallId));

                                        if (currentDriver == null)
                                        {
                                            currentDriver = new DriverInformation();

                                            currentDriver.DriverId = intDriverId;
                                            currentDriver.DriverKey = strDriverKey;
                                            currentDriver.DriverName = DriverDisplayName;
                                            currentDriver.InstallId = strInstallId;
                                            currentDriver.ClassGUID = strClassGUID;
                                            currentDriver.CategoryName = ClassName;
                                            currentDriver.IsConnected = bIsConnected;
                                            // Status comes from the CM call; for these devices it
                                            // is whatever that call wrote into the out parameter.
                                            currentDriver.nodeStatus = (int)Status;

                                            // Without a driver key there is no driver registry key
                                            // to read, so such devices are added without INF,
                                            // date, version or IDs.
                                            if (!string.IsNullOrEmpty(currentDriver.DriverKey))
                                            {
                                                // Installed Driver Inf
                                                string strDriversKey = Path.Combine(SetupAPIDriver._clsDef.REG_DEVICE_MANAGER_DRIVERS_KEY, currentDriver.DriverKey);

                                                object objInfPath = Registry.GetValue(strDriversKey, SetupAPIDriver._clsDef.REG_DEVICE_MANAGER_INF_PATH_VALUE, null);

                                                // InstalledInf is set only when the registry holds
                                                // an INF path. Otherwise it keeps its default, and
                                                // that default is what the INF parser receives
                                                // below.
                                                if (objInfPath != null)
                                                {
                                                    string strInfPath = objInfPath.ToString();

                                                    // The INF value in the registry is a bare file name,
                                                    // so it is joined to the directory that driverHelper
                                                    // returns to form a full path.
                                                    string strInfPathWithoutFileName = driverHelper.GetDirectoryPath(17);

                                                    currentDriver.InstalledInf = Path.Combine(strInfPathWithoutFileName, strInfPath);
                                                }

                                                #region "Read Driver INF File to get Driver Details"

                                                // Driver Date
                                                string DriverVersion = null;

                                                object objDriverDate = Registry.GetValue(strDriversKey, SetupAPIDriver._clsDef.REG_DEVICE_MANAGER_DRIVER_DATE_VALUE, null);

                                                // The registry date is parsed with the SetupAPI date
                                                // pattern. When there is no registry date, the date
                                                // comes from parsing the INF file, and that parse
                                                // also fills DriverVersion through ref. A registry
                                                // date that does not match the pattern throws, and
                                                // the device is skipped by the per-device catch.
                                                currentDriver.InstalledDate = objDriverDate != null
                                                    ? Convert.ToDateTime(objDriverDate, new System.Globalization.DateTimeFormatInfo() { ShortDatePattern = SetupAPIDriver._clsDef.REG_DEVICE_DATE_PATTERN })
                                                    : InfFileParser.GetInfDateVer(currentDriver.InstalledInf, ref DriverVersion);

                                                // Driver Version
                                                object objDriverVer = Registry.GetValue(strDriversKey, SetupAPIDriver._clsDef.REG_DEVICE_MANAGER_DRIVER_VERSION_VALUE, null);

                                                // The version is taken from the registry value if
                                                // present, or else from the version found by the INF
                                                // parse above. For example, if the registry has no
                                                // date and no version, both come from the same INF
                                                // parse.
                                                currentDriver.InstalledVersion = objDriverVer != null
                                                    ? objDriverVer.ToString()
                                                    : DriverVersion;

                                                // This covers a registry date that was present but a
                                                // version that was missing. In that case the INF was
                                                // never parsed, so it is parsed now only for its
                                                // version.
                                                if (string.IsNullOrEmpty(currentDriver.InstalledVersion))
                                                {
                                                    InfFileParser.GetInfDateVer(currentDriver.InstalledInf, ref DriverVersion);

                                                    currentDriver.InstalledVersion = DriverVersion;
                                                }

                                                // Device Hardware / Compatible Id
                                                currentDriver.HardwareIds.Clear();
                                                currentDriver.CompatibleIds.Clear();

                                                string deviceKey = Path.Combine(SetupAPIDriver._clsDef.REG_DEVICE_MANAGER_ROOT_KEY, currentDriver.InstallId);

                                                if (Registry.GetValue(deviceKey, SetupAPIDriver._clsDef.REG_DEVICE_MANAGER_HARDWARE_ID_VALUE, null) != null)
                                                {
                                                    // These registry values are multi-string, so they
                                                    // are cast to string[]. A value of any other type
                                                    // throws the cast here, and the device is skipped by
                                                    // the per-device catch.
                                                    currentDriver.HardwareIds.AddRange((string[])Registry.GetValue(deviceKey, SetupAPIDriver._clsDef.REG_DEVICE_MANAGER_HARDWARE_ID_VALUE, null));
                                                }

                                                if (Registry.GetValue(deviceKey, SetupAPIDriver._clsDef.REG_DEVICE_MANAGER_COMPATIBLE_ID_VALUE, null) != null)
                                                {
                                                    currentDriver.CompatibleIds.AddRange((string[])Registry.GetValue(deviceKey, SetupAPIDriver._clsDef.REG_DEVICE_MANAGER_COMPATIBLE_ID_VALUE, null));
                                                }

                                                #endregion
                                            }

                                            // Second duplicate check, through DriverDuplicate. The
                                            // device is added only when that method returns -1.
                                            if (DriverDuplicate(DriverList, currentDriver) == -1)
                                            {
                                                DriverList.Add(currentDriver);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            bHit = false;

                            // This runs once, at the end of enumeration, with the DeviceInfoData
                            // of the failed final call.
                            SetupAPIDriver.SetupDiDestroyDriverInfoList(list, ref DeviceInfoData, 2);
                        }
                    }
                    catch (Exception ex)
                    {
                        // The device index is logged so the device that failed can be found again;
                        // the scan itself carries on.
                        GlobalObjects.AppLogger.LogException(string.Format("{0} - GetDeviceList 1 API Failed ", deviceIndex), ex);
                    }

                    // The index moves forward even after a per-device exception, so the loop
                    // cannot get stuck on one bad device.
                    ++deviceIndex;
                }

                // The set is released only on the normal path. If the outer try throws before this
                // line, the call is skipped.
                SetupAPIDriver.SetupDiDestroyDeviceInfoList(list);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("{0} - Disconnect Device List API Failed ", ex);
            }

            return DriverList;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void FixNoSoundAlgo1()
        {
            try
            {
                // Runs so that DriverList holds the current sound devices before they are
                // filtered.
                RefreshDrivers();

                // The flag starts true and the filter lambda below returns it unchanged, so the
                // service steps that follow are reached whenever no exception is thrown.
                bool bDeviceStatus = true;

                // A null DriverList throws here and is logged, and then no service steps run.
                DriverList.Where(soundDevice => soundDevice.CategoryName == StringLoader.GetString("WinCategorySound")).ToList().All(_driver =>
                {
                    return bDeviceStatus;
                }
                );

                // The order matters. First both audio services are taken out of the Disabled start
                // mode, and only then are they started, because a disabled service cannot be
                // started. Each step runs only if the step before it returned true.
                if (bDeviceStatus)
                {
                    bDeviceStatus = CheckServiceStatus("AudioSrv", true);

                    if (bDeviceStatus)
                    {
                        bDeviceStatus = CheckServiceStatus("AudioEndpointBuilder", true);
                    }

                    if (bDeviceStatus)
                    {
                        bDeviceStatus = CheckServiceStatus("AudioSrv", false);
                    }

                    if (bDeviceStatus)
                    {
                        bDeviceStatus = CheckServiceStatus("AudioEndpointBuilder", false);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("{0} - Fix No Sound Algo1() API Failed ", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CheckServiceStatus(string serviceName, bool bCheckDisable = false)
        {
            // Stays true unless an exception is thrown, so true only means nothing threw. It does
            // not mean a service is now running.
            bool bStatus = true;

            try
            {
                // With bCheckDisable set, the method only changes a Disabled start mode to Manual
                // through WMI. It does not start the service; the ServiceController branch does
                // that.
                if (bCheckDisable)
                {
                    // The service name goes straight into the WMI object path inside single
                    // quotes. A name that does not match any service makes GetPropertyValue throw,
                    // and the method returns false.
                    using (ManagementObject manageService = new ManagementObject(string.Format(@"Win32_Service.Name='{0}'", serviceName)))
                    {
                        if (Convert.ToString(manageService.GetPropertyValue("StartMode")) == "Disabled")
                        {
                            // Other start modes, such as Automatic or Manual, are left as they
                            // are.
                            manageService.InvokeMethod("ChangeStartMode", new object[] { "Manual" });
                        }
                    }
                }
                else
                {
                    ServiceController _serviceManager = new ServiceController(serviceName);

                    // Only a Stopped or StopPending service is started. Running, paused and
                    // start-pending services are left alone.
                    if (_serviceManager.Status.Equals(ServiceControllerStatus.Stopped) || _serviceManager.Status.Equals(ServiceControllerStatus.StopPending))
                    {
                        // Start sends the request and returns without waiting for the Running
                        // state. A call that fails, such as one made without enough rights, throws
                        // and gives false.
                        _serviceManager.Start();
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("{0} - Check Service Status API Failed {0} ", ex);
                bStatus = false;
            }

            return bStatus;
        }

        /// <summary>
        /// Check Device Notification - attached or detached
        /// </summary>
        /// <param name="msgLparam"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsPNPDeviceConencted(IntPtr msgLparam)
        {
            try
            {
                // The common header is read first to learn the broadcast type. Only after that is
                // the larger interface structure read from the same pointer, because other
                // broadcast types have a different layout.
                SetupAPIDriver.DEV_BROADCAST_HDR devBroadCastHdr = (SetupAPIDriver.DEV_BROADCAST_HDR)Marshal.PtrToStructure(
                    msgLparam, typeof(SetupAPIDriver.DEV_BROADCAST_HDR)
                );

                // Verify the device notification is a device ot type device interface
                if (devBroadCastHdr.dbch_DeviceType == SetupAPIDriver.DEV_BROADCAST_ENUM.DBT_DEVTYP_DEVICEINTERFACE)
                {
                    SetupAPIDriver.DEV_BROADCAST_DEVICEINTERFACE devBroadCastInterface = (SetupAPIDriver.DEV_BROADCAST_DEVICEINTERFACE)Marshal.PtrToStructure(
                        msgLparam, typeof(SetupAPIDriver.DEV_BROADCAST_DEVICEINTERFACE)
                    );

                    // Returns true only when GetDeviceInformation succeeds for a device-interface
                    // broadcast. Every other broadcast type, and any exception, gives false.
                    if (GetDeviceInformation(devBroadCastInterface))
                    {
                        // Device information extracted. Means totally a new device. Attached.
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("{0} - Device Attached / Detached API Failed ", ex);
            }

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetPortableSoundDevices(ref string classGUID, bool bCheckPortable)
        {
            // Empty means no match was found. The ref classGUID is written only when a device
            // matches, so on the empty result it keeps the value the caller passed in.
            string soundDeviceName = string.Empty;

            try
            {
                // Get Class Devices
                SetupAPIDriver.ClassDevsFlags dwFlags = SetupAPIDriver.ClassDevsFlags.DIGCF_PRESENT
                    | SetupAPIDriver.ClassDevsFlags.DIGCF_PROFILE;

                Guid ClassGuid;

                IntPtr list = IntPtr.Zero;

                // bCheckPortable chooses one of two fixed class GUIDs and one of two enumeration
                // calls. Both use the present-and-current-profile flags, so only devices that are
                // present now are returned.
                if (bCheckPortable)
                {
                    ClassGuid = new Guid("4d36e96c-e325-11ce-bfc1-08002be10318");

                    list = SetupAPIDriver.SetupDiGetClassDevsWithoutEnum(ref ClassGuid, IntPtr.Zero, IntPtr.Zero, dwFlags);
                }
                else
                {
                    ClassGuid = new Guid("e0cbf06c-cd8b-4647-bb8a-263b43f0f974");

                    list = SetupAPIDriver.SetupDiGetClassDevs(ref ClassGuid, IntPtr.Zero, IntPtr.Zero, dwFlags);
                }

                // An invalid handle returns the empty name right away, with classGUID unchanged.
                if (list.ToInt64() == -1)
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("SetupDiGetClassDevs() Failed {0} ", (-1).ToString());
                    return soundDeviceName;
                }

                bool bHit = true;
                int deviceIndex = 0;

                while (bHit)
                {
                    SetupAPIDriver.SP_DEVINFO_DATA DeviceInfoData = new SetupAPIDriver.SP_DEVINFO_DATA();
                    DeviceInfoData.cbSize = (uint)Marshal.SizeOf(DeviceInfoData);

                    SetupAPIDriver.SP_ALTPLATFORM_INFO_V2 altPlatformInfo = new SetupAPIDriver.SP_ALTPLATFORM_INFO_V2();
                    altPlatformInfo.cbSize = Marshal.SizeOf(altPlatformInfo);

                    SetupAPIDriver.SP_INF_SIGNER_INFO infSignerInfo = new SetupAPIDriver.SP_INF_SIGNER_INFO();
                    infSignerInfo.cbSize = Marshal.SizeOf(infSignerInfo);

                    IntPtr value = SetupAPIDriver.SetupDiEnumDeviceInfo(list, deviceIndex, ref DeviceInfoData);
                    if (value.ToInt32() != 1)
                    {
                        break;
                    }

                    #region "Get Connected Device Information"

                    // Device InstallId

                    StringBuilder sbDevicID = new StringBuilder();
                    int nSizePNPId = 256;
                    int nRequiredSize = 0;
                    // This replaces the builder made above with one that has room for 256
                    // characters.
                    sbDevicID = new StringBuilder(nSizePNPId);

                    SetupAPIDriver.SetupDiGetDeviceInstanceId(list, ref DeviceInfoData, sbDevicID, nSizePNPId, out nRequiredSize);

                    // Get CLASS GUID
                    string strClassGUID = GetRegistryProperty(list, ref DeviceInfoData, SetupAPIDriver.RegPropertyType.SPDRP_CLASSGUID);

                    #endregion

                    // Devices whose class GUID is already held by some entry in the DriverList
                    // member are skipped. A null DriverList throws here and ends the search
                    // through the outer catch.
                    if (DriverList.Where(driver => driver.ClassGUID == strClassGUID).FirstOrDefault() == null)
                    {
                        string DriverDisplayName = GetRegistryProperty(list, ref DeviceInfoData, SetupAPIDriver.RegPropertyType.SPDRP_FRIENDLYNAME);

                        if (string.IsNullOrEmpty(DriverDisplayName))
                        {
                            DriverDisplayName = GetRegistryProperty(list, ref DeviceInfoData, SetupAPIDriver.RegPropertyType.SPDRP_DEVICEDESC);
                        }

                        if (string.IsNullOrEmpty(DriverDisplayName))
                        {
                            DriverDisplayName = StringLoader.GetString("WARN_HardwareInterface");
                        }

                        uint Status, ProblemNumber;

                        bool bIsConnected = !(SetupAPIDriver.CM_Get_DevNode_Status(out Status, out ProblemNumber, DeviceInfoData.DevInst, 0) == CR_NO_SUCH_DEVINST);

                        // The match needs both no problem code and a live devnode. The first
                        // device that passes is taken, and the loop stops.
                        if (ProblemNumber == 0 && bIsConnected)
                        {
                            classGUID = strClassGUID;
                            soundDeviceName = DriverDisplayName;
                            // Breaking here skips the index increment but still reaches
                            // SetupDiDestroyDeviceInfoList below.
                            break;
                        }
                    }

                    ++deviceIndex;
                }

                SetupAPIDriver.SetupDiDestroyDeviceInfoList(list);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("{0} - Get Portable Sound Devices API Failed ", ex);
            }

            return soundDeviceName;
        }

        /// <summary>
        /// Get All Portable Device List
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetAllPortableSoundDevices()
        {
            // Returns false only when the device set cannot be opened. Exceptions are logged and
            // still give true, so true does not confirm that any device was found.
            try
            {
                string strSoundDeviceName = string.Empty;

                // Get All Class Devices
                SetupAPIDriver.ClassDevsFlags dwFlags = SetupAPIDriver.ClassDevsFlags.DIGCF_ALLCLASSES;
                // All classes, limited to devices that are present in the current hardware
                // profile.
                dwFlags |= SetupAPIDriver.ClassDevsFlags.DIGCF_PRESENT | SetupAPIDriver.ClassDevsFlags.DIGCF_PROFILE;

                Guid ClassGuid = new Guid();

                IntPtr soundClassdeviceHandle = IntPtr.Zero;

                soundClassdeviceHandle = SetupAPIDriver.SetupDiGetClassDevs(ref ClassGuid, IntPtr.Zero, IntPtr.Zero, dwFlags);

                if (soundClassdeviceHandle.ToInt64() == -1)
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("SetupDiGetClassDevs() Failed {0} ", (-1).ToString());
                    return false;
                }

                int deviceIndex = 0;
                // A null DriverList throws here, before the loop starts, and the method returns
                // true with nothing added.
                int deviceCount = DriverList.Count;

                string soundDeviceName = string.Empty;

                bool bHit = true;

                while (bHit)
                {
                    SetupAPIDriver.SP_DEVINFO_DATA DeviceInfoData = new SetupAPIDriver.SP_DEVINFO_DATA();
                    DeviceInfoData.cbSize = (uint)Marshal.SizeOf(DeviceInfoData);

                    SetupAPIDriver.SP_ALTPLATFORM_INFO_V2 altPlatformInfo = new SetupAPIDriver.SP_ALTPLATFORM_INFO_V2();
                    altPlatformInfo.cbSize = Marshal.SizeOf(altPlatformInfo);

                    SetupAPIDriver.SP_INF_SIGNER_INFO infSignerInfo = new SetupAPIDriver.SP_INF_SIGNER_INFO();
                    infSignerInfo.cbSize = Marshal.SizeOf(infSignerInfo);

                    IntPtr value = SetupAPIDriver.SetupDiEnumDeviceInfo(soundClassdeviceHandle, deviceIndex, ref DeviceInfoData);
                    if (value.ToInt32() != 1)
                    {
                        break;
                    }

                    #region "Get Connected Portable Device Information"

                    // Device InstallId
                    string strInstallId = string.Empty;
                    int nSizePNPId = 260;
                    int nRequiredSize = 0;
                    StringBuilder sbDevicID = new StringBuilder(nSizePNPId);

                    SetupAPIDriver.SetupDiGetDeviceInstanceId(soundClassdeviceHandle, ref DeviceInfoData, sbDevicID, nSizePNPId, out nRequiredSize);

                    strInstallId = sbDevicID.ToString();

                    // Get Class Description
                    StringBuilder sb = new StringBuilder(260);

                    // nRequiredSize is reused here as the out size of the class description; its
                    // instance-ID value is no longer needed at this point.
                    value = SetupAPIDriver.SetupDiGetClassDescription(ref DeviceInfoData.ClassGuid, sb, 260, ref nRequiredSize);

                    string ClassName = sb.ToString();

                    // Get CLASS GUID
                    string portClassGUID = GetRegistryProperty(soundClassdeviceHandle, ref DeviceInfoData, SetupAPIDriver.RegPropertyType.SPDRP_CLASSGUID);

                    #endregion

                    // Devices with no class GUID, or with a class GUID already held by DriverList,
                    // are skipped. Unlike GetPortableSoundDevices, the problem number is not
                    // checked, and an empty display name is kept as it is.
                    if (!string.IsNullOrEmpty(portClassGUID) && DriverList.Where(driver => driver.ClassGUID == portClassGUID).FirstOrDefault() == null)
                    {
                        string DriverDisplayName = GetRegistryProperty(soundClassdeviceHandle, ref DeviceInfoData, SetupAPIDriver.RegPropertyType.SPDRP_FRIENDLYNAME);

                        if (string.IsNullOrEmpty(DriverDisplayName))
                        {
                            DriverDisplayName = GetRegistryProperty(soundClassdeviceHandle, ref DeviceInfoData, SetupAPIDriver.RegPropertyType.SPDRP_DEVICEDESC);
                        }

                        uint Status, ProblemNumber;

                        bool bIsConnected = !(SetupAPIDriver.CM_Get_DevNode_Status(out Status, out ProblemNumber, DeviceInfoData.DevInst, 0) == CR_NO_SUCH_DEVINST);

                        if (bIsConnected)
                        {
                            // new Guid throws on a class GUID string that is not a valid GUID.
                            // That ends the whole loop through the outer catch, and the device set
                            // is not released.
                            soundDeviceName = GetSystemIcon(new Guid(portClassGUID));

                            // Entries are only appended here and the list is never cleared.
                            // Calling the method again adds another entry for each device that is
                            // still connected.
                            _uSBDeviceInfo.Add(new USBDeviceInfo()
                            {
                                ClassGuid = portClassGUID,
                                DeviceName = DriverDisplayName,
                                DevicePath = soundDeviceName,
                            });
                        }
                    }

                    ++deviceIndex;
                }

                // Releases the set after enumeration has ended.
                SetupAPIDriver.SetupDiDestroyDeviceInfoList(soundClassdeviceHandle);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("{0} - Get All Portable Sound Devices API Failed ", ex);
            }

            return true;
        }
        #endregion
    }
}
