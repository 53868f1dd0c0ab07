/*
 * Describes one backed-up driver as an XML element named Driver. Every stored value is written as
 * an attribute rather than a child element, so each driver serializes to a single flat element.
 */
using System;
using System.Xml.Serialization;

namespace BelbeRio.DriverLib
{
    [Serializable]
    [XmlType("Driver")]
    public class BackupDriver
    {
        [XmlAttribute("Name")]
        public string DriverName { get; set; }

        [XmlAttribute("Category_Desc")]
        public string CatgryDesc { get; set; }

        [XmlAttribute("Provider")]
        public string Provider { get; set; }

        [XmlAttribute("InfFile")]
        public string InfFile { get; set; }

        [XmlAttribute("HardwareId")]
        public string HardwareId { get; set; }

        [XmlAttribute("Date")]
        public string DriverDate { get; set; }

        [XmlAttribute("Version")]
        public string DriverVersion { get; set; }

        [XmlAttribute("ClassGUID")]
        public string ClassGUID { get; set; }

        [XmlAttribute("Index")]
        public int Index { get; set; }

        [XmlAttribute("BkpFolder")]
        public string BkpFolder { get; set; }

        [XmlAttribute("DriverKey")]
        public string DriverKey { get; set; }

        /// <summary>
        /// XmlSerializer writes this as the attribute OutDate with the literal text true or false,
        /// and a missing OutDate attribute deserializes to false.
        /// </summary>
        [XmlAttribute("OutDate")]
        public bool bDriverOutDate { get; set; }

        [XmlAttribute("Iid")]
        public string InstId { get; set; }

        /// <summary>
        /// Sets every string to empty instead of leaving it null, because XmlSerializer omits
        /// attributes whose value is null; with these defaults each attribute appears in the output
        /// even when it was never assigned.
        /// </summary>
        public BackupDriver()
        {
            DriverName = string.Empty;
            CatgryDesc = string.Empty;
            Provider = string.Empty;
            HardwareId = string.Empty;
            InfFile = string.Empty;
            DriverDate = string.Empty;
            DriverVersion = string.Empty;
            ClassGUID = string.Empty;
            BkpFolder = string.Empty;
            DriverKey = string.Empty;
            InstId = string.Empty;
            Index = 0;
            bDriverOutDate = false;
        }
    }
}
