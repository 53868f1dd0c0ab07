using System;
using System.Xml;
using System.Xml.Serialization;

namespace BelbeRio.Upgrader
{
    /// <summary>
    /// XmlElement maps the lowercase phone property to element "Phone"; renaming properties is
    /// safe, but changing element names changes the format.
    /// </summary>
    [Serializable]
    [XmlType("PH")]
    public class Phone
    {
        /// <summary>
        ///     Source configuration phone number
        /// </summary>
        [XmlElement("sType")]
        public string sType { get; set; }
        /// <summary>
        ///     Country configuration phone number
        /// </summary>
        [XmlElement("Phone")]
        public string phone { get; set; }
        /// <summary>
        ///     Enables phone number
        /// </summary>
        [XmlElement("EnablePhone")]
        public bool EnablePhone { get; set; }
    }
}
