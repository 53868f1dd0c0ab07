using System;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace BelbeRio.Upgrader
{
    /// <summary>
    /// RegData is typed object, so XmlSerializer writes an xsi:type with it and, without
    /// XmlInclude, only handles runtime types it already knows, such as strings and numbers.
    /// RegKind is stored by RegistryValueKind member name, e.g. DWord.
    /// </summary>
    [Serializable]
    [XmlType("REGPATCH")]
    public class cRegPatch
    {
        /// <summary>
        /// Registry hive
        /// </summary>
        [XmlElement("RegHive")]
        public string sRegHive { get; set; }
        /// <summary>
        /// Registry key
        /// </summary>
        [XmlElement("RegKey")]
        public string sRegKey { get; set; }
        /// <summary>
        /// Registry value
        /// </summary>
        [XmlElement("RegValue")]
        public string sRegValueName { get; set; }
        /// <summary>
        /// Registry data
        /// </summary>
        [XmlElement("RegData")]
        public object oRegValueData { get; set; }
        /// <summary>
        /// Registry data type
        /// </summary>
        [XmlElement("RegKind")]
        public RegistryValueKind oRegistryValueKind { get; set; }
        /// <summary>
        /// Registry value new creation flag
        /// </summary>
        [XmlElement("RegCreateNew")]
        public bool IsCreateNew { get; set; }
        /// <summary>
        /// true, if the registry needs to open with 32bit view[for 64bit machines only]
        /// </summary>
        [XmlElement("RegView")]
        public bool Is32BitView { get; set; }
    }
}
