/*
 * Resolves plug-and-play device arrivals into display names and class icons for a partial
 * DriverClassLibrary. A caller registers a window for device-interface notifications. Each arrival
 * structure given to GetDeviceInformation is split into parts that locate the device's registry
 * key. ReadRegistryDetails then takes a name from GetPortableSoundDevices or, failing that, from
 * GetConnectDeviceInformation, which walks SetupAPI device and driver lists. Each result is
 * appended to the shared _uSBDeviceInfo list, which CheckPnpDeviceList scans by class GUID in a
 * fixed priority order, saving a class icon as a PNG through GetSystemIcon.
 */
using BelbeRio.Base;
using BelbeRio.DriverLib;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;

namespace BelbeRio.DriverLib
{
    /// <summary>
    /// Class to enumerate the driver details of the system
    /// </summary>
    public partial class DriverClassLibrary
    {
        /// <summary>
        /// Gets the System driver information from the given Id
        /// </summary>
        /// <param name="strGUId">Device class guid</param>
        /// <param name="deviceInstancePath">Device instance path</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetConnectDeviceInformation(string strGUId, string deviceInstancePath)
        {
            // Returned unchanged when the handle is invalid. Otherwise each enumerated device
            // overwrites it, so the result is the matching device's name, or the last device
            // enumerated if none matched, or an empty string if nothing was enumerated.
            string deviceName = string.Empty;
            try
            {
                //Setup search flags for device properties to get
                SetupAPIDriver.ClassDevsFlags searchFlags =
                    SetupAPIDriver.ClassDevsFlags.AllEx |
                    SetupAPIDriver.ClassDevsFlags.Present |
                    SetupAPIDriver.ClassDevsFlags.Profile;

                // new Guid throws FormatException for a string not in GUID form; the catch below
                // logs it and the method returns the empty name.
                Guid mDeviceClassGuid = new Guid(strGUId);
                // deviceInstancePath is passed as the enumerator filter. Every SetupAPI call in
                // the loop below takes this handle, and SetupDiDestroyDeviceInfoList releases it
                // after the loop.
                IntPtr hDevInfo = SetupAPIDriver.SetupDiGetClassDevsWithEnum(ref mDeviceClassGuid, deviceInstancePath, IntPtr.Zero, searchFlags);

                // done stops the loop either when the enumeration runs out or once the device with
                // the matching instance id has been processed. iterator is the zero-based member
                // index handed to SetupDiEnumDeviceInfo.
                bool done = false;
                Int32 iterator = 0;

                // -1 is the invalid-handle value; in that case nothing is enumerated and the empty
                // name is returned after logging.
                if (hDevInfo.ToInt64() == -1)
                {
                    GlobalObjects.AppLogger.WriteLogVerbose(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(211944), new object[] { (-1).ToString() });
                    return deviceName;
                }

                //Enumerate all devices and get their details
                while (done == false)
                {
                    //Create the object to pass to SetupDiEnumDeviceInfo
                    SetupAPIDriver.SP_DEVINFO_DATA devInfoData = new SetupAPIDriver.SP_DEVINFO_DATA();
                    // SetupAPI reads cbSize to recognise the structure layout, so each structure
                    // here gets its marshalled size before its first use.
                    devInfoData.cbSize = (UInt32)(Marshal.SizeOf(devInfoData));

                    // The platform and signer structures are created on every pass but only
                    // SetupVerifyInfFile reads them, and only for the matched device.
                    SetupAPIDriver.SP_ALTPLATFORM_INFO_V2 mPlatform = new SetupAPIDriver.SP_ALTPLATFORM_INFO_V2();
                    mPlatform.cbSize = Marshal.SizeOf(mPlatform);

                    SetupAPIDriver.SP_INF_SIGNER_INFO sSignerInfo = new SetupAPIDriver.SP_INF_SIGNER_INFO();
                    sSignerInfo.cbSize = Marshal.SizeOf(sSignerInfo);
                    // Returns 1 while the index names a member of the set; any other value means
                    // the index has passed the end, and the else branch then ends the loop.
                    IntPtr success = SetupAPIDriver.SetupDiEnumDeviceInfo(hDevInfo, iterator, ref devInfoData);

                    if (success.ToInt32() == 1)
                    {
                        // The instance id read into this buffer is compared with
                        // deviceInstancePath further down to find the wanted device.
                        Int32 requredSize = 256;
                        Int32 dSize = 0;
                        StringBuilder DInstanceID = new StringBuilder(requredSize);
                        SetupAPIDriver.SetupDiGetDeviceInstanceId(hDevInfo, ref devInfoData, DInstanceID, requredSize, out dSize);
                        string sDeviceInsId = DInstanceID.ToString();

                        StringBuilder sbClassDescription = new StringBuilder(260);
                        int reqClass = 0;
                        // The class description depends only on mDeviceClassGuid, so every pass
                        // yields the same text; an empty result is replaced later by a default
                        // string.
                        success = SetupAPIDriver.SetupDiGetClassDescription(ref mDeviceClassGuid, sbClassDescription, 260u, ref reqClass);
                        string strCategoryName = sbClassDescription.ToString();

                        //Fill device information objects
                        DriverInformation driverInfo = new DriverInformation() { };
                        // The name is chosen in order: friendly name, then device description,
                        // then a loaded default string. This means DriverName is not empty by the
                        // time it is compared below.
                        driverInfo.DriverName = GetRegistryProperty(hDevInfo, ref devInfoData, SetupAPIDriver.RegPropertyType.SPDRP_FRIENDLYNAME);
                        if (string.IsNullOrEmpty(driverInfo.DriverName))
                        {
                            //if there is no name specified directly take the default one
                            driverInfo.DriverName = GetRegistryProperty(hDevInfo, ref devInfoData, SetupAPIDriver.RegPropertyType.SPDRP_DEVICEDESC);
                        }
                        if (string.IsNullOrEmpty(driverInfo.DriverName))
                        {
                            //Device name was null so assign the default string
                            driverInfo.DriverName = StringLoader.GetString(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(211798));
                        }

                        // Assigned for every enumerated device before the instance-id check, which
                        // is why a set with no matching device returns the last device's name.
                        deviceName = driverInfo.DriverName;
                        // The comparison ignores case because the third argument is true. Only the
                        // device with this instance id has its driver details collected, and the
                        // loop stops after it.
                        if (string.Compare(deviceInstancePath, sDeviceInsId, true) == 0)
                        {
                            // DriverKey is a relative registry key name. It is later joined to a
                            // base path to read driver values such as date, version, INF name and
                            // publisher.
                            driverInfo.DriverKey = GetRegistryProperty(hDevInfo, ref devInfoData, SetupAPIDriver.RegPropertyType.SPDRP_DRIVER);
                            SetupAPIDriver.SetupDiGetDeviceInstanceId(hDevInfo, ref devInfoData, DInstanceID, requredSize, out dSize);
                            driverInfo.InstallId = DInstanceID.ToString();
                            driverInfo.ClassGUID = GetRegistryProperty(hDevInfo, ref devInfoData, SetupAPIDriver.RegPropertyType.SPDRP_CLASSGUID);
                            driverInfo.CategoryName = strCategoryName;
                            if (string.IsNullOrEmpty(driverInfo.CategoryName))
                            {
                                //Device class was null so assign the default string
                                driverInfo.CategoryName = StringLoader.GetString(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(212078));
                            }
                            UInt32 node_status, pattern;
                            // IsConnected is false only when the status call returns
                            // CR_NO_SUCH_DEVINST; any other return value counts as connected. The
                            // problem output is kept in nodeStatus.
                            driverInfo.IsConnected = (SetupAPIDriver.CM_Get_DevNode_Status(out node_status, out pattern, devInfoData.DevInst, 0) != CR_NO_SUCH_DEVINST);
                            driverInfo.nodeStatus = (int)pattern;

                            // AddDevice records whether any branch below filled in driver details;
                            // it also decides whether the default-category fallback further down
                            // runs.
                            bool AddDevice = false;
                            GlobalObjects.AppLogger.WriteLogVerbose(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(175426), new object[] { driverInfo.DriverName });
                            GlobalObjects.AppLogger.WriteLogVerbose(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(212132), new object[] { driverInfo.CategoryName });
                            //Find installed driver details
                            GlobalObjects.AppLogger.WriteLogVerbose(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(212236), new object[] { });
                            // Driver type 2 is used for building, enumerating and destroying this
                            // list alike. When building fails, no INF data is collected and only
                            // the id fallbacks below run.
                            if (SetupAPIDriver.SetupDiBuildDriverInfoList(hDevInfo, ref devInfoData, 2))
                            {
                                SetupAPIDriver.SP_DRVINFO_DATA mDriverInfoData = new SetupAPIDriver.SP_DRVINFO_DATA();
                                // Created once and reused; each SetupDiEnumDriverInfo call
                                // overwrites its contents with the next driver.
                                mDriverInfoData.cbSize = Marshal.SizeOf(mDriverInfoData);

                                GlobalObjects.AppLogger.WriteLogVerbose(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(212368), new object[] { });
                                // Stays false when the list turns out empty, which triggers the
                                // registry-only fallback after the loop.
                                bool DriverList = false;
                                // Enumeration continues until SetupDiEnumDriverInfo returns false
                                // for index i.
                                for (int i = 0; SetupAPIDriver.SetupDiEnumDriverInfo(hDevInfo, ref devInfoData, 2, i, ref mDriverInfoData); i++)
                                {
                                    DriverList = true;
                                    GlobalObjects.AppLogger.WriteLogVerbose(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(212498), new object[] { });
                                    SetupAPIDriver.SP_DRVINFO_DETAIL_DATA mDriverDetailData = new SetupAPIDriver.SP_DRVINFO_DETAIL_DATA();
                                    mDriverDetailData.cbSize = Marshal.SizeOf(mDriverDetailData);
                                    IntPtr nullRef = new IntPtr(0);
                                    SetupAPIDriver.SetupDiGetDriverInfoDetail(hDevInfo, ref devInfoData, ref mDriverInfoData, ref mDriverDetailData, mDriverDetailData.cbSize, ref nullRef);
                                    // detail data is valid if null-ref or insufficient-buffer error is returned
                                    string drvDescription = mDriverDetailData.DrvDescription;
                                    string infFileName = mDriverDetailData.InfFileName;
                                    string infSectionName = mDriverDetailData.SectionName;
                                    // An empty INF name from the first detail layout triggers a
                                    // second query with the alternative layout. That layout's
                                    // fields then replace all three values.
                                    if (infFileName == string.Empty)
                                    {
                                        //windows XP
                                        SetupAPIDriver.SP_DRVINFO_DETAIL_DATA_XP mDriverDetailData_Xp = new SetupAPIDriver.SP_DRVINFO_DETAIL_DATA_XP();
                                        mDriverDetailData_Xp.cbSize = Marshal.SizeOf(mDriverDetailData_Xp);
                                        SetupAPIDriver.SetupDiGetDriverInfoDetailXP(hDevInfo, ref devInfoData, ref mDriverInfoData, ref mDriverDetailData_Xp, mDriverDetailData_Xp.cbSize, ref nullRef);
                                        // detail data is valid if null-ref or insufficient-buffer error is returned
                                        drvDescription = mDriverDetailData_Xp.DrvDescription;
                                        infFileName = mDriverDetailData_Xp.InfFileName;
                                        infSectionName = mDriverDetailData_Xp.SectionName;
                                    }
                                    GlobalObjects.AppLogger.WriteLogVerbose(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(212642), new object[] { drvDescription });
                                    GlobalObjects.AppLogger.WriteLogVerbose(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(212808), new object[] { infFileName });

                                    // Only the first listed driver (i is 0), or one whose
                                    // description equals the device name ignoring case, is
                                    // examined. For example, with three entries where entry 2
                                    // matches the name, entries 0 and 2 are examined and entry 1
                                    // is skipped.
                                    if ((i <= 0) || (string.Compare(driverInfo.DriverName, drvDescription, true) == 0))
                                    {
                                        // Candidates whose INF file is not on disk contribute
                                        // nothing.
                                        if (File.Exists(infFileName))
                                        {
                                            // The driver's registry key is the base path joined
                                            // with DriverKey; every value read below for this
                                            // candidate comes from it.
                                            string driverPath = Path.Combine(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(173988), driverInfo.DriverKey);
                                            object val = Registry.GetValue(driverPath, PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(174106), null);
                                            if (val != null)
                                            {
                                                string infname = val.ToString();
                                                // When the registry names an INF that is not
                                                // contained in the path SetupAPI reported, the path
                                                // is rebuilt from a system directory plus that name,
                                                // so the registry value wins.
                                                if (!infFileName.Contains(infname))
                                                {
                                                    infFileName = Path.Combine(driverHelper.GetDirectoryPath(17), infname);
                                                }
                                            }
                                            DateTime dateInf;
                                            string version = string.Empty;
                                            // The date comes from the registry, parsed with the
                                            // given short date pattern. Only when that value is
                                            // absent is the INF itself parsed, which also fills
                                            // version by reference.
                                            object regDate = Registry.GetValue(driverPath, PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(151206), null);
                                            if (regDate != null)
                                            {
                                                dateInf = Convert.ToDateTime(regDate, new System.Globalization.DateTimeFormatInfo { ShortDatePattern = PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(147680) });
                                            }
                                            else
                                            {
                                                dateInf = InfParser.InfFileParser.GetInfDateVer(infFileName, ref version);
                                            }

                                            string strversion = string.Empty;
                                            // A registry version string takes precedence;
                                            // otherwise the packed DriverVersion from the driver
                                            // info data is converted through
                                            // driverHelper.GetVersion.
                                            object regVersion = Registry.GetValue(driverPath, PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(151176), null);
                                            if (regVersion != null)
                                            {
                                                strversion = regVersion.ToString();
                                            }
                                            else
                                            {
                                                strversion = driverHelper.GetVersion(mDriverInfoData.DriverVersion).ToString();
                                            }

                                            // Keeps the candidate with the latest date. When dates
                                            // are equal, the later candidate replaces the earlier
                                            // one because the test is less-than-or-equal.
                                            if (driverInfo.InstalledDate <= dateInf)
                                            {
                                                driverInfo.InstalledDate = dateInf;
                                                driverInfo.InstalledVersion = strversion;
                                                driverInfo.InstalledInf = infFileName;
                                                driverInfo.InstalledInfSection = infSectionName;
                                                // The publisher comes from the registry when
                                                // present, otherwise from the provider name SetupAPI
                                                // reported.
                                                object regPublisher = Registry.GetValue(driverPath, PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(87658), null);
                                                if (regPublisher != null)
                                                {
                                                    driverInfo.InstalledPublisher = regPublisher.ToString();
                                                }
                                                else
                                                {
                                                    driverInfo.InstalledPublisher = mDriverInfoData.ProviderName;
                                                }

                                                // Both lists are cleared before reloading, so a
                                                // newer candidate does not append to an older
                                                // candidate's ids. Both are read from the device key
                                                // built from the instance id.
                                                driverInfo.HardwareIds.Clear();
                                                driverInfo.CompatibleIds.Clear();
                                                string devInfo = Path.Combine(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(174704), driverInfo.InstallId);
                                                // The value is read once to test for presence and
                                                // again to copy it; the cast expects a multi-string
                                                // value.
                                                if (Registry.GetValue(devInfo, PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(174804), null) != null)
                                                    driverInfo.HardwareIds.AddRange(((string[])Registry.GetValue(devInfo, PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(174804), null)));

                                                if (Registry.GetValue(devInfo, PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(174828), null) != null)
                                                    driverInfo.CompatibleIds.AddRange(((string[])Registry.GetValue(devInfo, PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(174828), null)));

                                                // get install parameters
                                                SetupAPIDriver.SP_DRVINSTALL_PARAMS mDeviceInstallParams = new SetupAPIDriver.SP_DRVINSTALL_PARAMS();
                                                mDeviceInstallParams.cbSize = Marshal.SizeOf(mDeviceInstallParams);
                                                // The install parameters supply both the rank
                                                // formatted below and the flags used as the signing
                                                // fallback.
                                                SetupAPIDriver.SetupDiGetDriverInstallParams(hDevInfo, ref devInfoData, ref mDriverInfoData, ref mDeviceInstallParams);
                                                // Only the last six characters of the formatted rank
                                                // are kept. For example, an eight-character result
                                                // 12345678 becomes 345678, while results of six
                                                // characters or fewer stay unchanged.
                                                driverInfo.InstalledRank = mDeviceInstallParams.Rank.ToString(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(175526));
                                                if (driverInfo.InstalledRank.Length > 6)
                                                {
                                                    driverInfo.InstalledRank = driverInfo.InstalledRank.Substring(driverInfo.InstalledRank.Length - 6);
                                                }

                                                GlobalObjects.AppLogger.WriteLogVerbose(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(212982), new object[] { });
                                                // When INF verification succeeds, the driver counts
                                                // as signed if a digital signer name came back. When
                                                // verification fails, the DNF_INF_IS_SIGNED bit in
                                                // the install flags decides instead.
                                                if (SetupAPIDriver.SetupVerifyInfFile(infFileName, ref mPlatform, ref sSignerInfo))
                                                {
                                                    driverInfo.IsInstalledSigned = !string.IsNullOrEmpty(sSignerInfo.DigitalSigner);
                                                }
                                                else
                                                {
                                                    driverInfo.IsInstalledSigned = ((mDeviceInstallParams.Flags & DNF_INF_IS_SIGNED) != 0);
                                                }
                                                GlobalObjects.AppLogger.WriteLogVerbose(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(213160), new object[] { infFileName, driverInfo.IsInstalledSigned });
                                                AddDevice = true;
                                            }
                                        }
                                    }
                                }

                                // Registry-only path, used when SetupAPI listed no drivers for the
                                // device but it has a driver key. Values come straight from the
                                // driver key, without checking that the INF file exists.
                                if (!DriverList && !string.IsNullOrEmpty(driverInfo.DriverKey))
                                {
                                    GlobalObjects.AppLogger.WriteLogVerbose(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(175532), new object[] { });
                                    GlobalObjects.AppLogger.WriteLogVerbose(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(175702), new object[] { driverInfo.DriverKey });
                                    string driverPath = Path.Combine(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(173988), driverInfo.DriverKey);
                                    object regDate = Registry.GetValue(driverPath, PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(151206), null);
                                    if (regDate != null)
                                    {
                                        // Uses the same date pattern as the loop above, so both
                                        // paths yield dates parsed the same way.
                                        driverInfo.InstalledDate = Convert.ToDateTime(regDate, new System.Globalization.DateTimeFormatInfo { ShortDatePattern = PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(147680) });
                                    }
                                    object regVersion = Registry.GetValue(driverPath, PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(151176), null);
                                    if (regVersion != null)
                                    {
                                        driverInfo.InstalledVersion = regVersion.ToString();
                                    }
                                    object infname = Registry.GetValue(driverPath, PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(174106), null);
                                    if (infname != null)
                                    {
                                        // The INF path is rebuilt from the directory returned by
                                        // driverHelper.GetDirectoryPath(17) and the registry INF
                                        // name, as the loop does when the names disagree.
                                        driverInfo.InstalledInf = Path.Combine(driverHelper.GetDirectoryPath(17), infname.ToString());
                                    }
                                    object rank = Registry.GetValue(driverPath, PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(175796), null);
                                    if (rank != null)
                                    {
                                        driverInfo.InstalledVersion = rank.ToString();
                                    }
                                    object publisher = Registry.GetValue(driverPath, PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(87658), null);
                                    if (publisher != null)
                                    {
                                        driverInfo.InstalledVersion = publisher.ToString();
                                    }
                                    // The return value is not checked; IsInstalledSigned depends
                                    // only on whether sSignerInfo holds a signer name afterwards.
                                    SetupAPIDriver.SetupVerifyInfFile(driverInfo.InstalledInf, ref mPlatform, ref sSignerInfo);
                                    driverInfo.IsInstalledSigned = !string.IsNullOrEmpty(sSignerInfo.DigitalSigner);

                                    // Hardware and compatible ids are reloaded from the device's
                                    // registry key. Each list is cleared first, so only the
                                    // registry values remain.
                                    string devInfo = Path.Combine(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(174704), driverInfo.InstallId);
                                    driverInfo.HardwareIds.Clear();
                                    if (Registry.GetValue(devInfo, PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(174804), null) != null)
                                        driverInfo.HardwareIds.AddRange(((string[])Registry.GetValue(devInfo, PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(174804), null)));

                                    driverInfo.CompatibleIds.Clear();
                                    if (Registry.GetValue(devInfo, PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(174828), null) != null)
                                        driverInfo.CompatibleIds.AddRange(((string[])Registry.GetValue(devInfo, PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(174828), null)));

                                    AddDevice = true;
                                }

                                GlobalObjects.AppLogger.WriteLogVerbose(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(213382), new object[] { });
                            }

                            GlobalObjects.AppLogger.WriteLogVerbose(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(213516), new object[] { });
                            // When no branch above found registry ids, the device's own
                            // hardware-id property is used as a single entry; an empty property
                            // leaves the list empty.
                            if (driverInfo.HardwareIds.Count == 0)
                            {
                                string HardwareIds = GetRegistryProperty(hDevInfo, ref devInfoData, SetupAPIDriver.RegPropertyType.SPDRP_HARDWAREID);
                                if (HardwareIds != string.Empty)
                                {
                                    driverInfo.HardwareIds.Add(HardwareIds);
                                }
                            }

                            // Same single-entry fallback, using the compatible-ids property.
                            if (driverInfo.CompatibleIds.Count == 0)
                            {
                                string CompatibleIds = GetRegistryProperty(hDevInfo, ref devInfoData, SetupAPIDriver.RegPropertyType.SPDRP_COMPATIBLEIDS);
                                if (CompatibleIds != string.Empty)
                                {
                                    driverInfo.CompatibleIds.Add(CompatibleIds);
                                }
                            }

                            // Runs only when the category fell back to the default string and no
                            // branch set AddDevice. It re-reads the registry ids when at least one
                            // hardware id exists, then marks the device as added.
                            if ((driverInfo.CategoryName == StringLoader.GetString(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(212078))) && !AddDevice)
                            {
                                if (driverInfo.HardwareIds.Count > 0)
                                {
                                    string devInfo = Path.Combine(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(174704), driverInfo.InstallId);
                                    if (Registry.GetValue(devInfo, PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(174804), null) != null)
                                        driverInfo.HardwareIds.AddRange(((string[])Registry.GetValue(devInfo, PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(174804), null)));

                                    if (Registry.GetValue(devInfo, PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(174828), null) != null)
                                        driverInfo.CompatibleIds.AddRange(((string[])Registry.GetValue(devInfo, PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(174828), null)));
                                }
                                AddDevice = true;
                            }

                            // Processing the matched device ends the enumeration. The driver list
                            // is destroyed with the same driver type used to build it.
                            done = true;
                            SetupAPIDriver.SetupDiDestroyDriverInfoList(hDevInfo, ref devInfoData, 2);
                        }
                    }
                    else
                    {
                        done = true;
                    }
                    iterator++;
                }

                SetupAPIDriver.SetupDiDestroyDeviceInfoList(hDevInfo);
            }
            catch (Exception e)
            {
                // Any exception, including a malformed GUID string, is logged, and whatever name
                // was gathered so far is returned.
                GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(213652), e);
            }
            return deviceName;
        }

