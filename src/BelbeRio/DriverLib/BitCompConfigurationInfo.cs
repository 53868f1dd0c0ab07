/*
 * Defines XML shapes for component data: SystemComponents carries target and Office version
 * attributes on a di root, and ComponentResult reads a di root whose ds list holds d elements,
 * each mapped to a ComponentResponse. The serializer builds every ComponentResponse through its
 * parameterless constructor before filling attributes, so absent attributes keep the constructor
 * defaults.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BelbeRio.DriverLib
{
    [Serializable]
    [XmlRoot(ElementName = "di")]
    public class SystemComponents
    {        
        [XmlAttribute(AttributeName = "t")]
        public string target { get; set; }

        [XmlAttribute(AttributeName = "msofv")]
        public string msOfficeVersion { get; set; }        
    }

    [XmlRoot(ElementName = "di")]
    public class ComponentResult
    {        
        [XmlArray(ElementName = "ds")]
        public List<ComponentResponse> ComponentResponseResult { get; set; }

        /// <summary>
        /// Creates the list up front so that a document with no ds element still yields an empty
        /// list, not null.
        /// </summary>
        public ComponentResult()
        {
            ComponentResponseResult = new List<ComponentResponse>();
        }        
    }

    [XmlType("d")]
    public class ComponentResponse
    {

        [XmlAttribute("id")]
        public int Id { get; set; }

        [XmlAttribute("guid")]
        public string Guid { get; set; }

        [XmlAttribute("dt")]
        public string Date { get; set; }

        [XmlAttribute("v")]
        public string AvailableVersion { get; set; }

        [XmlAttribute("url")]
        public string url { get; set; }

        [XmlAttribute("command")]
        public string InstallCommandLine { get; set; }

        [XmlAttribute("dis")]
        public string DisplayName { get; set; }

        [XmlAttribute("pub")]
        public string Publisher { get; set; }

        /// <summary>
        /// Parsed as an integer, so a non-numeric size value makes deserialization throw.
        /// </summary>
        [XmlAttribute("size")]
        public int Size { get; set; }

        [XmlAttribute("hash")]
        public string Hash { get; set; }

        [XmlAttribute(AttributeName = "ctyp")]
        public int compType { get; set; }

        /// <summary>
        /// This property and the ones after it have no XML attribute mapping, so XmlSerializer
        /// reads and writes them as child elements of d rather than as attributes.
        /// </summary>
        public string InstallPublisher { get; set; }

        public bool IsActive { get; set; }        

        public string InstallVersion { get; set; }

        public string Severity { get; set; }

        public string InstallDate { get; set; }

        public string Icon { get; set; }        


        public ComponentResponse()
        {
            Guid = string.Empty;
            Date = string.Empty;
            AvailableVersion = string.Empty;
            url = string.Empty;
            InstallCommandLine = string.Empty;
            Hash = string.Empty;
            compType = 0;
        }
    }    
}
