/*
 * Represents one parsed INF file as the root <inf> element, with the path and the lowercased file
 * name as attributes and the sections in order of first appearance. InfFileParser.ParseInfFile
 * fills it and then parses entries into each section, and XmlSerialize can turn the result into
 * XML text.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;

namespace BelbeRio.DriverLib.InfParser
{
    [XmlType("inf")]
    public class InfFile
    {
        private string path;

        /// <summary>
        /// The parser sets this to the text after the last backslash, lowercased.
        /// </summary>
        private string name;

        private List<InfSection> infSections;

        [XmlAttribute(AttributeName = "path")]
        public string Path
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return path;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                path = value;
            }
        }

        [XmlAttribute(AttributeName = "name")]
        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return name;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                name = value;
            }
        }

        [XmlArray(ElementName = "sections")]
        public List<InfSection> InfSections
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return infSections;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                infSections = value;
            }
        }

        /// <summary>
        /// The list starts empty so the parser can add sections without a null check. A file with
        /// no section headers keeps it empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InfFile()
        {
            InfSections = new List<InfSection>();
        }
    }
}
