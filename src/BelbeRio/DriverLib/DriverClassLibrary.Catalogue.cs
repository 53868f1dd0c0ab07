/*
 * Looks up newer versions of installed drivers and components by sending an encrypted XML
 * inventory to a configured web service and merging the decrypted XML reply back into the caller's
 * objects. GetLatestDrivers turns the driver list into a request and posts it to the "UTMUrl"
 * endpoint, retrying once on "Link_3". It then fills the Available* fields of each driver whose
 * DriverId matches a returned DrvId. GetLatestComponents posts OS and Office version details,
 * checks each returned component against the Uninstall or Office registry keys to set its status,
 * and replaces the caller's list. Both methods record reachability in the shared
 * "InternetConnection" registry value, and smaller helpers handle duplicate detection, rank-to-ID
 * mapping and version trimming.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml;
using BelbeRio.Base;
using BelbeRio.DriverLib.Helper;
using BelbeRio.DriverLib.InfParser;
using BelbeRio.Settings;
using BelbeRio.Utility;
using Microsoft.Win32;

namespace BelbeRio.DriverLib
{
    public partial class DriverClassLibrary
    {
        /// <summary>
        /// To Check duplication of the Driver (based on code )
        /// </summary>
        /// <param name="driverList"></param>
        /// <param name="driver"></param>
        /// <returns></returns>
        private int DriverDuplicate(List<DriverInformation> driverList, DriverInformation driver)
        {
            // Candidates must match name and installed version ignoring case, plus installed date,
            // connection state and the counts of hardware and compatible IDs; the equal counts are
            // what let the loops below index both lists with the same i.
            var driverDupl = driverList.Where((d) => string.Compare(d.DriverName, driver.DriverName, true) == 0 && string.Compare(d.InstalledVersion, driver.InstalledVersion, true) == 0 && d.InstalledDate == driver.InstalledDate && d.IsConnected == driver.IsConnected && d.HardwareIds.Count == driver.HardwareIds.Count && d.CompatibleIds.Count == driver.CompatibleIds.Count);
            // Only the candidates are walked; the method returns the DriverId of the first one
            // whose ID lists also match, otherwise -1.
            if (driverDupl.Count() > 0)
            {
                foreach (var item in driverDupl)
                {
                    bool bMatch = true;
                    // Hardware IDs are compared position by position ignoring case, so the same
                    // IDs in another order are not a duplicate. Example: ["A","B"] against
                    // ["b","a"] fails at index 0.
                    for (int i = 0; i < item.HardwareIds.Count; i++)
                    {
                        if (string.Compare(item.HardwareIds[i], driver.HardwareIds[i], true) == 0)// NO CASE
                        {
                            continue;
                        }
                        else
                        {
                            bMatch = false;
                            break;
                        }
                    }
                    if (bMatch)
                    {
                        // Compatible IDs are checked only after every hardware ID matched, using
                        // the same ordered, case-insensitive rule.
                        for (int i = 0; i < item.CompatibleIds.Count; i++)// NO CASE
                        {
                            if (string.Compare(item.CompatibleIds[i], driver.CompatibleIds[i], true) == 0)
                            {
                                continue;
                            }
                            else
                            {
                                bMatch = false;
                                break;
                            }
                        }
                        if (bMatch)
                        {
                            // The first fully matching entry wins; later entries in driverList are
                            // not examined.
                            return item.DriverId;
                        }
                    }
                }
            }

            // -1 means no duplicate was found, which is also the result for an empty driverList.
            return -1;
        }

        /// <summary>
        /// Sends the drivers inventory to the service and updates matching entries in place,
        /// returning the last service code. The code starts as Error and keeps that value if an
        /// exception occurs before the first post assigns it. Progress goes through
        /// driverScanProgress only when workerThread is not null, with stage values 2, 3 and 4, or
        /// -1 after a NoInternet result.
        /// </summary>
        private ServiceReturnCode GetLatestDrivers(ref List<DriverInformation> drivers, ref System.ComponentModel.BackgroundWorker workerThread)
        {
            GlobalObjects.AppLogger.WriteLogVerbose("Entry");

            var returnCode = ServiceReturnCode.Error;
            try
            {
                // 1- fetch source
                string uTMSource = GlobalObjects.GetUTMSource();

                // 2- build UPDATE request
                SystemDrivers sysDrivers = new SystemDrivers();
                // The target string is "Windows NT " followed by driverHelper.GetTargetOSVersion.
                sysDrivers.target = "Windows NT " + driverHelper.GetTargetOSVersion;
                sysDrivers.source = uTMSource;
                sysDrivers.productID = 143;

                // Each DriverInformation is converted with ToDriver, so the request keeps the same
                // order and count as drivers.
                sysDrivers.Drivers = drivers.Select(ToDriver).ToList();

                GlobalObjects.AppLogger.WriteLogVerbose("system target: {0}, # of sysDriversInf {1}", sysDrivers.target, sysDrivers.Drivers.Count);

                // 3- SERIALIZE
                string xmlDrivers = InfFileParser.XmlSerialize(sysDrivers);
                string filepath = "BUTM_" + DateTime.Now.ToString("ddMMyyyy_hhmm");

                GlobalObjects.AppLogger.WriteLogVerbose("Serialize: Complted");

                //Encrypt update request
                string encryptedText = GlobalObjects.CryptographyHelper.EncryptText(xmlDrivers);
                GlobalObjects.AppLogger.WriteLogVerbose("EncryptText: Complted");

                // Stage value 2 is reported with the total driver count before anything is posted.
                if (workerThread != null)
                    driverScanProgress.Invoke(0, drivers.Count(), "", 2, true);

                // 4- NET call => product information
                string url = GlobalObjects.GetKeyFromConfig<string>("UTMUrl") + @"/product/getklist";
                DriversModel driversModel = new DriversModel()
                {
                    Drivers = encryptedText
                };
                var netHelper = new NetHelper();
                GlobalObjects.AppLogger.WriteLogVerbose("PostDataToWeb: Sending");
                // PostDataToWeb sets returnCode through its out parameter, and that code drives
                // the registry flag and the fallback below.
                var postResponseUTMPrimary = netHelper.PostDataToWeb<DriversModel, DriversModel>(url, driversModel, out returnCode);
                GlobalObjects.AppLogger.WriteLogVerbose("PostDataToWeb: Response");
                // NoInternet writes 1 to the "InternetConnection" DWORD and any other result
                // writes 0, so the value reflects only the first attempt.
                if (returnCode == ServiceReturnCode.NoInternet)
                {
                    GlobalObjects.SetCommonRegValue<int>("InternetConnection", 1, RegistryValueKind.DWord);
                    if (workerThread != null)
                        driverScanProgress.Invoke(0, drivers.Count(), "", -1, true);
                }
                else
                {
                    GlobalObjects.SetCommonRegValue<int>("InternetConnection", 0, RegistryValueKind.DWord);
                }

                // A second attempt against "Link_3" runs when the first post gave Error or
                // NoInternet or when "UTMUrl" is missing; its response and return code replace the
                // first ones.
                if (returnCode == ServiceReturnCode.Error || returnCode == ServiceReturnCode.NoInternet || GlobalObjects.GetKeyFromConfig<string>("UTMUrl") == null)
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("UTMLink Call");
                    url = GlobalObjects.GetKeyFromConfig<string>("Link_3") + @"/product/getklist";
                    GlobalObjects.AppLogger.WriteLogVerbose("PostDataToWeb: Sending");
                    postResponseUTMPrimary = netHelper.PostDataToWeb<DriversModel, DriversModel>(url, driversModel, out returnCode);
                    GlobalObjects.AppLogger.WriteLogVerbose("PostDataToWeb: Response");
                }
                if (workerThread != null)
                    driverScanProgress.Invoke(0, drivers.Count(), "", 3, true);

                /* ScanOptimize */
                ScanStatus scanStatus = GlobalObjects.GENERAL_SETTINGS.GetLastScanStaus();
                // When the last scan recorded no missing drivers and its UpdateDate is set, not
                // MinValue, and at most 48 hours before the current UTC time, the reply is dropped
                // and Success returned, so no driver is marked outdated. Example: an UpdateDate 30
                // hours ago skips processing; one 49 hours ago does not.
                if (scanStatus != null && scanStatus.OldMissingDrivers == 0 && scanStatus.UpdateDate.HasValue && scanStatus.UpdateDate.Value != DateTime.MinValue && (DateTime.UtcNow - scanStatus.UpdateDate.Value).TotalHours <= 48)
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("GetLatestDrivers: ScanOptimize");
                    returnCode = ServiceReturnCode.Success;
                    postResponseUTMPrimary.Drivers = null;
                }

                // 5- Handle BasicModel Response
                if (returnCode == ServiceReturnCode.Success && postResponseUTMPrimary.Drivers != null)
                {
                    var postResponseStr = postResponseUTMPrimary.Drivers;
                    // An empty reply payload counts as success with nothing to update.
                    if (string.IsNullOrEmpty(postResponseStr))
                    {
                        returnCode = ServiceReturnCode.Success;

                    }
                    else if (postResponseStr.Contains("patch"))
                    {
                        // A reply containing the text "patch" is logged and turned into Error, and
                        // no driver is changed.
                        returnCode = ServiceReturnCode.Error;
                        GlobalObjects.AppLogger.WriteLogVerbose("drivers Response [ERROR]: {0}", postResponseStr);
                    }
                    else if (!string.IsNullOrEmpty(postResponseStr.ToString()))
                    {
                        // Trimming the Quotes from Request and Response
                        postResponseStr = postResponseStr.Trim('"');
                        // Decrypt the Request
                        postResponseStr = GlobalObjects.CryptographyHelper.DecryptText(postResponseStr);
                        GlobalObjects.AppLogger.WriteLogVerbose("DecryptText: Complted");
                        // The decrypted text is loaded into an XmlDocument before deserializing,
                        // so malformed XML throws here, before any driver is touched, and is
                        // logged by the catch below.
                        XmlDocument postResponseDoc = new XmlDocument();
                        postResponseDoc.LoadXml(postResponseStr);



                        // The reply is deserialized into SystemDriverResponse, whose DriversRes
                        // holds one entry per offered update.
                        var objSysDriverResponse = InfFileParser.XmlUpdateDeSerialize<SystemDriverResponse>(postResponseDoc.OuterXml);
                        GlobalObjects.AppLogger.WriteLogVerbose("objSysDriverResponse: DriversRes={0}", objSysDriverResponse.DriversRes.Count);

                        DriverInformation driver = null;
                        foreach (var driverUpdate in objSysDriverResponse.DriversRes)
                        {
                            // Replies are matched to drivers by DriverId equal to DrvId; entries
                            // with no matching driver are ignored, and if several drivers share an
                            // Id only the first is updated.
                            driver = drivers.FirstOrDefault((drv) => drv.DriverId == driverUpdate.DrvId);
                            if (driver != null)
                            {
                                // Convert.ToDateTime parses DrvDate using the current culture's
                                // date format.
                                driver.AvailableDate = Convert.ToDateTime(driverUpdate.DrvDate);
                                // The offered version is normalised by
                                // driverHelper.FormatVersionString before being stored.
                                driver.AvailableVersion = driverHelper.FormatVersionString(driverUpdate.Version, false);
                                driver.AvailablePublisher = driverUpdate.Provider;

                                driver.AvailableInf = driverUpdate.inf;
                                driver.AvailableCatFile = driverUpdate.CatalogFile;
                                driver.AvailableRank = driverUpdate.rank;
                                // GetHardwareId uses the rank to pick which of this driver's own
                                // hardware or compatible IDs the offer applies to.
                                driver.AvailableHardwareId = GetHardwareId(driverUpdate.rank, driver);
                                driver.Url = driverUpdate.url;
                                driver.Md5 = driverUpdate.md5;

                                // AgeDifference is the offered date minus the installed date, so
                                // an offer dated before the installed driver gives a negative
                                // difference.
                                driver.AgeDifference = driver.AvailableDate - driver.InstalledDate;
                                // Every driver the service returned is flagged outdated; no local
                                // version comparison is made.
                                driver.IsOutdated = true;
                                driver.bTrustedPublisher = driverUpdate.trustPub;
                            }
                        }
                        GlobalObjects.AppLogger.WriteLogVerbose("Processing completed");
                    }
                }
                // Stage value 4 is sent after processing, including when the reply was empty,
                // rejected or skipped.
                if (workerThread != null)
                    driverScanProgress.Invoke(0, drivers.Count(), "", 4, true);
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed; the caller receives returnCode as last
                // assigned.
                GlobalObjects.AppLogger.LogException("BelbeRio.GetDriversUpdate", ex);
            }
            GlobalObjects.AppLogger.WriteLogVerbose("Exit: {0}", returnCode);
            return returnCode;
        }

        /// <summary>
        /// Get Updates Status
        /// </summary>
        /// <param name="comp"></param>
        /// <param name="workerThread"></param>
        /// <returns></returns>
        public ServiceReturnCode GetLatestComponents(ref List<ComponentInformation> comp, ref System.ComponentModel.BackgroundWorker workerThread)
        {
            GlobalObjects.AppLogger.WriteLogVerbose("Entry");

            // The request object carries the component OS version and the Office version string.
            var serverTime = new SystemComponents();
            // The initial Success is overwritten by the out parameter of the post below.
            var returnCode = ServiceReturnCode.Success;
            var netHelper = new NetHelper();
            var tempComponent = new List<ComponentResponse>();
            
            try
            {
                serverTime.target = driverHelper.GetComponentOSVersion;
                serverTime.msOfficeVersion = driverHelper.GetMSOfficeVersion();
                
                string xmlComponents = InfFileParser.XmlSerialize(serverTime);
                string filepath = "BUTM_" + DateTime.Now.ToString("ddMMyyyy_hhmm");

                GlobalObjects.AppLogger.WriteLogVerbose("Serialize: Complted");

                //Encrypt update request

                string encryptedText = GlobalObjects.CryptographyHelper.EncryptText(xmlComponents);
                GlobalObjects.AppLogger.WriteLogVerbose("EncryptText: Complted");

                // 4- NET call => product information
                string url = GlobalObjects.GetKeyFromConfig<string>("UTMUrl") + @"/product/getstatus";
                DriversModel driversModel = new DriversModel() { Drivers = encryptedText };
                GlobalObjects.AppLogger.WriteLogVerbose("PostDataToWeb: Sending");
                var postResponse = netHelper.PostDataToWeb<DriversModel, DriversModel>(url, driversModel, out returnCode);
                GlobalObjects.AppLogger.WriteLogVerbose("PostDataToWeb: Response");

                // Same "InternetConnection" flag as the driver path: 1 for NoInternet, 0
                // otherwise.
                if (returnCode == ServiceReturnCode.NoInternet)
                {
                    GlobalObjects.SetCommonRegValue<int>("InternetConnection", 1, RegistryValueKind.DWord);
                }
                else
                {
                    GlobalObjects.SetCommonRegValue<int>("InternetConnection", 0, RegistryValueKind.DWord);
                }

                // 5- Handle BasicModel Response
                if (returnCode == ServiceReturnCode.Success && postResponse.Drivers != null)
                {
                    var postResponseStr = postResponse.Drivers;
                    // An empty payload counts as success, and no components are collected.
                    if (string.IsNullOrEmpty(postResponseStr))
                    {
                        returnCode = ServiceReturnCode.Success;

                    }
                    else if (postResponseStr.Contains("patch"))
                    {
                        // A reply containing "patch" is logged and treated as Error, leaving the
                        // collected list empty.
                        returnCode = ServiceReturnCode.Error;
                        GlobalObjects.AppLogger.WriteLogVerbose("drivers Response [ERROR]: {0}", postResponseStr);
                    }
                    else if (!string.IsNullOrEmpty(postResponseStr.ToString()))
                    {
                        // Trimming the Quotes from Request and Response
                        postResponseStr = postResponseStr.Trim('"');
                        // Decrypt the Request
                        postResponseStr = GlobalObjects.CryptographyHelper.DecryptText(postResponseStr);
                        GlobalObjects.AppLogger.WriteLogVerbose("DecryptText: Complted");

                        XmlDocument postResponseDoc = new XmlDocument();
                        postResponseDoc.LoadXml(postResponseStr);



                        // The decrypted XML is deserialized into ComponentResult; each entry is
                        // handled by its compType below.
                        var resultComponents = InfFileParser.XmlUpdateDeSerialize<ComponentResult>(postResponseDoc.OuterXml);
                        GlobalObjects.AppLogger.WriteLogVerbose("objSysDriverResponse: DriversRes={0}", resultComponents.ComponentResponseResult.Count);


                        int count = resultComponents.ComponentResponseResult.Count;
                        foreach (ComponentResponse objCResponse in resultComponents.ComponentResponseResult)
                        {
                            // The Guid is trimmed in place because it becomes a registry subkey
                            // name.
                            objCResponse.Guid = objCResponse.Guid.Trim();
                            if (objCResponse.compType == (int)ComponentType.FileComponent)
                            {
                                // The Guid is looked up under the Uninstall key and then under the
                                // WOW6432Node Uninstall key; the first that opens becomes a full
                                // "HKEY_LOCAL_MACHINE\..." path, which Registry.GetValue below
                                // needs because it takes a root key name in the path.
                                string sQuery = Path.Combine("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall", objCResponse.Guid);
                                RegistryKey oReg = Registry.LocalMachine.OpenSubKey(sQuery);
                                if (oReg != null)
                                {
                                    sQuery = Path.Combine("HKEY_LOCAL_MACHINE\\", sQuery);
                                    oReg.Close();
                                }
                                else
                                {
                                    sQuery = Path.Combine("SOFTWARE\\WOW6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall", objCResponse.Guid);
                                    oReg = Registry.LocalMachine.OpenSubKey(sQuery);
                                    if (oReg != null)
                                    {
                                        sQuery = Path.Combine("HKEY_LOCAL_MACHINE\\", sQuery);
                                        oReg.Close();
                                    }
                                }
                                // If neither key opened, a path is still built from the processor
                                // architecture: the plain Uninstall key on X86, otherwise the
                                // WOW6432Node one. Registry.GetValue returns null for a missing
                                // key, so the component then reads as not installed.
                                if (oReg == null)
                                {
                                    if (NativeWin32Calls.GetPlatform() == cEnumsAll.PROC_ARCHITECTURE.X86)
                                        sQuery = Path.Combine("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall", objCResponse.Guid);
                                    else
                                        sQuery = Path.Combine("HKEY_LOCAL_MACHINE\\SOFTWARE\\WOW6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall", objCResponse.Guid);
                                }
                                // Each value falls back to null when absent, and only non-null
                                // values overwrite the response fields.
                                object oDspVersion = Microsoft.Win32.Registry.GetValue(sQuery, "DisplayVersion", null);
                                object oCompName = Microsoft.Win32.Registry.GetValue(sQuery, "DisplayName", null);
                                object oInstDate = Microsoft.Win32.Registry.GetValue(sQuery, "InstallDate", null);
                                object oInstPublisher = Microsoft.Win32.Registry.GetValue(sQuery, "Publisher", null);
                                object oInstPath = Microsoft.Win32.Registry.GetValue(sQuery, "InstallLocation", null);


                                objCResponse.Guid = (objCResponse.Guid);
                                if (oInstDate != null)
                                {
                                    objCResponse.InstallDate = oInstDate.ToString();
                                }

                                if (oCompName != null)
                                {
                                    objCResponse.DisplayName = oCompName.ToString();
                                }
                                // Progress is reported for each file component with its display
                                // name and stage value 0.
                                if(workerThread!=null)
                                    driverScanProgress.Invoke(count++, resultComponents.ComponentResponseResult.Count, objCResponse.DisplayName, 0, false);

                                if (oInstPublisher != null)
                                {
                                    objCResponse.InstallPublisher = oInstPublisher.ToString();
                                }

                                // Update status

                                Version avlVersion = new Version(objCResponse.AvailableVersion);
                                // The available version is parsed into Version and then loses a
                                // trailing zero field, so "2.5.0" becomes "2.5". Text Version
                                // cannot parse throws and ends the whole method through the outer
                                // catch.
                                objCResponse.AvailableVersion = UpdateAvailableVersion(avlVersion.ToString());
                                // No DisplayVersion means the component is not installed, so it is
                                // marked active with status Available.
                                if (oDspVersion == null)
                                {
                                    objCResponse.IsActive = true;
                                    objCResponse.Severity = ComponentStatus.Available.ToString();
                                }
                                else
                                {
                                    // Versions are compared as Version objects, so "10.0" is newer
                                    // than "9.9". Because the offered version was trimmed, an
                                    // installed "2.5.0" against an offered "2.5.0" compares 2.5.0
                                    // with 2.5, is greater, and counts as Updated.
                                    var IVersion = new Version(oDspVersion.ToString());
                                    objCResponse.InstallVersion = IVersion.ToString();
                                    var AVersion = new Version(objCResponse.AvailableVersion);
                                    int compare = IVersion.CompareTo(AVersion);
                                    if (compare > 0 || compare == 0)
                                    {
                                        objCResponse.Severity = ComponentStatus.Updated.ToString();
                                    }
                                    else if (compare < 0)
                                    {
                                        objCResponse.IsActive = true;
                                        // Only an older installed version is Outdated; it is also
                                        // marked active.
                                        objCResponse.Severity = ComponentStatus.Outdated.ToString();
                                    }
                                }
                                // Every file component is kept, whatever its status.
                                tempComponent.Add(objCResponse);
                            }
                            else if (objCResponse.compType == (int)ComponentType.OfficeComponent)//2=>office
                            {
                                // Office components need a recognised Office version; when
                                // GetMSProductID returns empty the component is dropped.
                                string productID = GetMSProductID();
                                if (productID != string.Empty)
                                {
                                    // The key is built from the product code,
                                    // Constants.OfficeHomeKey and the Guid, and the component is
                                    // kept only when that key does not exist.
                                    string sQuery = Path.Combine("SOFTWARE\\Microsoft\\Office", productID) + "\\" + Constants.OfficeHomeKey + objCResponse.Guid;
                                    RegistryKey oReg = Registry.LocalMachine.OpenSubKey(sQuery);
                                    if (oReg == null)
                                    {
                                        tempComponent.Add(objCResponse);
                                    }
                                }
                            }
                        }
                    }
                }
                /* ScanOptimize */
                ScanStatus scanStatusOpt = GlobalObjects.GENERAL_SETTINGS.GetLastScanStaus();
                // The same 48-hour check as for drivers, but it runs after the components were
                // collected, so it only forces Success and clears the payload.
                if (scanStatusOpt != null && scanStatusOpt.OldMissingDrivers == 0 && scanStatusOpt.UpdateDate.HasValue && scanStatusOpt.UpdateDate.Value != DateTime.MinValue && (DateTime.UtcNow - scanStatusOpt.UpdateDate.Value).TotalHours <= 48)
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("GetLatestComponents: ScanOptimize");
                    returnCode = ServiceReturnCode.Success;
                    postResponse.Drivers = null;
                }

                try
                {
                    // Results are copied into new ComponentInformation objects; IsOutdated is true
                    // for any Severity other than Updated, so Available counts as outdated too.
                    var tempComp = new List<ComponentInformation>();

                    tempComponent.ForEach(delegate (ComponentResponse t)
                    {
                        tempComp.Add(new ComponentInformation()
                        {
                            Id = t.Id,
                            Date = t.Date,
                            DisplayName = t.DisplayName,
                            InstallDate = t.InstallDate,
                            InstallCommandLine = t.InstallCommandLine,
                            InstallPublisher = t.InstallPublisher,
                            Publisher = t.Publisher,
                            InstallVersion = t.InstallVersion,
                            AvailableVersion = t.AvailableVersion,
                            Severity = t.Severity,
                            IsOutdated = t.Severity != ComponentStatus.Updated.ToString(),
                            IsActive = t.IsActive,
                            Size = t.Size,
                            url = t.url,
                            Hash = t.Hash,
                            Icon = t.Icon,
                            Guid = t.Guid,
                        });

                    });
                    // The caller's list is replaced, not merged; when this line is reached after
                    // an empty or rejected reply it becomes an empty list.
                    comp = tempComp;
                }

                catch (Exception ex)
                {
                    // This inner catch only logs, so returnCode keeps its value and comp stays as
                    // passed in.
                    GlobalObjects.AppLogger.LogException("BelbeRio.GetComponentsUpdate", ex);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("BelbeRio.GetComponentsUpdate", ex);
                // Any exception outside the copy step is logged, sets Error and leaves comp as
                // passed in.
                returnCode = ServiceReturnCode.Error;
            }
            return returnCode;
        }
        /// <summary>
        /// Get MS Product
        /// </summary>
        /// <returns></returns>
        public string GetMSProductID()
        {
            // Stays empty for any Office version string other than the five cases below, and when
            // the lookup throws.
            string productID = string.Empty;
            try
            {
                var officeVersion = driverHelper.GetMSOfficeVersion();
                // Matching is exact and case-sensitive; the 64-bit "Office 16.0 (64-bit)" string
                // maps to its own code, separate from plain "Office 16.0".
                switch (officeVersion)
                {
                    case "Office 16.0":
                        productID = Constants.Office16Code;
                        break;
                    case "Office 15.0":
                        productID = Constants.Office15Code;
                        break;
                    case "Office 14.0":
                        productID = Constants.Office14Code;
                        break;
                    case "Office 12.0":
                        productID = Constants.Office12Code;
                        break;
                    case "Office 16.0 (64-bit)":
                        productID = Constants.Office64OnlyCode;
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("DriverClassLibrary.GetMSProductID", ex);
            }

            return productID;

        }

        /// <summary>
        /// To get the Available version of the Component removes the lastdot if its 0 (1.1.0=>1.1)
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        public string UpdateAvailableVersion(string version)
        {
            string newSeq = version;
            try
            {
                // Without a dot, LastIndexOf gives -1 and the whole string is parsed; a
                // non-numeric tail throws, which is caught and returns the input unchanged.
                int last = Convert.ToInt32(newSeq.Substring(newSeq.LastIndexOf('.') + 1));
                if (last == 0)
                {
                    // For a dotless "0" this Substring length is -1 and throws, so the catch
                    // returns "0" unchanged.
                    newSeq = newSeq.Substring(0, newSeq.LastIndexOf('.'));
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("BelbeRio.UpdateAvailableVersion", ex);
                return newSeq;
            }
            return newSeq;
        }
        /// <summary>
        ///  Get the HardwareID
        /// </summary>
        /// <param name="rank"></param>
        /// <param name="driverInformation"></param>
        /// <returns></returns>
        private string GetHardwareId(string rank, DriverInformation driverInformation)
        {
            // The last four characters of the rank, counted by the untrimmed length, are parsed as
            // a number.
            int rankVal = 0;
            if (int.TryParse(rank.Trim().Substring(rank.Length - 4), out rankVal))
            {
                // Below 2000, the value modulo 1000 indexes HardwareIds, otherwise CompatibleIds.
                // Example: a rank ending "1002" gives HardwareIds[2]; one ending "2001" gives
                // CompatibleIds[1].
                if (rankVal < 2000)
                {
                    rankVal = rankVal % 1000;
                    return driverInformation?.HardwareIds?[rankVal];
                }
                rankVal = rankVal % 1000;
                return driverInformation?.CompatibleIds?[rankVal];
            }
            // A rank whose tail is not a number falls back to the first hardware ID.
            return driverInformation?.HardwareIds?[0];
        }

        private void CreateXMLfile(string xmlContent, string xmlFileName)
        {
            try
            {
                // The file goes into the user's app data folder under the given name.
                xmlFileName = Path.Combine(GlobalObjects.GetUserAppData(), xmlFileName);
                // Any existing file is deleted first so that AppendAllText writes into an empty
                // file instead of adding to old content.
                if (File.Exists(xmlFileName))
                    File.Delete(xmlFileName);
                File.AppendAllText(xmlFileName, xmlContent);
            }
            catch (Exception ex)
            {
                // Failures, such as an unwritable folder, are only logged.
                GlobalObjects.AppLogger.LogException("BelbeRio.CreateXMLfile", ex);
            }
        }
    }
}
