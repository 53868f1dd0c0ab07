/*
 * Installs drivers, writes diagnostics for failed installs, uploads the install logs and reads the
 * installed driver details of a device through SetupAPI and the registry. InstallDriver tries a
 * Plug and Play update first and falls back to a driver package install chosen by process bitness.
 * LogDriverErrorDetails finds the INF line that names the hardware ID, checks the INF signature
 * and writes one block to the driver error log. GetDriverInformation opens a device set for a
 * class GUID, takes the device at a given index and walks its compatible driver list, filling a
 * DriverInformation from the driver registry key with INF and driver-data fallbacks. The timer
 * handler shares the restore interval, timer and process fields, and counts the interval down
 * before killing the process.
 */
using BelbeRio.Base;
using BelbeRio.DriverLib.Helper;
using BelbeRio.Utility;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Management;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;
using System.Timers;

namespace BelbeRio.DriverLib
{
    /// <summary>
    /// Main class for driver library. transfered from driver library.
    /// </summary>
    public partial class DriverClassLibrary
    {
        /// <summary>
        /// Handler to remove process from Task manager if the process is not closed in 10 mins
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">ElapsedEventArgs</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void _restoreProcessTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Each Elapsed event takes one second off the shared countdown while it is still
            // positive. Only an event that finds it at zero or below does the shutdown. If the
            // timer fires once a second, a 10 minute start gives 600 decrements, and the 601st
            // event shuts down.
            if (_restoreProcessInterval > TimeSpan.Zero)
            {
                _restoreProcessInterval = _restoreProcessInterval.Subtract(TimeSpan.FromSeconds(1));
            }
            else
            {
                GlobalObjects.AppLogger.WriteLogVerbose("Restore process timer condition reached zero.", new object[]{});
                GlobalObjects.AppLogger.WriteLogVerbose("Shutting down restore process timer", new object[]{});
                // Stopping the timer and detaching this handler keep later ticks out of this
                // branch. A new run has to attach the handler again before it starts the timer.
                _restoreProcessTimer.Stop();
                _restoreProcessTimer.Elapsed -= new ElapsedEventHandler(_restoreProcessTimer_Elapsed);
                // Resets the countdown to ten minutes so the next run starts from a full interval.
                // Left at zero, it would shut down on its first tick.
                _restoreProcessInterval = TimeSpan.FromMinutes(10);
                // The process is killed only when a reference exists. The log line comes after
                // Kill, so if Kill throws, the exception leaves the handler before anything is
                // logged.
                if (currentRestoreProcess != null)
                {
                    currentRestoreProcess.Kill();
                    GlobalObjects.AppLogger.WriteLogVerbose("Killing Restore Process", new object[]{});
                }
            }
        }
        #region Driver Installation

