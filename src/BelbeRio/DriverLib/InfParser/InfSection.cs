/*
 * Holds one INF section as a <section> element: its lowercased header line, its cleaned lines as
 * raw text, and its parsed entries. ParseInfFile fills Raw while reading the file, and the later
 * parsing passes split Raw on newlines to build InfEntries.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;

namespace BelbeRio.DriverLib.InfParser
{
    [XmlType("section")]
    public class InfSection
    {
        private string name;

        /// <summary>
        /// Stays null until a line under this section is read. A header with no lines keeps it null
        /// and gets no entries.
        /// </summary>
        private string raw;

        private List<InfEntry> infEntries;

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

        [XmlElement("raw")]
        public string Raw
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return raw;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                raw = value;
            }
        }

        [XmlArray(ElementName = "entries")]
        public List<InfEntry> InfEntries
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return infEntries;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                infEntries = value;
            }
        }

        /// <summary>
        /// Starts with an empty list so the parsing passes can add entries without a null check.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InfSection()
        {
            InfEntries = new List<InfEntry>();
        }
    }
}
