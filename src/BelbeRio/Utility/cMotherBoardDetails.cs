/*
 * Two serializable property bags hold descriptive values for a processor and for a board with its
 * BIOS. Each property reads and writes one private field with no validation or conversion, so a
 * value comes back exactly as a caller assigned it. The processor class starts with every string
 * empty and its logical processor count at zero. The board class constructor assigns nothing, so
 * its strings and array stay null and its date stays at DateTime.MinValue until a caller sets
 * them.
 */
using System;
using System.Management;
using System.Net.NetworkInformation;
using System.Net.Mail;
using System.Windows;
using System.Net.Sockets;

namespace BelbeRio.Utility
{
    /// <summary>
    /// Formatter-based serialization of a Serializable type stores its private fields by name, so
    /// renaming any stdd field changes the serialized shape and can stop older stored data from
    /// loading back.
    /// </summary>
    [Serializable]
    public class cProcessorDetails
    {

        #region define var
        /// <summary>
        /// Clock speeds, voltage, core count and cache sizes are kept as text, so sorting,
        /// comparing or adding them needs parsing by the caller; "1000" sorts before "900" as a
        /// string.
        /// </summary>
        private string stddProcessorName, stddManufacturer, stddSerialNumber, stddProcessorId, stddvoltage, stddExtclock, stddcurrentclockspeed, stddmaxclockspeed, stddnumberofCores, stddsocketDesignation, stddl2cachespeed, stddl2cachesize, stddl3cachesize;

        /// <summary>
        /// This is the only numeric member of the processor class, and it keeps the default value
        /// of 0 until assigned.
        /// </summary>
        private int stddnumberoflogicalprocessors;
        #endregion

        #region Properties
        public string ProcessorName { get { return stddProcessorName; } set { stddProcessorName = value; } }
        public string Manufacturer { get { return stddManufacturer; } set { stddManufacturer = value; } }
        public string SerialNumber { get { return stddSerialNumber; } set { stddSerialNumber = value; } }
        public string ProcessorId { get { return stddProcessorId; } set { stddProcessorId = value; } }
        public string voltage { get { return stddvoltage; } set { stddvoltage = value; } }
        public string ExtClock { get { return stddExtclock; } set { stddExtclock = value; } }
        public string CurrentClockSpeed { get { return stddcurrentclockspeed; } set { stddcurrentclockspeed = value; } }
        public string MaxClockSpeed { get { return stddmaxclockspeed; } set { stddmaxclockspeed = value; } }
        /// <summary>
        /// A count of 0 cannot be told apart from a count that was never filled in, because the
        /// constructor sets 0 as well.
        /// </summary>
        public int NumberOfLogicalProcessors { get { return stddnumberoflogicalprocessors; } set { stddnumberoflogicalprocessors = value; } }
        public string NumberOfCores { get { return stddnumberofCores; } set { stddnumberofCores = value; } }
        public string SocketDesignation { get { return stddsocketDesignation; } set { stddsocketDesignation = value; } }
        public string InternelCPU_L2CacheSpeed { get { return stddl2cachespeed; } set { stddl2cachespeed = value; } }
        public string InternelCPU_L2CacheSize { get { return stddl2cachesize; } set { stddl2cachesize = value; } }
        public string InternelCPU_L3CacheSize { get { return stddl3cachesize; } set { stddl3cachesize = value; } }
        #endregion

        #region Constructor
        public cProcessorDetails()
        {
            NumberOfLogicalProcessors = 0;
            // The chained assignment sets every string property to string.Empty, so readers can
            // call string methods on any of them without a null check even before a value is
            // assigned.
            InternelCPU_L2CacheSize = InternelCPU_L3CacheSize = InternelCPU_L2CacheSpeed = SocketDesignation = NumberOfCores = MaxClockSpeed = CurrentClockSpeed = ExtClock = voltage = ProcessorId = SerialNumber = Manufacturer = ProcessorName = string.Empty;
        }
        #endregion
    }

