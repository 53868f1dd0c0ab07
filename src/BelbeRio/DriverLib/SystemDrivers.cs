/*
 * Defines the XML shapes of a driver exchange: SystemDrivers lists a machine's drivers as Driver
 * entries, and SystemDriverResponse reads back DriversResponse entries. Both roots are named "di"
 * with a "ds" array of "d" items, so the request and the reply share one outer layout and differ
 * only in their attributes. Short attribute names keep the XML small. Members marked XmlIgnore are
 * never written or read and hold only local working state.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BelbeRio.DriverLib
{
    /// <summary>
    /// Root of the outgoing document; target, source and productID become the attributes t, src and
    /// pid on the "di" element.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "di")]
    public class SystemDrivers
    {
        private string _target;
        private string _source;
        private int _productID;
        private List<Driver> _drivers;

        [XmlAttribute(AttributeName = "t")]
        public string target { get => _target; set => _target = value; }
        [XmlAttribute(AttributeName = "src")]
        public string source { get => _source; set => _source = value; }
        /// <summary>
        /// As an int, pid is always written, and is 0 when it was never set.
        /// </summary>
        [XmlAttribute(AttributeName = "pid")]
        public int productID { get => _productID; set => _productID = value; }
        [XmlArray(ElementName = "ds")]
        public List<Driver> Drivers { get => _drivers; set => _drivers = value; }

        public SystemDrivers()
        {
            // Starting with an empty list lets callers add drivers without a null check.
            Drivers = new List<Driver>();
        }
    }

    /// <summary>
    /// One detected driver; hardware and compatible IDs are written as nested "hs"/"h" and "cs"/"c"
    /// elements rather than as attributes.
    /// </summary>
    [Serializable]
    [XmlType("d")]
    public class Driver
    {
        private int _drvId;
        private string _drvName;
        private List<string> _hardwareIds;
        private List<string> _compatibleIds;
        private DateTime _drvDate;
        private string _version;
        private string _provider;
        private string _rank;
        private int _signed;
        private string _classGuid;

        [XmlAttribute("i")]
        public int DrvId { get => _drvId; set => _drvId = value; }
        /// <summary>
        /// The name stays local and is not written to the XML.
        /// </summary>
        [XmlIgnore]
        public string DrvName { get => _drvName; set => _drvName = value; }
        [XmlArray("hs")]
        [XmlArrayItem("h")]
        public List<string> HardwareIds { get => _hardwareIds; set => _hardwareIds = value; }
        [XmlArrayItem("c")]
        [XmlArray("cs")]
        public List<string> CompatibleIds { get => _compatibleIds; set => _compatibleIds = value; }
        /// <summary>
        /// XmlSerializer writes a DateTime in xs:dateTime form, and the constructor never sets it,
        /// so an unassigned date goes out as DateTime.MinValue.
        /// </summary>
        [XmlAttribute("dt")]
        public DateTime DrvDate { get => _drvDate; set => _drvDate = value; }
        [XmlAttribute("v")]
        public string Version { get => _version; set => _version = value; }
        [XmlAttribute("p")]
        public string Provider { get => _provider; set => _provider = value; }
        [XmlAttribute("r")]
        public string Rank { get => _rank; set => _rank = value; }
        /// <summary>
        /// Integer flag written as "s", and 0 unless set.
        /// </summary>
        [XmlAttribute("s")]
        public int Signed { get => _signed; set => _signed = value; }
        [XmlAttribute("g")]
        public string classGuid { get => _classGuid; set => _classGuid = value; }

        /// <summary>
        /// Strings start empty rather than null, so attributes such as v, p, r and g are written
        /// with empty values instead of being dropped.
        /// </summary>
        public Driver(){
            DrvId = 0;
            HardwareIds = new List<string>();
            CompatibleIds = new List<string>();
            Version = String.Empty;
            Provider = String.Empty;
            Rank = String.Empty;
            DrvName = String.Empty;
            Signed = 0;
            classGuid = String.Empty;
        }
    }

    /// <summary>
    /// Reply document that shares the "di" and "ds" names with SystemDrivers, so the class chosen
    /// for deserializing decides how each "d" entry is read.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "di")]
    public class SystemDriverResponse
    {
        private List<DriversResponse> _driversRes;
        [XmlArray(ElementName = "ds")]
        public List<DriversResponse> DriversRes { get => _driversRes; set => _driversRes = value; }

        public SystemDriverResponse()
        {
            DriversRes = new List<DriversResponse>();
        }
    }

    /// <summary>
    /// One driver offered in the reply; the attribute-mapped members come from the XML, while the
    /// XmlIgnore members are filled in locally after reading.
    /// </summary>
    [Serializable]
    [XmlType("d")]
    public class DriversResponse
    {
        private int _drvId;
        private string _drvDate;
        private string _version;
        private string _rank;
        private string _provider;
        private string _inf;
        private string _catalogFile;
        private string _url;
        private string _md5;
        private bool _trustPub;
        private string _driverName;
        private string _hardwareId;
        private bool _connected;
        private int _lastAction;
        private string _installInf;
        private string _infSection;
        private int _imageIdx;

        [XmlAttribute("i")]
        public int DrvId { get => _drvId; set => _drvId = value; }
        /// <summary>
        /// Unlike Driver.DrvDate this is a string, so the date text is kept exactly as received and
        /// is never parsed into a DateTime.
        /// </summary>
        [XmlAttribute("dt")]
        public string DrvDate { get => _drvDate; set => _drvDate = value; }
        [XmlAttribute("v")]
        public string Version { get => _version; set => _version = value; }
        [XmlAttribute("r")]
        public string rank { get => _rank; set => _rank = value; }
        [XmlAttribute("p")]
        public string Provider { get => _provider; set => _provider = value; }
        [XmlAttribute("f")]
        public string inf { get => _inf; set => _inf = value; }
        [XmlAttribute("cf")]
        public string CatalogFile { get => _catalogFile; set => _catalogFile = value; }
        [XmlAttribute("u")]
        public string url { get => _url; set => _url = value; }
        [XmlAttribute("m")]
        public string md5 { get => _md5; set => _md5 = value; }
        /// <summary>
        /// XmlSerializer reads a bool attribute as xs:boolean, so "true", "false", "1" and "0" are
        /// all accepted.
        /// </summary>
        [XmlAttribute("tp")]
        public bool trustPub { get => _trustPub; set => _trustPub = value; }
        [XmlIgnore]
        public string DriverName { get => _driverName; set => _driverName = value; }
        [XmlIgnore]
        public string HardwareId { get => _hardwareId; set => _hardwareId = value; }
        /// <summary>
        /// Not part of the XML, and starts as true through the constructor.
        /// </summary>
        [XmlIgnore]
        public bool connected { get => _connected; set => _connected = value; }
        [XmlIgnore]
        public int LastAction { get => _lastAction; set => _lastAction = value; }
        [XmlIgnore]
        public string installInf { get => _installInf; set => _installInf = value; }
        [XmlIgnore]
        public string infSection { get => _infSection; set => _infSection = value; }
        [XmlIgnore]
        public int imageIdx { get => _imageIdx; set => _imageIdx = value; }

        /// <summary>
        /// All strings start empty rather than null so they can be read before anything assigns
        /// them, and LastAction stays at its default of 0.
        /// </summary>
        public DriversResponse()
        {
            DrvId = 0;
            rank = String.Empty;
            inf = String.Empty;
            DrvDate = String.Empty;
            Version = String.Empty;
            Provider = String.Empty;
            url = String.Empty;
            md5 = String.Empty;
            DriverName = String.Empty;
            HardwareId = String.Empty;
            installInf = String.Empty;
            infSection = String.Empty;
            CatalogFile = String.Empty;
            connected = true;
            imageIdx = 0;
            trustPub = false;
        }
    }
}
