using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace BelbeRio.Upgrader
{
    /// <summary>
    /// CPhones and SPhones are written once per Phone entry with no wrapper element; each entry's
    /// inner elements follow the XmlElement names on Phone.
    /// </summary>
    [Serializable]
    [XmlType("PHCONF")]
    public class cPhoneConfig
    {
        /// <summary>
        ///     Default phonenumber while install type is not normal
        /// </summary>
        [XmlElement("DefaultPhone")]
        public string DefaultPhone { get; set; }
        /// <summary>
        ///     country phone list.
        /// </summary>
        [XmlElement("CPhones")]
        public List<Phone> CountryPhones { get; set; }
        /// <summary>
        ///     source phone list.
        /// </summary>
        [XmlElement("SPhones")]
        public List<Phone> SourcePhones { get; set; }
    }
}
