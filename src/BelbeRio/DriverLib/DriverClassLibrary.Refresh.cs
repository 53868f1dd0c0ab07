/*
 * Builds and maintains the in-memory list of installed devices and their drivers by enumerating
 * devices through SetupAPI and reading driver details from the registry. RefreshDrivers walks the
 * device set one index at a time. It either creates a DriverInformation entry or updates the one
 * already in DriverList with the same instance id. It then prunes entries with the fallback
 * category, saves the list, and sets RefreshScanResult. IsValidDriverKeyAndNodeStatus checks one
 * entry's key and status against the same registry class path. The event accessors only forward
 * subscriptions to private delegate fields shared with the rest of the partial class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using BelbeRio.Base;
using BelbeRio.DriverLib.Helper;
using BelbeRio.DriverLib.InfParser;
using BelbeRio.Utility;
using Newtonsoft.Json;

namespace BelbeRio.DriverLib
{
    public partial class DriverClassLibrary
    {
       //scan
       [Description("OutDated Driver Found")]
        public event delItemFound OutdatedDriverItemFound
        {
            // Subscriptions go straight to the private delegate field, so raising the event
            // elsewhere in the class reaches every handler added here.
            add { outdatedDriverItemFound += value; }
            remove { outdatedDriverItemFound -= value; }
        }
       [Description("Game Component Item Found")]
       public event delItemFound GameComponentItemFound
       {
           add { gameComponentItemFound += value; }
           remove { gameComponentItemFound -= value; }
       }
       
       //install
       [Description("Installation Start")]
        public event DriverInstallStartDelegate DriverInstallStart
        {
            add { driverInstallStart += value; }
            remove { driverInstallStart -= value; }
        }
       [Description("Installation Progress")]
        public event InstallProgressDelegate DriverInstallProgress
        {
            add { driverInstallProgress += value; }
            remove { driverInstallProgress -= value; }
        }
       [Description("Installation Complete")]
        public event InstallCompleteDelegate DriverInstallComplete
        {
            add { driverInstallComplete += value; }
            remove { driverInstallComplete -= value; }
        }
       [Description("Install Untrusted")]
        public event InstallUntrustedDelegate DriverInstallUntrusted
        {
            add { driverInstallUntrusted += value; }
            remove { driverInstallUntrusted -= value; }
        }
       [Description("Image Download Complete")]
        public event ImageDownloadComplete ImgDownloadComplete
        {
            // This event is backed by the field cdv, not by a field named after the event.
            add { cdv += value; }
            remove { cdv -= value; }
        }
       
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsValidDriverKeyAndNodeStatus(string DriverKey , Boolean bIsconnected , int nodeStatus)
        {
            // Stays false on any path not set below, and also when a registry read throws, because
            // the catch only logs.
            bool bResult = false;
            try
            {
               // With a driver key, the OEM INF value under that key's class registry path is
               // enough to pass the first check; without a key, only a connected device with
               // status 0 passes.
               if((!string.IsNullOrEmpty(DriverKey)))
               {
                   // Path.Combine with a single argument returns it unchanged, so drvpath is just
                   // the class registry root.
                   string drvpath=Path.Combine (StringEnum.GetStringValue(RegistryStore.Reg_SYSTEM_CURRENT_CONTROLSET_CLASS_PATH));
                   if (Registry.GetValue(Path.Combine(drvpath, DriverKey),StringEnum.GetStringValue(RegistryStore.REG_OEM_INF_NAME),null) != null)
                   {
                       bResult = true;
                   }
                   else if(bIsconnected && nodeStatus == 0)
                   {
                       bResult = true;
                   }
               }
               else if (bIsconnected && nodeStatus == 0)
               {
                   bResult = true;
               }
                
               // Any nonzero node status overrides the earlier checks, so true needs nodeStatus 0.
               // For example, a key with an INF value and nodeStatus 28 gives false, while no key,
               // connected and status 0 gives true.
               if(bResult && nodeStatus !=0)
               {
                   bResult = false;                     
               }
            }
            catch (Exception ex)
            {
                // Logs all three inputs with the exception so a failed lookup can be traced; the
                // method still returns normally.
                GlobalObjects.AppLogger.LogException(string.Format("DriverKey={0} bIsconnected{1} nodeStatus{2} ", DriverKey,bIsconnected,nodeStatus), ex);
            }
            return bResult;
        }

  
         [MethodImpl(MethodImplOptions.NoInlining)]
        public void RefreshDrivers()
        {
            try
            {
                int deviceIndex;
                GlobalObjects.AppLogger.WriteLogVerbose("RefreshDrivers(in) start", new object[] {  });
                // When the ConnectedDeviceOnly setting is 0, DIGCF_PRESENT and DIGCF_PROFILE are
                // added, so only devices present in the current hardware profile are listed. Any
                // other value keeps all classes, including devices not present.
                int ni_RefreshDrivers = GlobalObjects.GetKeyFromConfig<int>("ConnectedDeviceOnly");
                SetupAPIDriver.ClassDevsFlags lm_RefreshDrivers = SetupAPIDriver.ClassDevsFlags.DIGCF_ALLCLASSES;
                if (ni_RefreshDrivers == 0)
                {
                    lm_RefreshDrivers = lm_RefreshDrivers | SetupAPIDriver.ClassDevsFlags.DIGCF_PRESENT | SetupAPIDriver.ClassDevsFlags.DIGCF_PROFILE;
                }
                                
                // SetupDiGetClassDevs signals failure with INVALID_HANDLE_VALUE, which is -1 as a
                // pointer.
                IntPtr NO_DEVCLASS_FOUND = new IntPtr(-1);

                Guid class_guid;
                class_guid = new Guid();
                // With DIGCF_ALLCLASSES the class GUID argument is ignored, so an empty GUID is
                // passed.
                IntPtr h = SetupAPIDriver.SetupDiGetClassDevs(ref class_guid, IntPtr.Zero, IntPtr.Zero, lm_RefreshDrivers);
                // Comparing as Int64 works for both 32-bit and 64-bit pointer sizes. On failure
                // the method returns early without touching DriverList or RefreshScanResult.
                if (h.ToInt64() == NO_DEVCLASS_FOUND.ToInt64())
                {                    
                   GlobalObjects.AppLogger.WriteLogVerbose("Device Class not found: {0}. Full COM exception: {1}", new object[] { NO_DEVCLASS_FOUND.ToString() });
                   return;
                }
                else
                {
                    Boolean lc = true;
                    deviceIndex = 0;
                    while (lc)
                    {
                        try
                        {
                            SetupAPIDriver.SP_DEVINFO_DATA devinfo_data= new SetupAPIDriver.SP_DEVINFO_DATA();
                            // SetupAPI rejects the structure unless cbSize matches the marshalled
                            // size, so it is set on every fresh instance.
                            devinfo_data.cbSize = (uint)Marshal.SizeOf(devinfo_data);

                            IntPtr res= SetupAPIDriver.SetupDiEnumDeviceInfo(h, deviceIndex, ref devinfo_data);
                            
                            // A return of 1 means a device exists at this index. Any other value
                            // ends the loop, which is how enumeration stops after the last device.
                            if (res.ToInt32() == 1)
                            {
                                StringBuilder s1 = new StringBuilder(260);
                                int n =0;
                                res = SetupAPIDriver.SetupDiGetClassDescription(ref devinfo_data.ClassGuid,s1, (uint)s1.Capacity, ref n);

                                string cateName = s1.ToString();

                                // Devices whose class description contains "Unknown" are skipped
                                // entirely and never enter DriverList.
                                if (!cateName.ToString().Contains("Unknown"))
                                {


                                    // An empty class description gets the fallback category
                                    // string; entries with this category are removed again after
                                    // the loop.
                                    if (string.IsNullOrEmpty(cateName))
                                    {
                                        cateName = StringLoader.GetString("00000000");
                                    }

                                    string sClassGuid = GetRegistryProperty(h, ref devinfo_data, SetupAPIDriver.RegPropertyType.SPDRP_CLASSGUID);
                                    // The friendly name is preferred, then the device description,
                                    // and then the fallback name loaded below.
                                    string devName = GetRegistryProperty(h, ref devinfo_data, SetupAPIDriver.RegPropertyType.SPDRP_FRIENDLYNAME);
                                    if (string.IsNullOrEmpty(devName))
                                    {
                                        devName = GetRegistryProperty(h, ref devinfo_data, SetupAPIDriver.RegPropertyType.SPDRP_DEVICEDESC);
                                    }

                                    Boolean bShowDevice = true;

                                    if (string.IsNullOrEmpty(devName))
                                    {
                                        devName = StringLoader.GetString("00000001");

                                        // A device with no name, the fallback category and an
                                        // empty hardware ID is not shown. A device with no name
                                        // but a hardware ID is still listed under the fallback
                                        // name.
                                        if ((cateName == StringLoader.GetString("00000000")) && (GetRegistryProperty(h, ref devinfo_data, SetupAPIDriver.RegPropertyType.SPDRP_HARDWAREID) == string.Empty))
                                        {
                                            bShowDevice = false;
                                        }
                                        
                                    }

                                    if (bShowDevice)//this is to stop showing the device which category and device names are empty
                                    {
                                        uint myDevstatus, myDevstatus1;
                                        // A device counts as connected unless the status query
                                        // returns CR_NO_SUCH_DEVINST. The second output value is
                                        // later stored as nodeStatus.
                                        Boolean myIsConnected = (SetupAPIDriver.CM_Get_DevNode_Status(out myDevstatus, out myDevstatus1, devinfo_data.DevInst, 0) != CR_NO_SUCH_DEVINST);

                                        int nBufferSize = 256;
                                        int nSize = 0;
                                        StringBuilder sbDeviceInstanceId = new StringBuilder(nBufferSize);
                                        // The buffer holds 256 characters; the instance id read
                                        // into it is the key used to match existing entries.
                                        SetupAPIDriver.SetupDiGetDeviceInstanceId(h, ref devinfo_data, sbDeviceInstanceId, nBufferSize, out nSize);
                                        string installId = sbDeviceInstanceId.ToString();
                                          
                                        // Matching on InstallId lets repeated refreshes update
                                        // entries in place instead of growing the list.
                                        DriverInformation item = DriverList.FirstOrDefault(di => di.InstallId == installId);
                                        if (item == null)
                                        {
                                            //not found
                                            item = new DriverInformation();

                                            // DriverId is the enumeration index, so it can change
                                            // between refreshes if the device order changes.
                                            item.DriverId = deviceIndex;
                                            item.DriverKey = GetRegistryProperty(h, ref devinfo_data, SetupAPIDriver.RegPropertyType.SPDRP_DRIVER);
                                            item.DriverName = devName;
                                            item.InstallId = installId;
                                            item.ClassGUID = sClassGuid;
                                            item.CategoryName = cateName;
                                            item.IsConnected = myIsConnected;
                                            item.nodeStatus = (int)myDevstatus1;

                                            // Only entries with a driver registry key get INF,
                                            // date, version and ID details; others keep the
                                            // defaults of a new DriverInformation.
                                            if (!string.IsNullOrEmpty(item.DriverKey))
                                            {
                                                string drvpath = Path.Combine(StringEnum.GetStringValue(RegistryStore.Reg_SYSTEM_CURRENT_CONTROLSET_CLASS_PATH), item.DriverKey);

                                                object o = Registry.GetValue(drvpath, StringEnum.GetStringValue(RegistryStore.REG_OEM_INF_NAME), null);
                                                if (o != null)
                                                {
                                                    string s2 = o.ToString();
                                                    // Only the INF file name is stored in the registry,
                                                    // so it is joined to the directory returned for 17
                                                    // to give a full path.
                                                    item.InstalledInf = Path.Combine(driverHelper.GetDirectoryPath(17), s2);
                                                }

                                                string sfilePath = null;

                                                //InstalledDate
                                                object values = Registry.GetValue(drvpath, StringEnum.GetStringValue(RegistryStore.REG_OEM_SETUP_DATE), null);

                                                // The registry setup date is parsed with the
                                                // resource short date pattern. If it is absent, the
                                                // date comes from the installed INF, and
                                                // GetInfDateVer also fills sfilePath through ref for
                                                // use as the version fallback below.
                                                item.InstalledDate = values != null ? Convert.ToDateTime(values, new System.Globalization.DateTimeFormatInfo(){ ShortDatePattern = StringLoader.GetString("ge_strFormShortDatePattern")}) : InfFileParser.GetInfDateVer(item.InstalledInf, ref sfilePath);
                                                object valueVer = Registry.GetValue(drvpath, StringEnum.GetStringValue(RegistryStore.REG_OEM_VERSION), null);
                                                // If the registry has no version, the value left in
                                                // sfilePath by the date lookup is used. That value
                                                // is null when the registry date was found, since
                                                // GetInfDateVer was not called then.
                                                item.InstalledVersion = valueVer != null ? valueVer.ToString() : sfilePath;

                                                if (string.IsNullOrEmpty(item.InstalledVersion))
                                                {
                                                    // Covers the case where the registry date existed
                                                    // but the version did not, by reading the INF again
                                                    // just for sfilePath.
                                                    InfFileParser.GetInfDateVer(item.InstalledInf, ref sfilePath);
                                                    item.InstalledVersion = sfilePath;
                                                }
                                                // Lists are cleared before filling so stale IDs
                                                // never mix with the current ones.
                                                item.HardwareIds.Clear();
                                                item.CompatibleIds.Clear();
                                                string regpath = Path.Combine(StringEnum.GetStringValue(RegistryStore.REG_INST_PTH), item.InstallId);
                                                if (Registry.GetValue(regpath, StringEnum.GetStringValue(RegistryStore.REG_HARDWARE_ID), null) != null)
                                                {
                                                    // Registry.GetValue returns multi-string values as
                                                    // string[], which the cast relies on. The value is
                                                    // read twice, once to test for null and once to
                                                    // copy.
                                                    item.HardwareIds.AddRange((string[])Registry.GetValue(regpath, StringEnum.GetStringValue(RegistryStore.REG_HARDWARE_ID), null));
                                                }
                                                if (Registry.GetValue(regpath, StringEnum.GetStringValue(RegistryStore.REG_COMP_ID), null) != null)
                                                {
                                                    item.CompatibleIds.AddRange((string[])Registry.GetValue(regpath, StringEnum.GetStringValue(RegistryStore.REG_COMP_ID), null));
                                                }
                                            }


                                            // The new entry is added only when DriverDuplicate
                                            // returns -1.
                                            if (DriverDuplicate(DriverList, item) == -1)
                                            {
                                                DriverList.Add(item);
                                            }
                                        }
                                        else
                                        {

                                            //found
                                            item.DriverId = deviceIndex;
                                            // An existing entry gets its identity, name, category
                                            // and connection state refreshed. Its INF path,
                                            // installed date, version and ID lists keep their
                                            // earlier values.
                                            item.DriverKey = GetRegistryProperty(h, ref devinfo_data, SetupAPIDriver.RegPropertyType.SPDRP_DRIVER);
                                            item.DriverName = devName;
                                            item.InstallId = installId;
                                            item.ClassGUID = sClassGuid;
                                            item.CategoryName = cateName;
                                            item.IsConnected = myIsConnected;
                                            item.nodeStatus = (int)myDevstatus1;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                lc = false;
                                // Runs once when enumeration ends, on the same handle, just before
                                // the loop exits.
                                SetupAPIDriver.SetupDiDestroyDriverInfoList(h, ref devinfo_data, 2);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure on one device is logged with its index, and the loop
                            // continues to the next index.
                            GlobalObjects.AppLogger.LogException(string.Format(" RefreshDriver: Retrieving the device information for {0}" ,deviceIndex),ex);
                        }
                        // Advancing after the catch keeps an exception on one index from repeating
                        // it forever.
                        deviceIndex++;
                    }

                    // Frees the device information set obtained at the start; h must not be used
                    // after this.
                    SetupAPIDriver.SetupDiDestroyDeviceInfoList(h);

                    // Removes every entry whose category is the fallback string, whether connected
                    // or not. The removal list is built first so DriverList is not changed while
                    // it is being queried.
                    List<DriverInformation> lstItemToBeRemoved = DriverList.Where(d => ((d.CategoryName  == StringLoader.GetString("00000000"))
                        || (d.CategoryName == StringLoader.GetString("00000000") && d.IsConnected == false))).ToList();
                    for (int i = 0; i < lstItemToBeRemoved.Count; i++)
                    {
                        DriverList.Remove(lstItemToBeRemoved[i]);
                    }
                    // The list is saved only after pruning, so the saved copy never holds
                    // fallback-category entries. A copy is also written to DriverList.log.
                    SaveDriverList();
                    SaveDriverListForDebugOnly("DriverList.log");

                   // Set only on a completed pass. An early return or an exception caught below
                   // leaves it unchanged.
                   RefreshScanResult= true;


                   GlobalObjects.AppLogger.WriteLogVerbose("RefreshDrivers(in) stop", new object[] {  });
                 
                   
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("RefreshDrivers()", ex);
                
            }
            return;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
       private void initvars()
       {
           // Clearing keeps the same list instance for any code already holding a reference to it.
           // A new list is created only when none exists yet.
           if (LsDriversFoundItems != null)
           {
               LsDriversFoundItems.Clear();
           }
           else
           {
               LsDriversFoundItems = new List<ScanResult>();
           }
       }

    }
}