        /// <summary>
        /// Installs from strInfFile for HardwareID and returns 1 on success or 0 on failure, with
        /// bootRequired set from the last install call. A missing INF returns 0 without any API
        /// call. The fallback runs only when the first call does not return 1, and for the fallback
        /// a status of 0 means success. hwndParent is passed only to the first call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        int InstallDriver(IntPtr hwndParent, string strInfFile, string HardwareID, ref bool bootRequired, bool bInstall, bool bTrustedPubCase)
        {
            // Both attempts write to reboot. When the fallback runs, its out value replaces
            // whatever the first call reported.
            bool reboot = false;
            // ret starts at 1 and drops to 0 only on a failure path. A first-call success, or a
            // fallback that returns 0, leaves it at 1.
            int ret = 1;

            //if the input is installation case the file should be present
            if (File.Exists(strInfFile))
            {
                // flags starts at 1, and bTrustedPubCase ORs in 4, so true gives 5 for the first
                // call.
                int flags = 1;
                if (bTrustedPubCase)
                    flags |= 4;

                GlobalObjects.AppLogger.WriteLogVerbose("InstallDriver started for HardwareID = {0}, InfFile = {1}", HardwareID, strInfFile);
                // The boolean result is converted to 1 or 0 so it can be compared as an integer
                // with the fallback's status.
                int result = Convert.ToInt32(SetupAPIDriver.UpdateDriverForPlugAndPlayDevices(hwndParent, HardwareID, strInfFile, flags, ref reboot));
                GlobalObjects.AppLogger.WriteLogVerbose("1st Trail to InstallDrivers for HardwareID , Result = {0}", result);

                //if the call fails try the alternate API
                if (result != 1)
                {
                    // The fallback replaces flags entirely, so the bits set above are not passed
                    // to the second attempt.
                    flags = DEVICE_DISBALE_ERROR_CODE;
                    // IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one, so this picks
                    // the entry point that matches the running process, not the OS.
                    if (IntPtr.Size == 4) // If the machine is 32 bit machine
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose("2nd Trial to InstallDrivers for InstallFile using SetupAPIDriver.DriverPackageInstall32, File = {0}", strInfFile);
                        result = SetupAPIDriver.DriverPackageInstall32(strInfFile, flags, IntPtr.Zero, out reboot);
                        GlobalObjects.AppLogger.WriteLogVerbose("2nd Trial of InstallDriver using SetupAPIDriver.DriverPackageInstall32, Result = {0}", result);
                    }
                    else // If the machine is 64 bit
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose("2nd Trial to InstallDrivers for InstallFile using SetupAPIDriver.DriverPackageInstall64, File = {0}", strInfFile);
                        result = SetupAPIDriver.DriverPackageInstall64(strInfFile, flags, IntPtr.Zero, out reboot);
                        GlobalObjects.AppLogger.WriteLogVerbose("2nd Trial of InstallDriver using SetupAPIDriver.DriverPackageInstall64, Result = {0}", result);
                    }

                    //If the installation failed
                    if (result != 0)
                    {
                        // Any nonzero status from the package install counts as failure.
                        ret = 0;
                    }
                }
            }
            else
            {
                // A missing INF is a failure; reboot stays false and no install API is called.
                ret = 0;
            }

            // The ref parameter is assigned on every path, so callers always get a defined value,
            // which is false when nothing ran.
            bootRequired = reboot;

            GlobalObjects.AppLogger.WriteLogVerbose("Install Driver, Final Result = {0}, RebootRequired = {1}", ret.ToString(), bootRequired.ToString());
            return ret;
        }

        /// <summary>
        /// Writes a diagnostic block for a failed install: the passed names and URL, the first INF
        /// line that contains the hardware ID, and the INF signature details. Every step runs
        /// inside the try, so any exception, such as a missing or unreadable INF, is logged and
        /// nothing goes to the driver error log.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void LogDriverErrorDetails(string strInf, string strurlInf, string DriverName, string installerName, string HardwareId)
        {
            try
            {
                string strMessage = string.Empty;
                strMessage = "Driver Name:" + DriverName + "\r\n";
                strMessage = strMessage + "Driver Download URL:" + strurlInf + "\r\n";
                strMessage = strMessage + "Installer Name:" + installerName + "\r\n";
                strMessage = strMessage + "InfName:" + strInf + "\r\n";
                strMessage = strMessage + "Hardware ID:" + HardwareId + "\r\n";

                // The INF opens read-only, and the nested using blocks dispose the reader, buffer
                // and file even if reading throws.
                using (FileStream fileStream = File.Open(strInf, FileMode.Open, FileAccess.Read))
                {
                    using (BufferedStream bufferedStream = new BufferedStream(fileStream))
                    {
                        using (StreamReader streamReader = new StreamReader(bufferedStream))
                        {
                            var line = "";
                            // The empty loop stops at the first line whose lowercased text
                            // contains the lowercased hardware ID, so the match ignores case and
                            // can fall anywhere in the line. For example, ID PCI\VEN_10 matches a
                            // line ending in pci\ven_10. line is null afterwards only when the end
                            // of the file was reached.
                            while ((line = streamReader.ReadLine()) != null && !line.TrimStart().ToLowerInvariant().Contains(HardwareId.ToLowerInvariant()))
                            {
                            }
                            // Only the first matching line is recorded, not later occurrences.
                            if (line != null)
                            {
                                strMessage += "Inf data found :\r\n";
                                strMessage = strMessage + "Installed Inf data : " + line + "\r\n";
                            }
                            else
                            {
                                strMessage += "Inf data not found :\r\n";
                            }
                        }
                    }
                }

                //Verify the Inf File
                SetupAPIDriver.SP_ALTPLATFORM_INFO_V2 AltPlatformInfo = new SetupAPIDriver.SP_ALTPLATFORM_INFO_V2();
                // Each structure must hold its own marshalled size in cbSize before the SetupAPI
                // call, which checks that size.
                AltPlatformInfo.cbSize = Marshal.SizeOf(AltPlatformInfo);
                SetupAPIDriver.SP_INF_SIGNER_INFO InfSignerInfo = new SetupAPIDriver.SP_INF_SIGNER_INFO();
                InfSignerInfo.cbSize = Marshal.SizeOf(InfSignerInfo);

                // Only when SetupVerifyInfFile returns true are the signer fields and the OS
                // major.minor version, such as 10.0, appended.
                if ((SetupAPIDriver.SetupVerifyInfFile(strInf, ref AltPlatformInfo, ref InfSignerInfo)))
                {
                    strMessage += "Inf file is signed.\r\n";
                    strMessage = strMessage + "Match found DigitalSigner:" + InfSignerInfo.DigitalSigner + "\r\n";
                    strMessage = strMessage + "DigitalSignerVersion:" + InfSignerInfo.DigitalSignerVersion + "\r\n";
                    strMessage += "OS Version: " + Environment.OSVersion.Version.Major + "." + Environment.OSVersion.Version.Minor + "\r\n";
                }
                else
                {
                    strMessage += "Inf file is not signed.";
                }

                // The block is written in one call and only after every earlier step succeeded.
                GlobalObjects.AppLogger.WriteToFile(strMessage, GlobalObjects.GetDriverErrorLogPath(), true);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Exception occured while LogDriverErrorDetails", ex);
            }
        }

        /// <summary>
        /// Method to upload the Driver installation logs to the server folder
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UploadDriverLogs()
        {
            // Posts the install log path to the configured PostDriverLogsURL and only logs the
            // outcome. Nothing is returned, and exceptions are caught and logged, so callers
            // cannot tell whether the upload worked.
            try
            {
                GlobalObjects.AppLogger.WriteLogVerbose("Started to upload the Install logs folder");

                //prepare the URL to Upload platform logs
                String url = GlobalObjects.GetKeyFromConfig<String>("PostDriverLogsURL") + "?msn=";

                NetHelper nethelper = new NetHelper();
                ServiceReturnCode ServiceresponseCode;
                // PostFileToWeb reports the service status through the out parameter and returns a
                // DriversModel.
                DriversModel result = nethelper.PostFileToWeb<DriversModel>(url, GlobalObjects.GetInstallLogPath(), out ServiceresponseCode);
                // result.Drivers is read only when the status is Success, so a failed post is not
                // dereferenced here.
                GlobalObjects.AppLogger.WriteLogVerbose("Upload Install Logs result = {0}, Drivers uploaded = {1}", ServiceresponseCode.ToString(), ServiceresponseCode == ServiceReturnCode.Success ? result.Drivers : "");
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("Exception occured while Uploading the Driver installation logs", e);
            }
        }
        #endregion




        #region Driver Information APIs

        /// <summary>
        /// Method to obtain driver information for a device based on ClassGUID and order of enumeration
        /// </summary>
        /// <param name="strGUID">Class GUI</param>
        /// <param name="order">Int value that indices the order of the enumeration</param>
        /// <param name="connect">Boolean value indicates if the driver is attached to the device</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DriverInformation GetDriverInformation(string strGUID, int order, bool connect)
        {
            // Builds a DriverInformation for the device at index order in the device set for
            // strGUID. It returns null only when the device set cannot be opened. An index past
            // the last device, a failed driver list or a caught exception still returns the
            // object, holding ClassGUID, IsConnected and whatever was filled before the failure.
            GlobalObjects.AppLogger.WriteLogVerbose("GetDriverInformation method, Fetching driver information...");
            GlobalObjects.AppLogger.WriteLogVerbose("GetDriverInformation method - Paramters - ClassGUID = {0}, Order = {1}", strGUID, order.ToString());
            DriverInformation driverInfo = new DriverInformation();
            driverInfo.ClassGUID = strGUID;
            driverInfo.IsConnected = connect;
            // -1 is the invalid handle value. Starting with it lets the finally block tell whether
            // a device set was opened and needs destroying.
            IntPtr PlugandPlugDevice = new IntPtr(-1);

            try
            {
                // A config value of 0 adds DIGCF_PRESENT and DIGCF_PROFILE to DIGCF_ALLCLASSES.
                // Any other value enumerates with DIGCF_ALLCLASSES alone.
                int isIncludeAllDevices = GlobalObjects.GetKeyFromConfig<int>("IsIncludeAllDevices");
                SetupAPIDriver.ClassDevsFlags flag = SetupAPIDriver.ClassDevsFlags.DIGCF_ALLCLASSES;
                if (isIncludeAllDevices == 0)
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("Including offline devices in enumeration");
                    flag |= SetupAPIDriver.ClassDevsFlags.DIGCF_PRESENT | SetupAPIDriver.ClassDevsFlags.DIGCF_PROFILE;
                }

                //Get the HDEVINFO element pointer. This declares all the elements in the device Manager
                var guid = new Guid(strGUID);
                // A malformed strGUID makes the Guid constructor throw before this call. The catch
                // below logs it and returns the nearly empty object.
                PlugandPlugDevice = SetupAPIDriver.SetupDiGetClassDevs(ref guid, IntPtr.Zero, IntPtr.Zero, flag);
                if (PlugandPlugDevice.ToInt64() == -1)
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("Call to SetupDiGetClassDevs failed. Returning from Driver Info Fetch...");
                    return null;
                }

                //Declare the device info data structure 
                SetupAPIDriver.SP_DEVINFO_DATA DeviceInfoData = new SetupAPIDriver.SP_DEVINFO_DATA();
                DeviceInfoData.cbSize = (UInt32)Marshal.SizeOf(DeviceInfoData);
                SetupAPIDriver.SP_ALTPLATFORM_INFO_V2 AltPlatformInfo = new SetupAPIDriver.SP_ALTPLATFORM_INFO_V2();
                AltPlatformInfo.cbSize = Marshal.SizeOf(AltPlatformInfo);
                SetupAPIDriver.SP_INF_SIGNER_INFO InfSignerInfo = new SetupAPIDriver.SP_INF_SIGNER_INFO();
                InfSignerInfo.cbSize = Marshal.SizeOf(InfSignerInfo);

                IntPtr hr = SetupAPIDriver.SetupDiEnumDeviceInfo(PlugandPlugDevice, order, ref DeviceInfoData);
                // The result is compared with 1, so any failure, including an order past the last
                // device, skips all detail gathering.
                if (hr.ToInt32() == 1)
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("Device Info found, Fetching the device details...");

                    //Get the Device attributes
                    string strFriendlyName = GetRegistryProperty(PlugandPlugDevice, ref DeviceInfoData, SetupAPIDriver.RegPropertyType.SPDRP_FRIENDLYNAME);
                    string strDeviceDesc = GetRegistryProperty(PlugandPlugDevice, ref DeviceInfoData, SetupAPIDriver.RegPropertyType.SPDRP_DEVICEDESC);
                    // Only an empty string falls back to the device description.
                    if ("" == strFriendlyName)
                    {
                        strFriendlyName = strDeviceDesc;
                    }
                    GlobalObjects.AppLogger.WriteLogVerbose("Device attributes - Friendly Name = {0}", strFriendlyName);
                    // The driver key names the device's subkey under the configured class registry
                    // path. Every later registry read about the installed driver builds on it.
                    string strDriverKey = GetRegistryProperty(PlugandPlugDevice, ref DeviceInfoData, SetupAPIDriver.RegPropertyType.SPDRP_DRIVER);
                    GlobalObjects.AppLogger.WriteLogVerbose("Device attributes - Driver Key = {0}", strDriverKey);

                    //Enumerate driver details.
                    if (SetupAPIDriver.SetupDiBuildDriverInfoList(PlugandPlugDevice, ref DeviceInfoData, Convert.ToInt32(SetupAPIDriver.SPDIT.SPDIT_COMPATDRIVER)))
                    {
                        //Enumerate the driver info list  
                        SetupAPIDriver.SP_DRVINFO_DATA drvData = new SetupAPIDriver.SP_DRVINFO_DATA();
                        // cbSize is set once, and each SetupDiEnumDriverInfo call refills the same
                        // drvData.
                        drvData.cbSize = Marshal.SizeOf(drvData);
                        // Becomes true once any listed driver has an existing INF file. It decides
                        // whether the registry-only block after the loop runs.
                        bool retValue = false;

                        //Get Device and Driver info details
                        int DEVICE_INSTANCE_PATH_LENGTH = 256;
                        int requiredSize = 0;
                        // The instance ID buffer holds 256 characters. The ID becomes InstallId
                        // and is appended to the configured device instance registry path.
                        StringBuilder sbInstanceId = new StringBuilder(DEVICE_INSTANCE_PATH_LENGTH);
                        SetupAPIDriver.SetupDiGetDeviceInstanceId(PlugandPlugDevice, ref DeviceInfoData, sbInstanceId, DEVICE_INSTANCE_PATH_LENGTH, out requiredSize);
                        driverInfo.InstallId = sbInstanceId.ToString();

                        string driverInfoKeyPath = Path.Combine(GlobalObjects.GetKeyFromConfig<string>("DeviceInstanceRegKeyPath"), driverInfo.InstallId);
                        // Each value is read twice, once to test for null and once to cast. The
                        // cast to String[] throws for any other value type, which ends the whole
                        // lookup in the catch.
                        if (GlobalObjects.RegRead(driverInfoKeyPath, GlobalObjects.GetKeyFromConfig<string>("DriverHardwareId")) != null)
                        {
                            driverInfo.HardwareIds.AddRange((String[])GlobalObjects.RegRead(driverInfoKeyPath, GlobalObjects.GetKeyFromConfig<string>("DriverHardwareId")));
                        }

                        if (GlobalObjects.RegRead(driverInfoKeyPath, GlobalObjects.GetKeyFromConfig<string>("DriverCompatibleIds")) != null)
                        {
                            driverInfo.CompatibleIds.AddRange((String[])GlobalObjects.RegRead(driverInfoKeyPath, GlobalObjects.GetKeyFromConfig<string>("DriverCompatibleIds")));
                        }

                        IntPtr ptrBuffer = new IntPtr(0);
                        // The loop ends when SetupDiEnumDriverInfo returns false at the end of the
                        // compatible driver list. The index i also drives the skip rule below.
                        for (int i = 0; (SetupAPIDriver.SetupDiEnumDriverInfo(PlugandPlugDevice, ref DeviceInfoData, Convert.ToInt32(SetupAPIDriver.SPDIT.SPDIT_COMPATDRIVER), i, ref drvData)); i++)
                        {
                            ptrBuffer = new IntPtr(0);

                            SetupAPIDriver.SP_DRVINFO_DETAIL_DATA DriverInfoDetailData = new SetupAPIDriver.SP_DRVINFO_DETAIL_DATA();
                            DriverInfoDetailData.cbSize = Marshal.SizeOf(DriverInfoDetailData);
                            SetupAPIDriver.SP_DRVINFO_DETAIL_DATA_XP DriverInfoDetailDataXP = new SetupAPIDriver.SP_DRVINFO_DETAIL_DATA_XP();
                            DriverInfoDetailDataXP.cbSize = Marshal.SizeOf(DriverInfoDetailDataXP);

                            string drvDescs = string.Empty;
                            string infFileName = string.Empty;
                            string sectionName = string.Empty;

                            SetupAPIDriver.SetupDiGetDriverInfoDetail(PlugandPlugDevice, ref DeviceInfoData, ref drvData, ref DriverInfoDetailData, DriverInfoDetailData.cbSize, ref ptrBuffer);
                            drvDescs = DriverInfoDetailData.DrvDescription;
                            infFileName = DriverInfoDetailData.InfFileName;
                            sectionName = DriverInfoDetailData.SectionName;

                            // If the first layout gives an empty InfFileName, a second read with
                            // the XP layout replaces all three strings.
                            if (infFileName == string.Empty)
                            {
                                SetupAPIDriver.SetupDiGetDriverInfoDetailXP(PlugandPlugDevice, ref DeviceInfoData, ref drvData, ref DriverInfoDetailDataXP, DriverInfoDetailDataXP.cbSize, ref ptrBuffer);
                                drvDescs = DriverInfoDetailDataXP.DrvDescription;
                                infFileName = DriverInfoDetailDataXP.InfFileName;
                                sectionName = DriverInfoDetailDataXP.SectionName;
                            }

                            string drvDesc = drvDescs;

                            string deviceDrvRegPath = Path.Combine(GlobalObjects.GetKeyFromConfig<string>("DeviceClassRegKeyPath"), strDriverKey);

                            // Set on every pass with the same value, so DriverKey is filled
                            // whenever the list has at least one driver.
                            driverInfo.DriverKey = strDriverKey;

                            // For a device not marked connected, MatchingDeviceId is stored as the
                            // INF section even on passes that are skipped later. A kept driver
                            // below may overwrite it.
                            if (!driverInfo.IsConnected)
                            {
                                var metadataDesc = GlobalObjects.RegRead(deviceDrvRegPath, "MatchingDeviceId");
                                if (metadataDesc != null)
                                {
                                    driverInfo.InstalledInfSection = metadataDesc.ToString();
                                }
                            }

                            // Both descriptions are trimmed and lowercased before comparison, so
                            // 'USB Hub ' and 'usb hub' match. strDeviceDesc is changed in place,
                            // so later passes compare against the normalized value.
                            strDeviceDesc = strDeviceDesc.Trim();
                            strDeviceDesc = strDeviceDesc.ToLower();
                            drvDesc = drvDesc.Trim();
                            drvDesc = drvDesc.ToLower();
                            bool isproceedwithDriver = true;
                            // The driver at index 0 is always considered; later ones only when
                            // their description equals the device description. With descriptions
                            // 'Audio Device' and 'Other' at index 1, the second is skipped.
                            if (i > 0 && strDeviceDesc != drvDesc)
                            {
                                //skip
                                isproceedwithDriver = false;
                            }

                            if (!isproceedwithDriver)
                            {
                                continue;
                            }

                            // Only drivers whose INF exists on disk fill the installed fields.
                            // Each qualifying pass overwrites the last, so the last qualifying
                            // driver wins.
                            if (File.Exists(infFileName))
                            {
                                var driverName = GlobalObjects.RegRead(deviceDrvRegPath, "DeviceDriver");
                                if (driverName != null)
                                {
                                    string DriverNameString = driverName.ToString();
                                    // When the registry names a different INF file, compared
                                    // without case, the path is rebuilt from that name in the
                                    // directory returned by GetDirectoryPath(17).
                                    if (string.Compare(Path.GetFileName(infFileName), DriverNameString, true) != 0)
                                    {
                                        infFileName = Path.Combine(driverHelper.GetDirectoryPath(17), DriverNameString);
                                    }
                                }
                                string installedDate = string.Empty;
                                DateTime FileDriverDate;
                                // The registry date is preferred and parsed with the configured
                                // short date pattern. Without it, the date is read from the INF
                                // through InfParser.
                                var driverDate = GlobalObjects.RegRead(deviceDrvRegPath, GlobalObjects.GetKeyFromConfig<string>("MatchingDriverDate"));
                                if (driverDate != null)
                                {
                                    DateTimeFormatInfo formatinfo = new DateTimeFormatInfo();
                                    formatinfo.ShortDatePattern = GlobalObjects.GetKeyFromConfig<string>("DriverDateFormat");
                                    FileDriverDate = Convert.ToDateTime(driverDate, formatinfo);
                                }
                                else
                                {
                                    // Value not found, then get date from inf & use it

                                    FileDriverDate = InfParser.InfFileParser.GetInfDateVer(infFileName, ref installedDate);
                                }
                                string FileDriverVersion = string.Empty;
                                // The version also prefers the registry value, falling back to
                                // drvData.DriverVersion converted by driverHelper.GetVersion.
                                var driverVersion = GlobalObjects.RegRead(deviceDrvRegPath, GlobalObjects.GetKeyFromConfig<string>("MatchingDeviceDriverVersion"));
                                if (driverVersion != null)
                                {
                                    FileDriverVersion = driverVersion.ToString();
                                }
                                else
                                {
                                    // Value not found, then get version from driver dll
                                    FileDriverVersion = driverHelper.GetVersion(drvData.DriverVersion).ToString();
                                }
                                // MatchingDeviceId takes priority; the section name from the
                                // detail data is used only when that value is missing.
                                var matchingdeviceidvalue = GlobalObjects.RegRead(deviceDrvRegPath, "MatchingDeviceId");
                                if (matchingdeviceidvalue != null)
                                {
                                    driverInfo.InstalledInfSection = matchingdeviceidvalue.ToString();
                                }
                                else
                                {
                                    driverInfo.InstalledInfSection = sectionName;
                                }
                                driverInfo.InstalledDate = FileDriverDate;
                                driverInfo.InstalledVersion = FileDriverVersion;
                                driverInfo.InstalledInf = infFileName;
                                // The configured registry provider value is preferred over the
                                // provider name from the enumerated driver data.
                                var driverprovider = GlobalObjects.RegRead(deviceDrvRegPath, GlobalObjects.GetKeyFromConfig<string>("DriverProviderName"));
                                if (driverprovider != null)
                                {
                                    driverInfo.InstalledPublisher = driverprovider.ToString();
                                }
                                else
                                {
                                    driverInfo.InstalledPublisher = drvData.ProviderName;
                                }
                                retValue = true;
                            }
                        }

                        // Runs when no enumerated driver qualified, including an empty list. It
                        // fills the same fields from the driver registry key alone and leaves each
                        // one unset when its value is missing. The exception is InstalledVersion,
                        // which becomes an empty string.
                        if (!retValue)
                        {
                            GlobalObjects.AppLogger.WriteLogVerbose("In GetDriverInformation method, is Retvalue false, means Not Configured");
                            GlobalObjects.AppLogger.WriteLogVerbose("Device attributes - Driver Key = {0}", strDriverKey);
                            string deviceDrvRegPath = Path.Combine(GlobalObjects.GetKeyFromConfig<string>("DeviceClassRegKeyPath"), strDriverKey);
                            var driverName = GlobalObjects.RegRead(deviceDrvRegPath, "DeviceDriver");
                            if (driverName != null)
                            {
                                string DriverNameString = driverName.ToString();
                                // With no enumerated INF, the path is always built from the
                                // DeviceDriver registry name.
                                driverInfo.InstalledInf = Path.Combine(driverHelper.GetDirectoryPath(17), DriverNameString);
                            }
                            GlobalObjects.AppLogger.WriteLogVerbose("In GetDriverInformation method, driverInfo.InstalledInf = {0}", driverInfo.InstalledInf);
                            var driverDate = GlobalObjects.RegRead(deviceDrvRegPath, GlobalObjects.GetKeyFromConfig<string>("MatchingDriverDate"));
                            if (driverDate != null)
                            {
                                DateTimeFormatInfo formatinfo = new DateTimeFormatInfo();
                                formatinfo.ShortDatePattern = GlobalObjects.GetKeyFromConfig<string>("DriverDateFormat");
                                DateTime FileDriverDate = Convert.ToDateTime(driverDate, formatinfo);
                                driverInfo.InstalledDate = FileDriverDate;
                            }
                            string FileDriverVersion = string.Empty;
                            var driverVersion = GlobalObjects.RegRead(deviceDrvRegPath, GlobalObjects.GetKeyFromConfig<string>("MatchingDeviceDriverVersion"));
                            if (driverVersion != null)
                            {
                                FileDriverVersion = driverVersion.ToString();
                            }
                            driverInfo.InstalledVersion = FileDriverVersion;
                            var matchingdeviceidvalue = GlobalObjects.RegRead(deviceDrvRegPath, "MatchingDeviceId");
                            if (matchingdeviceidvalue != null)
                            {
                                driverInfo.InstalledInfSection = matchingdeviceidvalue.ToString();
                            }
                            var driverprovider = GlobalObjects.RegRead(deviceDrvRegPath, GlobalObjects.GetKeyFromConfig<string>("DriverProviderName"));
                            if (driverprovider != null)
                            {
                                driverInfo.InstalledPublisher = driverprovider.ToString();
                            }
                        }
                    }

                    if (driverInfo.HardwareIds.Count == 0)
                    {
                        //first entry as the hardware ID
                        string sHwid = GetRegistryProperty(PlugandPlugDevice, ref DeviceInfoData, SetupAPIDriver.RegPropertyType.SPDRP_HARDWAREID);
                        // The property string is added whole, as one entry, and only when it is
                        // not empty.
                        if ("" != sHwid)
                        {
                            driverInfo.HardwareIds.Add(sHwid);
                        }
                    }

                    if (driverInfo.CompatibleIds.Count == 0)
                    {
                        //Get the compatible Ids from the registry. If key does not exist we still ok.
                        string sHwid = GetRegistryProperty(PlugandPlugDevice, ref DeviceInfoData, SetupAPIDriver.RegPropertyType.SPDRP_COMPATIBLEIDS);
                        // As with hardware IDs, the compatible IDs property becomes a single entry
                        // when it is not empty.
                        if ("" != sHwid)
                        {
                            driverInfo.CompatibleIds.Add(sHwid);
                        }
                    }
                    // Holds the friendly name, or the device description when that is empty. It is
                    // set only when the device at order was found.
                    driverInfo.DriverName = strFriendlyName;
                }
            }
            catch (Exception e)
            {
                // Errors are logged rather than thrown, so callers get the partly filled object
                // instead of an exception.
                GlobalObjects.AppLogger.LogException("GetDriverInformation method Error", e);
            }
            finally
            {
                // Destroying the set in finally frees it on every path after SetupDiGetClassDevs
                // succeeded, exceptions included.
                if (PlugandPlugDevice.ToInt64() != -1)
                {
                    SetupAPIDriver.SetupDiDestroyDeviceInfoList(PlugandPlugDevice);
                }
            }

            GlobalObjects.AppLogger.WriteLogVerbose("GetDriverInformation done...");
            return driverInfo;
        }
        #endregion
    }
}