        /// <summary>
        /// Saves the icon of the given device class and returns its path
        /// </summary>
        /// <param name="ClassGuid">Device class guid</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetSystemIcon(Guid ClassGuid)
        {
            // Stays empty when the class icon cannot be loaded or saving fails, so callers receive
            // an empty string rather than an exception.
            string iconpath = string.Empty;
            try
            {
                IntPtr HIcon;
                int size;
                // A nonzero return means an icon handle was loaded for the class GUID.
                if (0 != SetupAPIDriver.SetupDiLoadClassIcon(ref ClassGuid, out HIcon, out size))
                {
                    Icon icon = Icon.FromHandle(HIcon);
                    Bitmap bitmap = icon.ToBitmap();
                    // The target path is built by GlobalObjects.GetPNPDevicePath from a fixed
                    // argument; the bitmap is saved there as PNG and that path is returned.
                    iconpath = GlobalObjects.GetPNPDevicePath(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(213710));
                    bitmap.Save(iconpath, System.Drawing.Imaging.ImageFormat.Png);
                }
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(213736), e);
            }
            return iconpath;
        }

        /// <summary>
        /// To know if a new scan is needed directly listen to windows messages for hardware isntallation
        /// </summary>
        /// <param name="windowHandle">Windows handler</param>
        /// <param name="Device">Class guid</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RegisterUsbDeviceNotification(IntPtr windowHandle, Guid Device)
        {
            try
            {
                // The filter names the class GUID to watch, with type value 5 and the reserved and
                // name fields set to zero, before it is copied to unmanaged memory.
                SetupAPIDriver.DevBroadcastDeviceinterface devBroadcastDeviceInterface = new SetupAPIDriver.DevBroadcastDeviceinterface
                {
                    DeviceType = 0x5,
                    Reserved = 0,
                    ClassGuid = Device,
                    Name = 0
                };

                // Size is set after the initializer because it needs Marshal.SizeOf of the filled
                // structure. The same size then sizes the unmanaged buffer.
                devBroadcastDeviceInterface.Size = Marshal.SizeOf(devBroadcastDeviceInterface);
                IntPtr devBroadcastDeviceInterfaceBuffer = Marshal.AllocHGlobal(devBroadcastDeviceInterface.Size);

                // Copies the managed filter into the native buffer that RegisterDeviceNotification
                // reads; the resulting handle is kept in notificationHandle.
                Marshal.StructureToPtr(devBroadcastDeviceInterface, devBroadcastDeviceInterfaceBuffer, true);

                // Register for the device events. 
                notificationHandle = RegisterDeviceNotification(windowHandle, devBroadcastDeviceInterfaceBuffer, 0);
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(213766), e);
            }
        }

        /// <summary>
        /// To take the name of the filled calss guid and return the result that can use by caller
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CheckPnpDeviceList(ref string DeviceName, ref string strIconPath)
        {
            try
            {
                // Classes are checked in a fixed order, and the first hit returns true. Within a
                // class, the last entry, the one most recently appended by ReadRegistryDetails,
                // supplies the name and icon.
                var Storage = _uSBDeviceInfo.Where(q => q.ClassGuid == PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(211964)).ToList();
                if (Storage.Count > 0)
                {
                    DeviceName = Storage.LastOrDefault().DeviceName;
                    strIconPath = GetSystemIcon(new Guid(Storage.LastOrDefault().ClassGuid));
                    return true;
                }

                var Monitor = _uSBDeviceInfo.Where(q => q.ClassGuid == PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(213834)).ToList();
                if (Monitor.Count > 0)
                {
                    // Entries for one class GUID select the last entry of a different class GUID.
                    // If that second list is empty, LastOrDefault yields null, the member access
                    // throws, the catch logs it and the method returns false.
                    var MonitorDevices = _uSBDeviceInfo.Where(q => q.ClassGuid == PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(211886)).ToList();
                    DeviceName = MonitorDevices.LastOrDefault().DeviceName;
                    strIconPath = GetSystemIcon(new Guid(MonitorDevices.LastOrDefault().ClassGuid));
                    return true;
                }

                var DiskDrive = _uSBDeviceInfo.Where(q => q.ClassGuid == PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(211926)).ToList();
                if (DiskDrive.Count > 0)
                {
                    // Same pairing as above: one GUID tests for presence and another supplies the
                    // entry.
                    var DiskDevices = _uSBDeviceInfo.Where(q => q.ClassGuid == PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(212208)).ToList();
                    DeviceName = DiskDevices.LastOrDefault().DeviceName;
                    strIconPath = GetSystemIcon(new Guid(DiskDevices.LastOrDefault().ClassGuid));
                    return true;
                }

                var USB = _uSBDeviceInfo.Where(q => q.ClassGuid == PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(211808)).ToList();
                if (USB.Count > 0)
                {
                    // Same pairing again for the last class in the priority order.
                    var USBDevices = _uSBDeviceInfo.Where(q => q.ClassGuid == PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(211860)).ToList();
                    DeviceName = USBDevices.LastOrDefault().DeviceName;
                    strIconPath = GetSystemIcon(new Guid(USBDevices.LastOrDefault().ClassGuid));
                    return true;
                }
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(213828), e);
            }
            // Reached when none of the listed classes is present, or after any exception.
            return false;
        }

        /// <summary>
        /// Parses the symbolic name of a device-interface arrival into a registry key path. If that
        /// key exists under HKEY_LOCAL_MACHINE, it records the device through ReadRegistryDetails.
        /// Returns true whenever the name splits into at least three parts, even when the key is
        /// missing; returns false for shorter names or on exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetDeviceInformation(SetupAPIDriver.DEV_BROADCAST_DEVICEINTERFACE dvi)
        {
            try
            {
                //dbcc_name for pid and vid
                
                string[] parts = dvi.dbcc_name.Split('#');

                // For example, a#b#c#d gives four parts, and only the first three are used. The
                // type name starts two characters after a marker found in the first part; if the
                // marker is absent, IndexOf returns -1 and the substring starts at index 1.
                if (parts.Length >= 3)
                {
                    //SYSTEM NAME
                    string typeName = parts[0].Substring(parts[0].IndexOf(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(213868)) + 2);
                    string id = parts[1];
                    string uid = parts[2];
                    //id == VID PID
                    //uid == FULLINSTALLID (ala internalid)

                    string keyName = PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(213876) + typeName + PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(49034) + id + PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(49034) + uid;
                    string usbName = typeName + PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(49034) + id + PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(49034) + uid;
                    // OpenSubKey returns null when the key does not exist, in which case nothing
                    // is recorded; the key is opened read-only.
                    RegistryKey regKey = Registry.LocalMachine.OpenSubKey(keyName);
                    if (regKey != null)
                    {
                        // regKey.Name is the full path including the hive name, which is the form
                        // Registry.GetValue needs in ReadRegistryDetails.
                        ReadRegistryDetails(regKey.Name, usbName);
                    }
                    return true;
                }
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(213940), e);
            }
            return false;
        }

        /// <summary>
        /// Chooses a class GUID and display name for one device key and appends them, with the
        /// device path, to _uSBDeviceInfo. It tries GetPortableSoundDevices with true and then
        /// false, and falls back to GetConnectDeviceInformation only if both return empty. When a
        /// sound-device name is found, its GUID replaces the registry value as the stored class
        /// GUID.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadRegistryDetails(string regPath, string usbPath)
        {
            try
            {
                string deviceName = string.Empty;
                string subKeyConfigManager = regPath;
                // If this value is missing, val is null and val.ToString() below throws; the catch
                // logs it and no entry is added.
                object val = Registry.GetValue(subKeyConfigManager, PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(213984), null);
                object driverkey = Registry.GetValue(subKeyConfigManager, PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(174804), null);
                regPath = regPath + PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(214006) + val;
                string isPortable = val.ToString();
                
                string guid = string.Empty;
                // guid is filled by reference and is used only when a non-empty name came back.
                deviceName = GetPortableSoundDevices(ref guid,true);
                if (string.IsNullOrEmpty(deviceName))
                    deviceName = GetPortableSoundDevices(ref guid, false);
                // The fallback receives val as the class GUID text and usbPath as the instance
                // path to match. If val is not a valid GUID, that method logs and returns an empty
                // name, which is still stored.
                if (string.IsNullOrEmpty(deviceName))
                    deviceName = GetConnectDeviceInformation(val.ToString(), usbPath);
                else
                    val = guid;

                //portable speaker shows as sound device as usb classguid...so need to check if it obtains new guid
            
                _uSBDeviceInfo.Add(new USBDeviceInfo()
                {
                    ClassGuid = val.ToString(),
                    DeviceName = deviceName,
                    DevicePath = usbPath,
                });
            }
            catch (Exception e)
            {
                // Any failure, such as a missing registry value, is logged and leaves
                // _uSBDeviceInfo unchanged.
                GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(214018), e);
            }
        }
    }
}