    [Serializable]
    public class cMotherBoardDetails
    {
        #region define var
        /// <summary>
        /// The support flags are strings rather than bools, so any text can be stored in them, and
        /// nothing in this class keeps them consistent with BiosCharacteristics.
        /// </summary>
        private string stddBoardMaker, stddBoardProductId, stddBoardDetails, stddBiosName, stddBiosVendor, stddSMBiosVersion, stddSerialNumber, stddPCI_is_Supported,
                                stddPnP_is_Supported, stddBIOS_is_Upgradable, stddBIOS_Shdowng_is_Allowed, stddBoot_from_CS_is_Supported,
                                stddSelectableBoot_is_Supported, stddEDD_is_Supported, stddInt13h_is_Supported, stddInt5h_is_Supported, stddInt9h_is_Supported,
                                stddInt14h_is_Supported, stddInt17h_is_Supported, stddInt10h_is_Supported, stddACPI_is_Supported, stddUSBLegacy_is_Supported;
        /// <summary>
        /// Until a caller assigns it, this date stays at DateTime.MinValue, which a reader must
        /// treat as "not set" rather than as a real date.
        /// </summary>
        private DateTime stddBidosDate;
        private ushort[] stddBiosCharacters;
        #endregion

        #region Properties
        public string BoardMaker { get { return stddBoardMaker; } set { stddBoardMaker = value; } }

        public string BoardProductId { get { return stddBoardProductId; } set { stddBoardProductId = value; } }

        public string BoardDetails { get { return stddBoardDetails; } set { stddBoardDetails = value; } }

        public string BiosName { get { return stddBiosName; } set { stddBiosName = value; } }

        public string BiosVendor { get { return stddBiosVendor; } set { stddBiosVendor = value; } }

        public string SMBiosVersion { get { return stddSMBiosVersion; } set { stddSMBiosVersion = value; } }

        /// <summary>
        /// BiosDate is backed by stddBidosDate, and that field name is the one formatter-based
        /// serialization records.
        /// </summary>
        public DateTime BiosDate { get { return stddBidosDate; } set { stddBidosDate = value; } }

        public string SerialNumber { get { return stddSerialNumber; } set { stddSerialNumber = value; } }

        /// <summary>
        /// The getter hands out the stored array reference itself, so a caller that changes an
        /// element also changes the value held by this object.
        /// </summary>
        public ushort[] BiosCharacteristics { get { return stddBiosCharacters; } set { stddBiosCharacters = value; } }

        public string PCI_is_Supported { get { return stddPCI_is_Supported; } set { stddPCI_is_Supported = value; } }

        public string Plug_and_Play_is_supported { get { return stddPnP_is_Supported; } set { stddPnP_is_Supported = value; } }

        public string BIOS_is_Upgradable { get { return stddBIOS_is_Upgradable; } set { stddBIOS_is_Upgradable = value; } }

        public string BIOS_Shadowing_is_Allowed { get { return stddBIOS_Shdowng_is_Allowed; } set { stddBIOS_Shdowng_is_Allowed = value; } }

        public string Boot_From_CS_is_Supported { get { return stddBoot_from_CS_is_Supported; } set { stddBoot_from_CS_is_Supported = value; } }

        public string Selectable_Boot_is_Supported { get { return stddSelectableBoot_is_Supported; } set { stddSelectableBoot_is_Supported = value; } }

        public string Enhanced_Disk_Drive { get { return stddEDD_is_Supported; } set { stddEDD_is_Supported = value; } }

        public string Int_13h { get { return stddInt13h_is_Supported; } set { stddInt13h_is_Supported = value; } }

        public string Int_5h { get { return stddInt5h_is_Supported; } set { stddInt5h_is_Supported = value; } }

        public string Int_9h { get { return stddInt9h_is_Supported; } set { stddInt9h_is_Supported = value; } }

        public string Int_14h { get { return stddInt14h_is_Supported; } set { stddInt14h_is_Supported = value; } }

        public string Int_17h { get { return stddInt17h_is_Supported; } set { stddInt17h_is_Supported = value; } }

        public string Int_10h { get { return stddInt10h_is_Supported; } set { stddInt10h_is_Supported = value; } }

        public string ACPI_is_Supported { get { return stddACPI_is_Supported; } set { stddACPI_is_Supported = value; } }

        public string USB_Legacy_is_Supported { get { return stddUSBLegacy_is_Supported; } set { stddUSBLegacy_is_Supported = value; } }
        #endregion

        #region Constructor
        /// <summary>
        /// Unlike cProcessorDetails, this constructor leaves every member at its default: null
        /// strings, a null array and DateTime.MinValue. Code reading these properties before they
        /// are assigned must check for null.
        /// </summary>
        public cMotherBoardDetails()
        {
        }
        #endregion
    }
}
