/*
 * Gathers a machine's hardware, operating system and network details, mostly from WMI queries with
 * a few registry reads, and turns them into the project's detail objects. GetAllSystemDetails is
 * the main entry point. It first tries to deserialize a snapshot stored as a binary registry
 * value, and only when none is stored does it run the individual WMI getters, store the result and
 * return it. GetAdvancedSystemDetails builds benchmark entries for memory, disks, temperature and
 * CPU, each pairing a measured value with fixed average and recommended figures, and adds them to
 * the shared DTBenchMarkHardwareList dictionary. Most getters catch and log their own errors and
 * return partly filled or default objects.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Management;
using System.Text;
using System.Reflection.Emit;
using System.Web;
using System.Xml.XPath;
using Microsoft.Win32;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace BelbeRio.Utility
{
    public class cHardwareManager
    {
        /// <summary>
        /// Chassis codes in the numbering that the Win32_SystemEnclosure ChassisTypes property
        /// reports. GetCurrentChassisType casts only values from 1 to 24 into this enum, and
        /// GetType turns each member into a display string.
        /// </summary>
        public  enum ChassisTypes
        {
            Other =1,
            Unknown =2,
            Desktop =3,
            LowProfileDesktop =4,
            PizzaBox =5 ,
            MiniTower =6,
            Tower =7,
            Portable =8,
            Laptop =9,
            Notebook =10,
            Handheld =11,
            DockingStation=12,
            AllInOne=13,
            SubNotebook=14,
            SpaceSaving=15,
            LunchBox=16,
            MainSystemChassis=17,
            ExpansionChassis=18,
            SubChassis=19,
            BusExpansionChassis=20,
            PeripheralChassis=21,
            StorageChassis=22,
            RackMountChassis=23,
            SealedCasePC=24
        }
        public cHardwareDetails BaseHardwareDetails;
        /// <summary>
        /// Keyed by sub-section, so each sub-section holds at most one entry.
        /// GetAdvancedSystemDetails fills it and GetAllSystemDetails reads its count.
        /// </summary>
        public  Dictionary<BelbeRio.Base.cEnumsAll.eSubSection,IBenchMarkHardwareDetails> DTBenchMarkHardwareList;
        public List<cPcNetworkSecurity> LsPCNetworkSec;
        /// <summary>
        /// Every collection starts empty rather than null, so callers can read counts and enumerate
        /// before any getter has run.
        /// </summary>
        public cHardwareManager()
        {
            BaseHardwareDetails = new cHardwareDetails();
            DTBenchMarkHardwareList = new Dictionary<BelbeRio.Base.cEnumsAll.eSubSection,IBenchMarkHardwareDetails>();            
            LsPCNetworkSec = new List<cPcNetworkSecurity>();
        }
        /// <summary>
        /// Returns the cached snapshot when the registry holds one. Otherwise it queries everything
        /// live and writes the result back. Once a snapshot is stored, later calls return the
        /// values from that first collection, uptime included, and only sOsImage is recomputed. Any
        /// exception is logged and the method returns whatever was assigned so far, which may be
        /// null.
        /// </summary>
        public cHardwareDetails GetAllSystemDetails()
        {
            cHardwareDetails tbHWSysNetWkDetails = null;
            try
            {
                // Returns null when no value is stored or when deserialization fails, and both
                // cases fall through to a live collection.
                tbHWSysNetWkDetails = this.GetAllSystemDetailsFromReg();
                if (tbHWSysNetWkDetails == null)
                {
                    // Boards that report a generic placeholder model are shown as the localized
                    // unknown text. For example, a model of "To Be Filled By O.E.M." becomes the
                    // C_UNKNOWN string.
                    string strBoardDetails = this.GetModel();
                    if (strBoardDetails.Equals("System Product Name", StringComparison.InvariantCultureIgnoreCase) || strBoardDetails.Equals("To Be Filled By O.E.M.", StringComparison.InvariantCultureIgnoreCase))
                    {
                        strBoardDetails = BelbeRio.Base.StringLoader.GetString("C_UNKNOWN");
                    }

                    // Each getter runs in the order the initializer lists them, so one getter that
                    // throws without catching aborts the whole object, and the method returns
                    // null.
                    tbHWSysNetWkDetails = new cHardwareDetails()
                    {
                        ComputerName = System.Environment.MachineName,
                        PhysicalMemory = this.GetPhysicalMemorystr(),
                        CPUManuFacturer = this.GetCPUManufacturer(),
                        BoardMaker = this.GetBoardMaker(),
                        BoardDetails = strBoardDetails,
                        SoundDevice = this.GetSoundDevice(),
                        GraphicCard = this.GetGraphicCard(),
                        OS = BelbeRio.Base.GlobalObjects.GetOSFriendlyName(),
                        systemType = this.GetType(),
                        IsVirtualMachine = strBoardDetails.ToLower().Contains("virtual"),
                        DisplayOS = OSVersionInfo.Name,
                        OSEdition = OSVersionInfo.Edition,
                        OSVersion = OSVersionInfo.VersionString,
                        OSProductID = this.GetOSProductID(),
                        IEVersion = this.GetIEVersionInfo(),
                        systemUpTime = this.GetSystemUptime(),
                        registryDetails = this.GetRegistryDetails(),
                        processorDetails = new cProcessorDetails(),
                        motherboardDetails = this.GetMotherBoardDetails(),
                        DirectxMajorVersion = this.GetDirectxMajorVersion(),
                        videoControllerDetails = this.GetVideoControllerDetails(),
                        desktopMonitor = this.GetDesktopMonitor(),
                        totalMemory_HardDiskSpace = this.GetTotalMemory_HardDiskSpace(),
                        netWorkingDetails = this.GetcNetWorkingDetails()
                    };
                    tbHWSysNetWkDetails.processorDetails.ProcessorName = this.GetProcessorName();
                    tbHWSysNetWkDetails.sOsImage = GetOSImage(tbHWSysNetWkDetails.OS);
                    // Stores the freshly collected details so the next call takes the registry
                    // path instead of running the WMI queries again.
                    this.SetAllSystemDetailsFromReg(tbHWSysNetWkDetails);
                }
                else
                {
                    // The image name is not taken from the cache. It is recomputed from the cached
                    // OS name on every call.
                    tbHWSysNetWkDetails.sOsImage = GetOSImage(tbHWSysNetWkDetails.OS);
                }

                int iCnt = DTBenchMarkHardwareList.Count();
            }
            catch (Exception exe)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException("[Func=" + "GetAllSystemDetails" + "]", exe);
            }
            return tbHWSysNetWkDetails;
        }

        /// <summary>
        /// Maps an OS friendly name to an image file name by a case-insensitive substring test.
        /// Only names containing "server 2016" get an image, and every other name returns an empty
        /// string. A null name throws at ToLower.
        /// </summary>
        public string GetOSImage(string sOsName)
        {
            string sOsImage = "";
            sOsName = sOsName.ToLower();

            if (sOsName.Contains("server 2016"))
            {
                sOsImage = "windows-10.jpg";
            }

            return sOsImage;
        }

        /// <summary>
        /// Reads the binary registry value and deserializes it with the ByteArrayToObject
        /// extension. A missing value returns null without logging. A value that fails to
        /// deserialize or cast is logged and also returns null, so callers treat both cases as "not
        /// cached".
        /// </summary>
        public cHardwareDetails GetAllSystemDetailsFromReg()
        {
            cHardwareDetails tbHWSysNetWkDetails = null;
            byte[] arrHardwraeDetails = BelbeRio.Base.GlobalObjects.GetCommonRegValue<byte[]>("SYSTM_HARDWARE_DETAILS", null);
            if (arrHardwraeDetails != null)
            {
                try
                {
                    tbHWSysNetWkDetails = (cHardwareDetails)arrHardwraeDetails.ByteArrayToObject();
                }
                catch (Exception exe)
                {
                    BelbeRio.Base.GlobalObjects.AppLogger.LogException("[Func=" + "GetAllFromReg" + "]" + "Casting To WorkStationDetails by Error", exe);
                }
            }
            return tbHWSysNetWkDetails;
        }

        /// <summary>
        /// Serializes the details with ObjectToByteArray and stores them as a binary registry value
        /// under the same name GetAllSystemDetailsFromReg reads. A null argument returns false and
        /// writes nothing. Otherwise the method returns true, because nothing is caught here and a
        /// failure surfaces as an exception.
        /// </summary>
        public bool SetAllSystemDetailsFromReg(cHardwareDetails oHDetails)
        {
            bool bRetVal = false;
            if (oHDetails == null)
                return bRetVal;
            BelbeRio.Base.GlobalObjects.SetCommonRegValue<byte[]>("SYSTM_HARDWARE_DETAILS", oHDetails.ObjectToByteArray(), RegistryValueKind.Binary);

            bRetVal = true;
            return bRetVal;
        }

        #region WMI Window Class Methods
        /// <summary>
        /// Walks every enclosure instance and every code in its ChassisTypes array, and returns the
        /// first code from 1 to 24 as the enum. For an array such as [12, 10], the result is
        /// DockingStation. When no code is in range, or there are no instances, the result is
        /// Unknown.
        /// </summary>
        internal ChassisTypes GetCurrentChassisType()
        {
            ManagementClass mc = new ManagementClass("Win32_SystemEnclosure");
            var moc = mc.GetInstances();
            foreach (ManagementObject mo in moc)
            {
                foreach (int n in (UInt16[])(mo["ChassisTypes"]))
                {
                    if (n >0 && n <25)
                    {
                        return (ChassisTypes)n;
                    }
                }
            }
            return ChassisTypes.Unknown;
        }
        /// <summary>
        /// Converts the chassis enum to a display string. Other (1) has no case and falls to the
        /// default, so it keeps the initial "PC". LowProfileDesktop and Desktop both give
        /// "Desktop".
        /// </summary>
        internal string GetType()
        {
            string ch = "PC";
            switch (GetCurrentChassisType())
            {
                case ChassisTypes.Unknown:
                    ch = "Unknown";
                    break;
                case ChassisTypes.Desktop:
                    ch = "Desktop";
                    break;
                case ChassisTypes.LowProfileDesktop:
                    ch = "Desktop";
                    break;
                case ChassisTypes.PizzaBox:
                    ch = "Pizza Box";
                    break;
                case ChassisTypes.MiniTower:
                    ch = "Mini Tower";
                    break;
                case ChassisTypes.Tower:
                    ch = "Tower";
                    break;
                case ChassisTypes.Portable:
                    ch = "Portable";
                    break;
                case ChassisTypes.Laptop:
                    ch = "Laptop";
                    break;
                case ChassisTypes.Notebook:
                    ch = "Notebook";
                    break;
                case ChassisTypes.Handheld:
                    ch = "Handheld";
                    break;
                case ChassisTypes.DockingStation:
                    ch = "Docking Station";
                    break;
                case ChassisTypes.AllInOne:
                    ch = "All In One";
                    break;
                case ChassisTypes.SubNotebook:
                    ch = "Sub Notebook";
                    break;
                case ChassisTypes.SpaceSaving:
                    ch = "Space Saving";
                    break;
                case ChassisTypes.LunchBox:
                    ch = "Lunch Box";
                    break;
                case ChassisTypes.MainSystemChassis:
                    ch = "Main System Chassis";
                    break;
                case ChassisTypes.ExpansionChassis:
                    ch = "Expansion Chassis";
                    break;
                case ChassisTypes.SubChassis:
                    ch = "SubChassis";
                    break;
                case ChassisTypes.BusExpansionChassis:
                    ch = "BusExpansionChassis";
                    break;
                case ChassisTypes.PeripheralChassis:
                    ch = "Peripheral Chassis";
                    break;
                case ChassisTypes.StorageChassis:
                    ch = "Storage Chassis";
                    break;
                case ChassisTypes.RackMountChassis:
                    ch = "Rack Mount Chassis";
                    break;
                case ChassisTypes.SealedCasePC:
                    ch = "SealedCasePC";
                    break;
                default:
                    break;
            }
            return ch;
        }

        /// <summary>
        /// Reads one property from the first instance of a WMI class and converts it with
        /// Convert.ChangeType. For example, MaxClockSpeed read as UInt32 gives 2100 on a 2.1 GHz
        /// part. With no instances, the loop never runs and default(T) is returned. A conversion
        /// failure is logged and also returns default(T). A null property value converts to null
        /// for string, while for a value type it throws and ends as default.
        /// </summary>
        internal T GetWMIObject<T>(string sClassName, string sPropertyName)
        {
            T sValue = default(T);
            ManagementClass mc = null;
            ManagementObjectCollection moc= null;
            try
            {
                mc = new ManagementClass(sClassName);
                moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    sValue = (T)Convert.ChangeType(mo.Properties[sPropertyName].Value, typeof(T));
                    // Stops after the first instance, so on multi-socket machines only the first
                    // processor is read.
                    break;
                }
            }
            catch (Exception exe)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException("[Func=" + "GetWMIObject" + "]", exe);
            }
            finally
            {
                moc.Dispose();
                mc.Dispose();
            }

            return sValue;
        }

        internal string GetProcessorName()
        {
            return this.GetWMIObject<string>("Win32_Processor", "Name");
        }
        /// <summary>
        /// Concatenates the SerialNumber of every disk drive with no separator, in WMI enumeration
        /// order. A null serial adds nothing, because Convert.ToString turns null into an empty
        /// string.
        /// </summary>
        internal string GetHDDSerialNo()
        {
            ManagementClass mangnmt = new ManagementClass("Win32_DiskDrive");
            ManagementObjectCollection mcol = mangnmt.GetInstances();
            string result = "";
            foreach (ManagementObject strt in mcol)
            {
                result += Convert.ToString(strt["SerialNumber"]); //Serial Number
            }
            return result;
        }
        /// <summary>
        /// Takes the MAC address of the first IP-enabled adapter in enumeration order. Once
        /// MACAddress is non-empty the guard skips later adapters, though each object is still
        /// disposed. Colons are removed, so "00:1A:2B:3C:4D:5E" becomes "001A2B3C4D5E". With no
        /// IP-enabled adapter, the result is an empty string.
        /// </summary>
        public string GetMACAddress()
        {
            ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection moc = mc.GetInstances();
            string MACAddress = string.Empty;
            foreach (ManagementObject mo in moc)
            {
                if (MACAddress == string.Empty)  // only return MAC Address from first card
                {
                    if ((bool)mo["IPEnabled"] == true) MACAddress = mo["MacAddress"].ToString();
                }
                mo.Dispose();
            }

            MACAddress = MACAddress.Replace(":", "");
            return MACAddress;
        }
        /// <summary>
        /// A null Model comes back as null through GetWMIObject, and the Equals calls in the
        /// callers would then throw.
        /// </summary>
        internal string GetModel()
        {
            return this.GetWMIObject<string>("Win32_ComputerSystem", "Model");
        }

        /// <summary>
        /// Returns the Manufacturer of the first baseboard whose value can be read. A null value
        /// throws inside the try, is swallowed, and the next instance is tried. "Unknow" is
        /// returned when no instance yields a value.
        /// </summary>
        internal string GetBoardMaker()
        {
            var searcher = new ManagementObjectSearcher("Select * From Win32_BaseBoard");
            foreach (ManagementObject wmi in searcher.Get())
            {
                try
                {
                    return wmi.GetPropertyValue("Manufacturer").ToString();
                }
                catch
                {
                }
            }
            return "Unknow";
        }
        /// <summary>
        /// Same first-readable-instance pattern as GetBoardMaker, reading the baseboard Product
        /// property.
        /// </summary>
        internal string GetBoardProductId()
        {
            var searcher = new ManagementObjectSearcher("Select * From Win32_BaseBoard");
            foreach (ManagementObject wmi in searcher.Get())
            {
                try
                {
                    return wmi.GetPropertyValue("Product").ToString();
                }
                catch
                {
                }
            }
            return "Unknow";
        }

        /// <summary>
        /// Reads the InstallDate property of the first baseboard instance. When no instance has a
        /// non-null value, it returns "None".
        /// </summary>
        internal string GetCdRomDrive()
        {
            var searcher = new ManagementObjectSearcher("Select * From Win32_BaseBoard");
            foreach (ManagementObject wmi in searcher.Get())
            {
                try
                {
                    return wmi.GetPropertyValue("InstallDate").ToString();
                }
                catch
                {
                }
            }
            return "None";
        }
        /// <summary>
        /// Same first-readable-instance pattern, here over Win32_BIOS instances.
        /// </summary>
        internal string GetBIOSmaker()
        {
            var searcher = new ManagementObjectSearcher("Select * From Win32_BIOS");
            foreach (ManagementObject wmi in searcher.Get())
            {
                try
                {
                    return wmi.GetPropertyValue("Manufacturer").ToString();
                }
                catch
                {
                }
            }
            return "Unknow";
        }
        internal string GetBIOSserNo()
        {
            var searcher = new ManagementObjectSearcher("Select * From Win32_BIOS");
            foreach (ManagementObject wmi in searcher.Get())
            {
                try
                {
                    return wmi.GetPropertyValue("SerialNumber").ToString();
                }
                catch
                {
                }
            }
            return "Unknow";
        }

        internal string GetBIOScaption()
        {
            var searcher = new ManagementObjectSearcher("Select * From Win32_BIOS");
            foreach (ManagementObject wmi in searcher.Get())
            {
                try
                {
                    return wmi.GetPropertyValue("Caption").ToString();
                }
                catch
                {
                }
            }
            return "Unknow";
        }
        /// <summary>
        /// Returns the Name property of the first baseboard instance, with the same "Unknow"
        /// fallback as the other baseboard readers.
        /// </summary>
        internal string GetAccountName()
        {
            var searcher = new ManagementObjectSearcher("Select * From Win32_BaseBoard");
            foreach (ManagementObject wmi in searcher.Get())
            {
                try
                {
                    return wmi.GetPropertyValue("Name").ToString();
                }
                catch
                {
                }
            }
            return "Unknow";
        }
        
        /// <summary>
        /// Adds the Capacity in bytes of every memory module, then formats the total with
        /// NativeWin32Calls.GetFormattedSize. For example, two modules of 8589934592 bytes each
        /// give 17179869184 bytes before formatting. With no modules the total is 0, and any
        /// conversion error propagates to the caller.
        /// </summary>
        internal string GetPhysicalMemorystr()
        {
            ManagementScope oMs = new ManagementScope();
            ObjectQuery oQuery = new ObjectQuery("select Capacity from Win32_PhysicalMemory");
            ManagementObjectSearcher oSearcher = new ManagementObjectSearcher(oMs, oQuery);
            ManagementObjectCollection oReturnCollection = oSearcher.Get();

            long capacity = 0;
            long mcap = 0;
            foreach (ManagementObject oReturn in oReturnCollection)
            {
                mcap = Convert.ToInt64(oReturn["Capacity"]);
                capacity += mcap;
            }
            return NativeWin32Calls.GetFormattedSize(capacity);
        }
        /// <summary>
        /// Each memory array overwrites the count, so with several arrays the last one enumerated
        /// wins. With none, the result is "0".
        /// </summary>
        internal string GetNoRamSlots()
        {
            int slots = 0;
            ManagementScope oMs = new ManagementScope();
            ObjectQuery oQuery = new ObjectQuery("Select MemoryDevices from Win32_PhysicalMemoryArray");
            ManagementObjectSearcher oSearcher = new ManagementObjectSearcher(oMs, oQuery);
            foreach (ManagementObject oReturn in oSearcher.Get())
            {
                slots = Convert.ToInt32(oReturn["MemoryDevices"]);
            }
            return slots.ToString();
        }
        internal string GetCPUManufacturer()
        {
            return this.GetWMIObject<string>("Win32_Processor", "Manufacturer"); ;
        }
        /// <summary>
        /// WMI reports CurrentClockSpeed as an unsigned value in MHz, and ChangeType narrows it to
        /// int. A failed read gives 0.
        /// </summary>
        internal int GetCPUCurrentClockSpeed()
        {
            return this.GetWMIObject<int>("Win32_Processor", "CurrentClockSpeed");
        }
        internal string GetDefaultIPGateway()
        {
            ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection moc = mc.GetInstances();
            string MACAddress = string.Empty;
            foreach (ManagementObject mo in moc)
            {
                if (MACAddress == string.Empty)
                {
                    if ((bool)mo["IPEnabled"] == true)
                    {
                        string[] gateways = mo["DefaultIPGateway"] as string[];
                        if (gateways != null && gateways.Length > 0) MACAddress = gateways[0];
                    }
                }
                mo.Dispose();
            }

            MACAddress = MACAddress.Replace(":", "");
            return MACAddress;
        }
        internal string GetSoundDevice()
        {
            return this.GetWMIObject<string>("Win32_SoundDevice", "Name");
        }
        /// <summary>
        /// Returns the OS SerialNumber property, or an empty string. GetWMIObject already logs its
        /// own failures, so this catch only sees exceptions raised outside that call.
        /// </summary>
        internal string GetOSProductID()
        {
            string tt = string.Empty;
            try
            {
                tt = this.GetWMIObject<string>("Win32_OperatingSystem", "SerialNumber");
            }
            catch (Exception exe)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException("[Func=" + "GetOSProductID" + "]", exe);
            }
            return tt;
        }
        /// <summary>
        /// Reads the Version value under the Internet Explorer key in HKLM. A missing key leaves rk
        /// null, and the resulting exception is logged, so the method returns an empty string.
        /// </summary>
        internal string GetIEVersionInfo()
        {
            string ieVersion = string.Empty;
            try
            {
                using(RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Internet Explorer"))
                {
                    ieVersion = rk.GetValue("Version").ToString();
                    rk.Close();
                }
                
            }
            catch (Exception exe)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException("[Func=" + "GetIEVersionInfo" + "]", exe);
            }
            return ieVersion;
        }
        /// <summary>
        /// Returns the boot time, not an elapsed duration. The "@" path binds the singleton
        /// Win32_OperatingSystem instance, and ManagementDateTimeConverter turns the DMTF string
        /// into a local DateTime. Nothing is caught here, so a failed query propagates to
        /// GetAllSystemDetails.
        /// </summary>
        internal DateTime GetSystemUptime()
        {
            ManagementObject os;
            os = new ManagementObject(@"Win32_OperatingSystem=@");
            return ManagementDateTimeConverter.ToDateTime(os["LastBootUpTime"].ToString());
        }
        /// <summary>
        /// Every video controller overwrites the same fields, so the last controller enumerated
        /// wins. A failure on one controller is swallowed, and fields it had already set stay set.
        /// A null AdapterRAM becomes 0, because Convert.ToInt64(null) returns 0.
        /// </summary>
        internal cGraphicCard GetGraphicCard()
        {
            cGraphicCard ogCard = new cGraphicCard();
            try
            {
                var searcher = new ManagementObjectSearcher("Select * From Win32_VideoController");
                foreach (ManagementObject wmi in searcher.Get())
                {
                    try
                    {
                        long sValue = Convert.ToInt64(wmi.GetPropertyValue("AdapterRAM"));
                        ogCard.AdapterRam = NativeWin32Calls.GetFormattedSize(sValue);
                        ogCard.CardDescription = Convert.ToString(wmi.GetPropertyValue("Caption"));
                        ogCard.Resolution = Convert.ToString(wmi.GetPropertyValue("VideoModeDescription"));
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception exe)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException("[Func=" + "GetGraphicCard" + "]", exe);
            }
            return ogCard;
        }
        /// <summary>
        /// The size figures are taken as reported and suffixed with the localized kilobyte label.
        /// With several instances, the last one wins. Without any instance, the object keeps its
        /// defaults.
        /// </summary>
        internal cRegistryDetails GetRegistryDetails()
        {
            cRegistryDetails oRegistryDetails = new cRegistryDetails();
            try
            {
                var searcher = new ManagementObjectSearcher("Select * From Win32_Registry");
                foreach (ManagementObject wmi in searcher.Get())
                {
                    try
                    {
                        oRegistryDetails.strMaxSize = wmi.GetPropertyValue("MaximumSize").ToString() + " " + BelbeRio.Base.StringLoader.GetString("C_KILO_BYTES");
                        oRegistryDetails.strCurrentSize = wmi.GetPropertyValue("CurrentSize").ToString() + " " + BelbeRio.Base.StringLoader.GetString("C_KILO_BYTES");
                        oRegistryDetails.status = wmi.GetPropertyValue("Status").ToString();
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception exe)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException("[Func=" + "GetRegistryDetails" + "]", exe);
            }
            return oRegistryDetails;
        }
        /// <summary>
        /// Every processor overwrites the same object, so on multi-socket machines the last one
        /// wins. Within one processor, the fields are assigned in order, so a property that fails
        /// leaves the earlier fields set and the later ones unset, and the failure is logged.
        /// </summary>
        internal cProcessorDetails GetProcessorDetails()
        {
            cProcessorDetails ocProcessorDetails = new cProcessorDetails();
            try
            {
                var searcher = new ManagementObjectSearcher("Select * From Win32_Processor");
                foreach (ManagementObject wmi in searcher.Get())
                {
                    try
                    {
                        ocProcessorDetails.ProcessorName = wmi.GetPropertyValue("Name").ToString();
                        ocProcessorDetails.Manufacturer = wmi.GetPropertyValue("Manufacturer").ToString();
                        ocProcessorDetails.SerialNumber = wmi.GetPropertyValue("SerialNumber").ToString();
                        ocProcessorDetails.ProcessorId = wmi.GetPropertyValue("Caption").ToString();
                        // Integer division by 10 discards the fraction before the volts label is
                        // added. A reported 12 becomes "1" and 33 becomes "3".
                        ocProcessorDetails.voltage = (Convert.ToInt32(wmi.GetPropertyValue("CurrentVoltage")) / 10).ToString() + " " + BelbeRio.Base.StringLoader.GetString("C_VOLTS");
                        ocProcessorDetails.ExtClock = wmi.GetPropertyValue("ExtClock").ToString() + " " + BelbeRio.Base.StringLoader.GetString("C_MEGA_HERTZ");
                        ocProcessorDetails.CurrentClockSpeed = wmi.GetPropertyValue("CurrentClockSpeed").ToString() + " " + BelbeRio.Base.StringLoader.GetString("C_MEGA_HERTZ");
                        ocProcessorDetails.MaxClockSpeed = wmi.GetPropertyValue("MaxClockSpeed").ToString() + " " + BelbeRio.Base.StringLoader.GetString("C_MEGA_HERTZ");
                        ocProcessorDetails.NumberOfLogicalProcessors = Convert.ToInt32(wmi.GetPropertyValue("NumberOfLogicalProcessors"));
                        ocProcessorDetails.NumberOfCores = wmi.GetPropertyValue("NumberOfCores").ToString();
                        ocProcessorDetails.SocketDesignation = wmi.GetPropertyValue("SocketDesignation").ToString();
                        ocProcessorDetails.InternelCPU_L2CacheSize = wmi.GetPropertyValue("InternelCPU_L2CacheSize").ToString();
                        ocProcessorDetails.InternelCPU_L3CacheSize = wmi.GetPropertyValue("InternelCPU_L3CacheSize").ToString();
                    }
                    catch (Exception exe)
                    {
                        BelbeRio.Base.GlobalObjects.AppLogger.LogException("[Func=" + "GetProcessorDetails-Loop" + "]", exe);
                    }

                }
            }
            catch (Exception exe)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException("[Func=" + "GetProcessorDetails-Loop" + "]", exe);
            }
            return ocProcessorDetails;
        }

        /// <summary>
        /// Produces one entry per video controller. A property that is null or empty becomes the
        /// localized unknown text, because Convert.ToString(null) yields an empty string. A
        /// controller whose DriverDate is null or not a valid DMTF string throws and is logged, and
        /// no entry is added for it, so the list can be shorter than the controller count.
        /// </summary>
        public List<cVideoControllerDetails> GetVideoControllerDetails()
        {
            var vcDetailsList = new List<cVideoControllerDetails>();
            try
            {
                var searcher = new ManagementObjectSearcher("Select * From Win32_VideoController");
                foreach (ManagementObject wmi in searcher.Get())
                {
                    try
                    {
                        vcDetailsList.Add(new cVideoControllerDetails()
                        {
                            VideoAdapterName = Convert.ToString(wmi.GetPropertyValue("Name")) == string.Empty ? BelbeRio.Base.StringLoader.GetString("C_UNKNOWN") : Convert.ToString(wmi.GetPropertyValue("Name")),
                            VideoProcessor = Convert.ToString(wmi.GetPropertyValue("VideoProcessor")) == string.Empty ? BelbeRio.Base.StringLoader.GetString("C_UNKNOWN") : Convert.ToString(wmi.GetPropertyValue("VideoProcessor")),
                            Manufacturer = Convert.ToString(wmi.GetPropertyValue("Manufacturer")) == string.Empty ? BelbeRio.Base.StringLoader.GetString("C_UNKNOWN") : Convert.ToString(wmi.GetPropertyValue("Manufacturer")),
                            VideoArchitecture = Convert.ToString(wmi.GetPropertyValue("VideoArchitecture")) == string.Empty ? BelbeRio.Base.StringLoader.GetString("C_UNKNOWN") : Convert.ToString(wmi.GetPropertyValue("VideoArchitecture")),
                            AdapterDACType = Convert.ToString(wmi.GetPropertyValue("AdapterDACType")) == string.Empty ? BelbeRio.Base.StringLoader.GetString("C_UNKNOWN") : Convert.ToString(wmi.GetPropertyValue("AdapterDACType")),
                            VideoMemoryType = Convert.ToString(wmi.GetPropertyValue("VideoMemoryType")) == string.Empty ? BelbeRio.Base.StringLoader.GetString("C_UNKNOWN") : Convert.ToString(wmi.GetPropertyValue("VideoMemoryType")),
                            VideoMode = Convert.ToString(wmi.GetPropertyValue("VideoModeDescription")) == string.Empty ? BelbeRio.Base.StringLoader.GetString("C_UNKNOWN") : Convert.ToString(wmi.GetPropertyValue("VideoModeDescription")),
                            CurrentRefreshRate = Convert.ToString(wmi.GetPropertyValue("CurrentRefreshRate")) == string.Empty ? BelbeRio.Base.StringLoader.GetString("C_UNKNOWN") : string.Format(BelbeRio.Base.StringLoader.GetString("C_FMT_HERTZ"), Convert.ToString(wmi.GetPropertyValue("CurrentRefreshRate"))),
                            DriverVersion = Convert.ToString(wmi.GetPropertyValue("DriverVersion")) == string.Empty ? BelbeRio.Base.StringLoader.GetString("C_UNKNOWN") : Convert.ToString(wmi.GetPropertyValue("DriverVersion")),
                            DriverDate = ManagementDateTimeConverter.ToDateTime(wmi.GetPropertyValue("DriverDate").ToString())
                        });
                    }
                    catch (Exception exe)
                    {
                        BelbeRio.Base.GlobalObjects.AppLogger.LogException("[Func=" + "GetRegistryDetails-Loop" + "]", exe);
                    }
                }
            }
            catch (Exception exe)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException("[Func=" + "GetRegistryDetails-Loop" + "]", exe);
            }
            return vcDetailsList;
        }

        /// <summary>
        /// The last monitor enumerated overwrites earlier ones. Empty values become the localized
        /// unknown text. An error on one monitor is swallowed silently, and fields already set on
        /// that pass are kept.
        /// </summary>
        internal cDesktopMonitor GetDesktopMonitor()
        {
            cDesktopMonitor desktopMonitor = new cDesktopMonitor();
            try
            {
                var searcher = new ManagementObjectSearcher("Select * From CIM_DesktopMonitor");
                foreach (ManagementObject wmi in searcher.Get())
                {
                    try
                    {
                        desktopMonitor.Name = Convert.ToString(wmi.GetPropertyValue("Name")) == string.Empty ? BelbeRio.Base.StringLoader.GetString("C_UNKNOWN") : Convert.ToString(wmi.GetPropertyValue("Name"));
                        desktopMonitor.Screen_Height = Convert.ToString(wmi.GetPropertyValue("ScreenHeight")) == string.Empty ? BelbeRio.Base.StringLoader.GetString("C_UNKNOWN") : Convert.ToString(wmi.GetPropertyValue("ScreenHeight"));
                        desktopMonitor.Screen_Width = Convert.ToString(wmi.GetPropertyValue("ScreenWidth")) == string.Empty ? BelbeRio.Base.StringLoader.GetString("C_UNKNOWN") : Convert.ToString(wmi.GetPropertyValue("ScreenWidth"));
                        desktopMonitor.Status = Convert.ToString(wmi.GetPropertyValue("Status")) == string.Empty ? BelbeRio.Base.StringLoader.GetString("C_UNKNOWN") : Convert.ToString(wmi.GetPropertyValue("Status"));
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception exe)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException("[Func=" + "GetDesktopMonitor" + "]", exe);
            }
            return desktopMonitor;
        }

        /// <summary>
        /// Adds one entry for every Win32_NetworkAdapter instance, virtual and disconnected
        /// adapters included. Those often have no NetConnectionID or MAC, so they appear with the
        /// unknown text. An adapter that throws is logged and skipped.
        /// </summary>
        public List<cNetWorkingDetails> GetcNetWorkingDetails()
        {
            var ocNetWorkingDetailsList = new List<cNetWorkingDetails>();
            try
            {
                var searcher = new ManagementObjectSearcher("Select * From Win32_NetworkAdapter");
                foreach (ManagementObject wmi in searcher.Get())
                {
                    try
                    {
                        ocNetWorkingDetailsList.Add(new cNetWorkingDetails()
                            {
                                NetConnectionID = Convert.ToString(wmi.GetPropertyValue("NetConnectionID")) == string.Empty ? BelbeRio.Base.StringLoader.GetString("C_UNKNOWN") : Convert.ToString(wmi.GetPropertyValue("NetConnectionID")),
                                ProductName = Convert.ToString(wmi.GetPropertyValue("Name")) == string.Empty ? BelbeRio.Base.StringLoader.GetString("C_UNKNOWN") : Convert.ToString(wmi.GetPropertyValue("Name")),
                                ServiceName = Convert.ToString(wmi.GetPropertyValue("ServiceName")) == string.Empty ? BelbeRio.Base.StringLoader.GetString("C_UNKNOWN") : Convert.ToString(wmi.GetPropertyValue("ServiceName")),
                                Manufacturer = Convert.ToString(wmi.GetPropertyValue("Manufacturer")) == string.Empty ? BelbeRio.Base.StringLoader.GetString("C_UNKNOWN") : Convert.ToString(wmi.GetPropertyValue("Manufacturer")),
                                MAC_Address = Convert.ToString(wmi.GetPropertyValue("MACAddress")) == string.Empty ? BelbeRio.Base.StringLoader.GetString("C_UNKNOWN") : Convert.ToString(wmi.GetPropertyValue("MACAddress"))
                            });
                    }
                    catch (Exception exe)
                    {
                        BelbeRio.Base.GlobalObjects.AppLogger.LogException("[Func=" + "GetRegistryDetails-Loop" + "]", exe);
                    }
                }
            }
            catch (Exception exe)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException("[Func=" + "GetRegistryDetails-Loop" + "]", exe);
            }
            return ocNetWorkingDetailsList;
        }

        /// <summary>
        /// Fills board identity from the computer model and the last baseboard, then BIOS identity
        /// and feature flags from the last BIOS instance. The outer catch covers the model lookup,
        /// and the inner catches keep one bad instance from discarding the rest.
        /// </summary>
        internal cMotherBoardDetails GetMotherBoardDetails()
        {
            cMotherBoardDetails ocMBDetails = new cMotherBoardDetails();
            try
            {
                string strBoardDetails = this.GetModel();
                if (strBoardDetails.Equals("System Product Name", StringComparison.InvariantCultureIgnoreCase)
                   || strBoardDetails.Equals("To Be Filled By O.E.M.", StringComparison.InvariantCultureIgnoreCase))
                {
                    strBoardDetails = BelbeRio.Base.StringLoader.GetString("C_UNKNOWN");
                }
                ocMBDetails.BoardDetails = strBoardDetails;
                var searcher = new ManagementObjectSearcher("Select * From Win32_BaseBoard");
                foreach (ManagementObject wmi in searcher.Get())
                {
                    try
                    {
                        ocMBDetails.BoardMaker = wmi.GetPropertyValue("Manufacturer").ToString();
                        ocMBDetails.BoardProductId = wmi.GetPropertyValue("Product").ToString();
                    }
                    catch
                    {
                    }
                }


                // Each yes/no flag below is set from whether the BiosCharacteristics array
                // contains the given code. A null array makes the first Contains throw, which is
                // logged, leaving the identity fields above set and all flags unset.
                searcher = new ManagementObjectSearcher("Select * From Win32_BIOS");
                foreach (ManagementObject wmi in searcher.Get())
                {
                    try
                    {
                        ocMBDetails.BiosName = wmi.GetPropertyValue("Name").ToString();
                        ocMBDetails.BiosVendor = wmi.GetPropertyValue("Manufacturer").ToString();
                        ocMBDetails.SMBiosVersion = wmi.GetPropertyValue("Version").ToString();
                        // ReleaseDate is a DMTF datetime string, and a null value throws here
                        // before SerialNumber and the flags are read.
                        ocMBDetails.BiosDate = ManagementDateTimeConverter.ToDateTime(wmi.GetPropertyValue("ReleaseDate").ToString());
                        ocMBDetails.SerialNumber = wmi.GetPropertyValue("SerialNumber").ToString();
                        ocMBDetails.BiosCharacteristics = (UInt16[])wmi["BiosCharacteristics"];

                        // ACPI_is_Supported is set here from code 7 and assigned again further
                        // down from code 32. Because of that later assignment, its final value
                        // depends only on whether 32 is present.
                        if (ocMBDetails.BiosCharacteristics.Contains((UInt16)7))
                        {
                            ocMBDetails.ACPI_is_Supported = BelbeRio.Base.StringLoader.GetString("C_YES");
                        }
                        else
                        {
                            ocMBDetails.ACPI_is_Supported = BelbeRio.Base.StringLoader.GetString("C_NO");
                        }
                        if (ocMBDetails.BiosCharacteristics.Contains((UInt16)9))
                        {
                            ocMBDetails.Plug_and_Play_is_supported = BelbeRio.Base.StringLoader.GetString("C_YES");
                        }
                        else
                        {
                            ocMBDetails.Plug_and_Play_is_supported = BelbeRio.Base.StringLoader.GetString("C_NO");
                        }

                        if (ocMBDetails.BiosCharacteristics.Contains((UInt16)11))
                        {
                            ocMBDetails.BIOS_is_Upgradable = BelbeRio.Base.StringLoader.GetString("C_YES");
                        }
                        else
                        {
                            ocMBDetails.BIOS_is_Upgradable = BelbeRio.Base.StringLoader.GetString("C_NO");
                        }

                        if (ocMBDetails.BiosCharacteristics.Contains((UInt16)12))
                        {
                            ocMBDetails.BIOS_Shadowing_is_Allowed = BelbeRio.Base.StringLoader.GetString("C_YES");
                        }
                        else
                        {
                            ocMBDetails.BIOS_Shadowing_is_Allowed = BelbeRio.Base.StringLoader.GetString("C_NO");
                        }

                        if (ocMBDetails.BiosCharacteristics.Contains((UInt16)15))
                        {
                            ocMBDetails.Boot_From_CS_is_Supported = BelbeRio.Base.StringLoader.GetString("C_YES");
                        }
                        else
                        {
                            ocMBDetails.Boot_From_CS_is_Supported = BelbeRio.Base.StringLoader.GetString("C_NO");
                        }

                        if (ocMBDetails.BiosCharacteristics.Contains((UInt16)16))
                        {
                            ocMBDetails.Selectable_Boot_is_Supported = BelbeRio.Base.StringLoader.GetString("C_YES");
                        }
                        else
                        {
                            ocMBDetails.Selectable_Boot_is_Supported = BelbeRio.Base.StringLoader.GetString("C_NO");
                        }

                        if (ocMBDetails.BiosCharacteristics.Contains((UInt16)19))
                        {
                            ocMBDetails.Enhanced_Disk_Drive = BelbeRio.Base.StringLoader.GetString("C_YES");
                        }
                        else
                        {
                            ocMBDetails.Enhanced_Disk_Drive = BelbeRio.Base.StringLoader.GetString("C_NO");
                        }

                        if (ocMBDetails.BiosCharacteristics.Contains((UInt16)24))
                        {
                            ocMBDetails.Int_13h = BelbeRio.Base.StringLoader.GetString("C_YES");
                        }
                        else
                        {
                            ocMBDetails.Int_13h = BelbeRio.Base.StringLoader.GetString("C_NO");
                        }

                        if (ocMBDetails.BiosCharacteristics.Contains((UInt16)26))
                        {
                            ocMBDetails.Int_5h = BelbeRio.Base.StringLoader.GetString("C_YES");
                        }
                        else
                        {
                            ocMBDetails.Int_5h = BelbeRio.Base.StringLoader.GetString("C_NO");
                        }

                        if (ocMBDetails.BiosCharacteristics.Contains((UInt16)27))
                        {
                            ocMBDetails.Int_9h = BelbeRio.Base.StringLoader.GetString("C_YES");
                        }
                        else
                        {
                            ocMBDetails.Int_9h = BelbeRio.Base.StringLoader.GetString("C_NO");
                        }

                        if (ocMBDetails.BiosCharacteristics.Contains((UInt16)28))
                        {
                            ocMBDetails.Int_14h = BelbeRio.Base.StringLoader.GetString("C_YES");
                        }
                        else
                        {
                            ocMBDetails.Int_14h = BelbeRio.Base.StringLoader.GetString("C_NO");
                        }

                        if (ocMBDetails.BiosCharacteristics.Contains((UInt16)29))
                        {
                            ocMBDetails.Int_17h = BelbeRio.Base.StringLoader.GetString("C_YES");
                        }
                        else
                        {
                            ocMBDetails.Int_17h = BelbeRio.Base.StringLoader.GetString("C_NO");
                        }

                        if (ocMBDetails.BiosCharacteristics.Contains((UInt16)30))
                        {
                            ocMBDetails.Int_10h = BelbeRio.Base.StringLoader.GetString("C_YES");
                        }
                        else
                        {
                            ocMBDetails.Int_10h = BelbeRio.Base.StringLoader.GetString("C_NO");
                        }

                        // Overwrites the value set from code 7 above, so this test decides what
                        // ACPI_is_Supported finally holds.
                        if (ocMBDetails.BiosCharacteristics.Contains((UInt16)32))
                        {
                            ocMBDetails.ACPI_is_Supported = BelbeRio.Base.StringLoader.GetString("C_YES");
                        }
                        else
                        {
                            ocMBDetails.ACPI_is_Supported = BelbeRio.Base.StringLoader.GetString("C_NO");
                        }

                        if (ocMBDetails.BiosCharacteristics.Contains((UInt16)33))
                        {
                            ocMBDetails.USB_Legacy_is_Supported = BelbeRio.Base.StringLoader.GetString("C_YES");
                        }
                        else
                        {
                            ocMBDetails.USB_Legacy_is_Supported = BelbeRio.Base.StringLoader.GetString("C_NO"); ;
                        }
                    }
                    catch (Exception exe)
                    {
                        BelbeRio.Base.GlobalObjects.AppLogger.LogException("[Func=" + "GetMotherBoardDetails1-Loop" + "]", exe);
                    }
                }
            }
            catch (Exception exe)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException("[Func=" + "GetMotherBoardDetails1-Loop" + "]", exe);
            }
            return ocMBDetails;
        }

        /// <summary>
        /// Derives a DirectX number from the OS version on NT 6 and later, and from the registry on
        /// older systems. The result is formatted through the localized C_FMT_DIRECTX string, and
        /// the method returns null if nothing applies or an error is logged.
        /// </summary>
        public string GetDirectxMajorVersion()
        {
            string dxVersion = null;

            try
            {
                // For Windows Vista and beyond, start with DXDIAG to determine the version
                OperatingSystem os = Environment.OSVersion;
                if (os.Version.Major >= 6)
                {
                    // A worked trace of the branches: version 6.0 fails both tests and gives 10;
                    // 6.1 and 6.2 fail the first test (major is not above 6) and pass the second,
                    // giving 12; 10.0 fails the first (minor 0) and passes the second (major above
                    // 6), giving 12. A major above 6 together with a minor of at least 1 gives 11.
                    if (os.Version.Major > 6 && os.Version.Minor >= 1)
                    {
                        dxVersion = string.Format(BelbeRio.Base.StringLoader.GetString("C_FMT_DIRECTX"), 11);
                    }
                    else if (os.Version.Major > 6 || os.Version.Minor >= 1)
                    {
                        dxVersion = string.Format(BelbeRio.Base.StringLoader.GetString("C_FMT_DIRECTX"), 12);
                    }
                    else
                    {
                        dxVersion = string.Format(BelbeRio.Base.StringLoader.GetString("C_FMT_DIRECTX"), 10);
                    }
                }
                else
                {
                    // Obtain DirectX version from registry for all other operating systems.
                    using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\DirectX"))
                    {
                        // A missing DirectX key leaves rk null, and the resulting exception is
                        // caught and logged, so the method returns null.
                        var version = rk.GetValue("Version") as string;

                        if (!string.IsNullOrEmpty(version))
                        {
                            // The second dotted component is parsed as an int. For "4.09.00.0904"
                            // that is "09", which becomes 9. A version with no dot, or a
                            // non-numeric second part, leaves the result null.
                            String[] ver = version.Split('.');

                            if (ver.Length > 1)
                            {
                                int ver_minor;
                                if (int.TryParse(ver[1], out ver_minor)) dxVersion = dxVersion = string.Format(BelbeRio.Base.StringLoader.GetString("C_FMT_DIRECTX"), ver_minor);
                            }
                        }
                    }
                }
            }
            catch (Exception exe)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException("Func implementation: GetDirectxMajorVersion()", exe);
            }

            return dxVersion;
        }

        /// <summary>
        /// Collects the account names that services run under. Null StartName values are skipped.
        /// Each name is lower-cased and any prefix up to the first backslash is dropped, so "NT
        /// AUTHORITY\LocalService" becomes "localservice" and "LocalSystem" becomes "localsystem".
        /// Duplicates are removed before and after the prefix is stripped, so the returned list has
        /// no repeats.
        /// </summary>
        public List<string> GetAllServiceUsers()
        {
            List<string> sUsers = new List<string>();
            try
            {
                ManagementObjectSearcher search = new ManagementObjectSearcher("select * from Win32_Service");

                foreach (ManagementObject user in search.Get().Cast<ManagementObject>().Distinct())
                {

                    if (user.GetPropertyValue("StartName") != null)
                    {
                        sUsers.Add(user.GetPropertyValue("StartName").ToString().ToLower());
                    }
                }
                sUsers = sUsers.Distinct().Select(x => x.Contains('\\') ? x.Substring(x.IndexOf('\\') + 1) : x).ToList().Distinct().ToList();
            }
            catch (Exception exe)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException("Func implementation: GetDirectxMajorVersion()", exe);
            }
            return sUsers;
        }
        #endregion

        /// <summary>
        /// Infers the process view of OS bitness from the Program Files environment variables. The
        /// result is 0 when the ProgramFiles folder cannot be found, 32 when only it exists, and 64
        /// when a ProgramFiles(x86) folder also exists.
        /// </summary>
        public int OStype()
        {
            int x = 0;
            string sProgramFilesX86 = Environment.GetEnvironmentVariable("ProgramFiles(x86)");
            if (Directory.Exists(Environment.GetEnvironmentVariable("ProgramFiles") ?? string.Empty))
            {
                x = 32;

                if (!string.IsNullOrEmpty(sProgramFilesX86) && Directory.Exists(sProgramFilesX86))
                {
                    x = 64;
                }
            }
            return x;
        }
        /// <summary>
        /// Retrieves Required System Info and Update to Dictonary List
        /// </summary>
        /// <returns></returns>
        public bool GetAdvancedSystemDetails()
        {
            bool bRetVal = false;
            try
            {

                // Total Physical Memory in GB
                BenchMarkHardwareDetails<List<cTotalPhysicalMemory>> oPhysicalMemory = new BenchMarkHardwareDetails<List<cTotalPhysicalMemory>>();
                oPhysicalMemory.AvgWorldWide = 2.0;
                oPhysicalMemory.hType = BelbeRio.Base.cEnumsAll.eSubSection.TotalPhysicalMemory;
                oPhysicalMemory.Value = GetPhysicalMemory();
                oPhysicalMemory.Recommended = 4.0;
                oPhysicalMemory.ValueSuffix = BelbeRio.Base.StringLoader.GetString("C_GIGA_BYTES");
                // Sums module capacities in bytes and converts to GiB, rounded to 2 places. Two
                // 8589934592-byte modules give 17179869184 / 1024³ = 16.0.
                oPhysicalMemory.CurrentValue = Convert.ToDouble(Math.Round(Convert.ToDecimal(oPhysicalMemory.Value.Sum(x => x.TotalRamSize) / 1024.0 / 1024.0 / 1024.0), 2));


                // Free Physical Memory SINGLE % (1 Object)
                BenchMarkHardwareDetails<cUsedPhysicalMemory> oFreePhysicalMemory = new BenchMarkHardwareDetails<cUsedPhysicalMemory>();
                oFreePhysicalMemory.AvgWorldWide = 40.0;
                oFreePhysicalMemory.hType = BelbeRio.Base.cEnumsAll.eSubSection.FreePhysicalMemory;
                oFreePhysicalMemory.Value = GetUsedPhysicalMemory();
                oFreePhysicalMemory.Recommended = 50.0;
                oFreePhysicalMemory.ValueSuffix = "C_PERCENT";
                // Converting the decimal FreePercent to int rounds it to a whole number, so 25.40
                // becomes 25. If the memory query failed, FreePercent keeps its default.
                oFreePhysicalMemory.CurrentValue = Convert.ToInt32(oFreePhysicalMemory.Value.FreePercent);


                // Drive partitions List count
                BenchMarkHardwareDetails<List<cDriveDetails>> oDrivePartitions = new BenchMarkHardwareDetails<List<cDriveDetails>>();
                oDrivePartitions.AvgWorldWide = 1.0;
                oDrivePartitions.hType = BelbeRio.Base.cEnumsAll.eSubSection.DrivePartition;
                oDrivePartitions.Value = GetDriveDetails();
                oDrivePartitions.Recommended = 1.0;
                oDrivePartitions.ValueSuffix = BelbeRio.Base.StringLoader.GetString("C_UNIT");
                // The current value is the count of logical disks that GetDriveDetails could read,
                // not their size.
                oDrivePartitions.CurrentValue = oDrivePartitions.Value.Count;


                // Main Hard drive size in GB
                BenchMarkHardwareDetails<List<cDriveInfo>> oDriveDetails = new BenchMarkHardwareDetails<List<cDriveInfo>>();
                oDriveDetails.AvgWorldWide = 100.0D;
                oDriveDetails.hType = BelbeRio.Base.cEnumsAll.eSubSection.DriveDetails;
                oDriveDetails.Value = GetDriveInfo();
                oDriveDetails.Recommended = 500.0D;
                oDriveDetails.ValueSuffix = BelbeRio.Base.StringLoader.GetString("C_GIGA_BYTES");
                // Integer division of the summed physical disk sizes truncates to whole GiB. A
                // single 500107862016-byte disk gives 465.
                oDriveDetails.CurrentValue = Convert.ToInt32(oDriveDetails.Value.Sum(x => x.sSize) / 1024 / 1024 / 1024);


                // Main Hard drive Avg Temperature
                BenchMarkHardwareDetails<List<cTemperature>> oDataDrivetemps = new BenchMarkHardwareDetails<List<cTemperature>>();
                oDataDrivetemps.AvgWorldWide = 32.0D;
                oDataDrivetemps.hType = BelbeRio.Base.cEnumsAll.eSubSection.Temperature;
                oDataDrivetemps.Value = GetSystemTempurature();
                oDataDrivetemps.Recommended = 30.0D;
                oDataDrivetemps.ValueSuffix = BelbeRio.Base.StringLoader.GetString("C_DEGREE_CENTIGRATE");
                // Averages the Celsius readings of all thermal zones. When the WMI query fails,
                // the list holds the single fallback reading, so the average is 28. If the query
                // succeeds but returns no zones, Average throws on the empty list, and the method
                // logs and returns false before any entry is added.
                oDataDrivetemps.CurrentValue = oDataDrivetemps.Value.Average(x => x.CurrentValue);


                // CPU Usage
                BenchMarkHardwareDetails<Double> oCPUUsage = new BenchMarkHardwareDetails<Double>();
                oCPUUsage.AvgWorldWide = 10.0D;
                oCPUUsage.hType = BelbeRio.Base.cEnumsAll.eSubSection.CPUUsage;
                oCPUUsage.Value = GetCPUUsage();
                oCPUUsage.Recommended = 2.0D;
                oCPUUsage.ValueSuffix = "C_PERCENT";


                // CPU Speed
                BenchMarkHardwareDetails<double> oCPUSpeed = new BenchMarkHardwareDetails<double>();
                oCPUSpeed.AvgWorldWide = 1.6D;
                oCPUSpeed.hType = BelbeRio.Base.cEnumsAll.eSubSection.CPUSpeed;
                oCPUSpeed.Value = GetCpuSpeedInGHz();
                oCPUSpeed.Recommended = 2.1D;
                oCPUSpeed.ValueSuffix = BelbeRio.Base.StringLoader.GetString("C_GIGA_HERTZ");
                oCPUSpeed.CurrentValue = oCPUSpeed.Value;



                //Network Perforamnce 
                BenchMarkHardwareDetails<NetworkDetails> oNetInterfaces = new BenchMarkHardwareDetails<NetworkDetails>();
                oNetInterfaces.AvgWorldWide = 100.0D;
                oNetInterfaces.hType = BelbeRio.Base.cEnumsAll.eSubSection.NetworkDetails;
                oNetInterfaces.Value = GetNetworkInterfaces();
                oNetInterfaces.Recommended = 1000.0D;
                oNetInterfaces.ValueSuffix = BelbeRio.Base.StringLoader.GetString("C_MEGA_HERTZ");

                DTBenchMarkHardwareList.Add(BelbeRio.Base.cEnumsAll.eSubSection.TotalPhysicalMemory, oPhysicalMemory);
                DTBenchMarkHardwareList.Add(BelbeRio.Base.cEnumsAll.eSubSection.FreePhysicalMemory, oFreePhysicalMemory);
                DTBenchMarkHardwareList.Add(BelbeRio.Base.cEnumsAll.eSubSection.DrivePartition, oDrivePartitions);
                DTBenchMarkHardwareList.Add(BelbeRio.Base.cEnumsAll.eSubSection.DriveDetails, oDriveDetails);
                DTBenchMarkHardwareList.Add(BelbeRio.Base.cEnumsAll.eSubSection.Temperature, oDataDrivetemps);
                DTBenchMarkHardwareList.Add(BelbeRio.Base.cEnumsAll.eSubSection.CPUUsage, oCPUUsage);
                DTBenchMarkHardwareList.Add(BelbeRio.Base.cEnumsAll.eSubSection.CPUSpeed, oCPUSpeed);
                DTBenchMarkHardwareList.Add(BelbeRio.Base.cEnumsAll.eSubSection.NetworkDetails, oNetInterfaces);


                bRetVal = true;
            }
            catch (Exception exe)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException("Func implementation: GetAdvancedSystemDetails()", exe);
            }
            return bRetVal;
        }

        /// <summary>
        /// Reads ACPI thermal zones from the root\WMI namespace, which usually needs elevated
        /// rights. If anything fails, whatever was collected is kept and a single fallback reading
        /// of 28 degrees is appended.
        /// </summary>
        public List<cTemperature> GetSystemTempurature()
        {
            var sysTemps = new List<cTemperature>();
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(@"root\WMI", "SELECT * FROM MSAcpi_ThermalZoneTemperature");

                foreach (ManagementObject mo in searcher.Get())
                {
                    double kelvinTemp = Convert.ToDouble(mo["CurrentTemperature"]);
                    // CurrentTemperature is in tenths of a kelvin, so subtracting 2732 and
                    // dividing by 10 gives Celsius. A reading of 3032 becomes (3032 − 2732) / 10 =
                    // 30.0.
                    double temp = (kelvinTemp - 2732.0) / 10.0;

                    sysTemps.Add(new cTemperature()
                        {
                            CurrentValue = temp,
                            InstanceName = mo["InstanceName"].ToString(),
                            CriticalTripPoint = mo["CriticalTripPoint"].ToString(),
                            ThermalStamp = mo["ThermalStamp"].ToString()
                        });
                }
            }
            catch (Exception exe)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException("Func implementation: GetSystemTempurature()", exe);
                sysTemps.Add(new cTemperature()
                {
                    CurrentValue = 28,
                    InstanceName = "",
                    CriticalTripPoint = "0",
                    ThermalStamp = "0"
                });
            }
            return sysTemps;
        }

        /// <summary>
        /// Reads the formatted per-processor counters and keeps only the "_Total" row's
        /// PercentProcessorTime. SingleOrDefault returns 0 when no such row exists, and a failure
        /// is logged and also yields 0.
        /// </summary>
        public double GetCPUUsage()
        {
            double? cpu = 0.0;
            try
            {
                // From Win32_PerfFormattedData_PerfOS_Processor Where Name='Total'
                using (var s1 = new ManagementObjectSearcher("SELECT * FROM Win32_PerfFormattedData_PerfOS_Processor"))
                {
                    // All rows are materialised before filtering, and a row with a null Name would
                    // throw in the Where test.
                    var ls = s1.Get().Cast<ManagementObject>().Select(mo => new
                    {
                        Name = mo["Name"],
                        Usage = mo["PercentProcessorTime"]
                    }).ToList().Where(x => x.Name.ToString() == "_Total").Select(x => Convert.ToDouble(x.Usage));

                    cpu = ls.SingleOrDefault();
                }
            }
            catch (Exception exe)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException("Func implementation: GetCPUUsage()", exe);
            }
            return cpu ?? 0;
        }

        /// <summary>
        /// Reads MaxClockSpeed in MHz through GetWMIObject, which returns 0 on failure, and scales
        /// it to GHz rounded to 2 places. A value of 2100 becomes 2.1, and 2394 becomes 2.39.
        /// </summary>
        internal double GetCpuSpeedInGHz()
        {
            double? clockSpeed = this.GetWMIObject<UInt32>("Win32_Processor", "MaxClockSpeed");

            const double mhzToGhz = 0.001; 
            clockSpeed = clockSpeed * mhzToGhz;

            return Math.Round(Convert.ToDouble(clockSpeed ?? 0), 2);  // convert MHz to GHz
        }

        public NetworkDetails GetNetworkInterfaces()
        {
            return null;
        }

        /// <summary>
        /// Reads total visible and free physical memory, reported in KiB, from the first OS
        /// instance and converts them to bytes. It then computes the used and free percentages.
        /// With 8000000 KiB total and 2000000 KiB free, the used share is 75, and FreePercent
        /// becomes 25.00. A zero total makes the division throw, which is logged, leaving the
        /// object at its defaults.
        /// </summary>
        internal cUsedPhysicalMemory GetUsedPhysicalMemory()
        {
            cUsedPhysicalMemory oFreePhysicalMemory = new cUsedPhysicalMemory();
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM win32_OperatingSystem");
                var mo = searcher.Get().Cast<ManagementObject>()
                    .Select(mo1 => new
                    {
                        FreePhysicalMemory = Int64.Parse(mo1["FreePhysicalMemory"].ToString()) * 1024L,
                        TotalVisibleMemorySize = Int64.Parse(mo1["TotalVisibleMemorySize"].ToString()) * 1024L
                    }).FirstOrDefault();
                if (mo != null)
                {
                    decimal usedMem = ((Convert.ToDecimal(mo.TotalVisibleMemorySize - mo.FreePhysicalMemory) / Convert.ToDecimal(mo.TotalVisibleMemorySize)) * 100);

                    oFreePhysicalMemory.TotalRam = mo.TotalVisibleMemorySize;
                    oFreePhysicalMemory.FreeRam = mo.FreePhysicalMemory;
                    oFreePhysicalMemory.UsedRam = mo.TotalVisibleMemorySize - mo.FreePhysicalMemory;
                    oFreePhysicalMemory.UsedPercent = usedMem;
                    // Only the free percentage is rounded to 2 places, while UsedPercent keeps
                    // full decimal precision.
                    oFreePhysicalMemory.FreePercent = Math.Round(Convert.ToDecimal(100 - usedMem), 2);
                }
            }
            catch (Exception exe)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException("Func implementation: GetUsedPhysicalMemory()", exe);
            }
            return oFreePhysicalMemory;
        }

        /// <summary>
        /// Total Memory And Total HDD
        /// </summary>
        /// <returns></returns>
        internal cTotalMemory_HardDiskSpace GetTotalMemory_HardDiskSpace()
        {
            cTotalMemory_HardDiskSpace htdata = new cTotalMemory_HardDiskSpace();
            try
            {
                double totalMem = 0;
                double totalFreeMem = 0;
                double totalMemSz = 0;
                double freeMemsz = 0;
                //Physical Memory
                ManagementObjectSearcher ams = new ManagementObjectSearcher("SELECT * FROM win32_OperatingSystem");
                foreach (ManagementObject mo in ams.Get())
                {
                    try
                    {
                        totalMemSz += Convert.ToInt64(mo.Properties["TotalVisibleMemorySize"].Value.ToString()) * 1024;
                        freeMemsz += Convert.ToInt64(mo.Properties["FreePhysicalMemory"].Value.ToString()) * 1024;
                        htdata.TotalMemory = NativeWin32Calls.GetFormattedSize(Convert.ToInt64(totalMemSz));
                        htdata.FreeMemory = NativeWin32Calls.GetFormattedSize(Convert.ToInt64(freeMemsz));

                    }
                    catch
                    {
                    }
                }

                // Hdd Size
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_LogicalDisk");

                foreach (ManagementObject mo in searcher.Get())
                {
                    try
                    {
                        totalMem += Convert.ToInt64(mo.Properties["Size"].Value.ToString());
                        totalFreeMem += Convert.ToInt64(mo.Properties["FreeSpace"].Value.ToString());
                        htdata.TotalHardDisk = NativeWin32Calls.GetFormattedSize(Convert.ToInt64(totalMem));
                        htdata.FreeHardDisk = NativeWin32Calls.GetFormattedSize(Convert.ToInt64(totalFreeMem));
                    }
                    catch
                    {

                    }
                }
            }
            catch (Exception exe)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException("Func implementation: GetTotalMemory_HardDiskSpace()", exe);
            }
            return htdata;
        }

        /// <summary>
        /// Divides a byte count by the power of 1024 that matches the unit name: 1073741824 with
        /// "Giga-Byte" gives 1.0, and with "Mega-Byte" gives 1024.0. An unrecognised unit name
        /// returns the bytes unchanged.
        /// </summary>
        public static double ConvertSize(double bytes, string type)
        {
            try
            {
                switch (type)
                {
                    case "Byte":
                        return bytes;
                    case "Kilo-Byte":
                        return bytes / (int)1024;
                    case "Mega-Byte":
                        return bytes / CalculateSquare(1024);
                    case "Giga-Byte":
                        return bytes / CalculateCube(1024);
                    default:
                        return bytes;
                }
            }
            catch (Exception exe)
            {
                Console.WriteLine(exe.Message);
                return default(double);
            }
        }

        public static double CalculateSquare(int number)
        {
            return Math.Pow(number, 2);
        }

        public static double CalculateCube(int number)
        {
            return Math.Pow(number, 3);
        }

        /// <summary>
        /// Adds one entry per logical disk. A disk with a null Caption, FileSystem, VolumeName,
        /// Size or FreeSpace throws on ToString and is left out silently, which often removes empty
        /// removable and optical drives.
        /// </summary>
        public static List<cDriveDetails> GetDriveDetails()
        {
            List<cDriveDetails> fetchDriveDetails = new List<cDriveDetails>();
            ManagementScope oMs = new ManagementScope();
            ObjectQuery oQuery = new ObjectQuery("SELECT * FROM Win32_LogicalDisk");
            ManagementObjectSearcher oSearcher = new ManagementObjectSearcher(oMs, oQuery);
            foreach (ManagementObject oReturn in oSearcher.Get())
            {
                try
                {
                    long totalMem = 0;
                    long totalFreeMem = 0;
                    totalMem = Convert.ToInt64(oReturn.Properties["Size"].Value.ToString());
                    totalFreeMem = Convert.ToInt64(oReturn.Properties["FreeSpace"].Value.ToString());
                    fetchDriveDetails.Add(new cDriveDetails
                    {
                        Caption = oReturn.Properties["Caption"].Value.ToString(),
                        File_System = oReturn.Properties["FileSystem"].Value.ToString(),
                        Total_Size = NativeWin32Calls.GetFormattedSize(Convert.ToInt64(totalMem)),
                        Free_Space = NativeWin32Calls.GetFormattedSize(Convert.ToInt64(totalFreeMem)),
                        Volume_Name = oReturn.Properties["VolumeName"].Value.ToString(),
                        ProgressValue = Convert.ToInt32(Math.Round(((ConvertSize(totalMem, "Giga-Byte") - ConvertSize(totalFreeMem, "Giga-Byte")) / (ConvertSize(totalMem, "Giga-Byte"))) * 100, 2))
                    });
                }
                catch (Exception)
                {
                }
            }
            return fetchDriveDetails;
        }

        /// <summary>
        /// Returns one entry per memory module, with its size in bytes and its manufacturer and
        /// memory-type code as strings. A module that fails conversion is logged and left out, and
        /// a failed query returns an empty list.
        /// </summary>
        internal List<cTotalPhysicalMemory> GetPhysicalMemory()
        {
            List<cTotalPhysicalMemory> lstPhyMemList = new List<cTotalPhysicalMemory>();
            try
            {
                ManagementScope oMs = new ManagementScope();
                ObjectQuery oQuery = new ObjectQuery("select Capacity,Manufacturer,MemoryType from Win32_PhysicalMemory");
                ManagementObjectSearcher oSearcher = new ManagementObjectSearcher(oMs, oQuery);
                foreach (ManagementObject oReturn in oSearcher.Get())
                {
                    try
                    {
                        cTotalPhysicalMemory objPhysicalMemory = new cTotalPhysicalMemory();
                        objPhysicalMemory.TotalRamSize = Convert.ToInt64(oReturn["Capacity"]);
                        objPhysicalMemory.Manufacturer = Convert.ToString(oReturn["Manufacturer"]);
                        objPhysicalMemory.Type = Convert.ToString(oReturn["MemoryType"]);
                        lstPhyMemList.Add(objPhysicalMemory);
                    }
                    catch (Exception exe)
                    {
                        BelbeRio.Base.GlobalObjects.AppLogger.LogException("Func implementation: GetAdvancedSystemDetails - Try 2()", exe);
                    }
                }
            }
            catch (Exception exe)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException("Func implementation: GetAdvancedSystemDetails - Try 1()", exe);
            }
            return lstPhyMemList;
        }

        /// <summary>
        /// Returns one entry per physical disk drive, with its size in bytes. A null Size becomes 0
        /// through Convert.ToInt64. A drive that throws is logged and skipped, and a failed query
        /// returns an empty list.
        /// </summary>
        public static List<cDriveInfo> GetDriveInfo()
        {
            List<cDriveInfo> lstDriveinfo = new List<cDriveInfo>();
            try
            {
                ManagementScope oMs = new ManagementScope();
                ObjectQuery oQuery = new ObjectQuery("SELECT * FROM Win32_DiskDrive");
                ManagementObjectSearcher oSearcher = new ManagementObjectSearcher(oMs, oQuery);
                foreach (ManagementObject oReturn in oSearcher.Get())
                {
                    try
                    {
                        long dSize = 0;
                        dSize = Convert.ToInt64(oReturn.GetPropertyValue("Size"));
                        lstDriveinfo.Add(new cDriveInfo
                        {
                            Caption = Convert.ToString(oReturn.GetPropertyValue("Caption")),
                            Deviceid = Convert.ToString(oReturn.GetPropertyValue("DeviceID")),
                            Name = Convert.ToString(oReturn.GetPropertyValue("Model")),
                            Serialno = Convert.ToString(oReturn.GetPropertyValue("SerialNumber")),
                            sSize = dSize
                        });
                    }
                    catch (Exception exe)
                    {
                        BelbeRio.Base.GlobalObjects.AppLogger.LogException("Func implementation: GetDriveInfo - Try 2()", exe);
                    }
                }
            }
            catch (Exception exe)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException("Func implementation: GetDriveInfo - Try 1()", exe);
            }
            return lstDriveinfo;
        }
    }
}
