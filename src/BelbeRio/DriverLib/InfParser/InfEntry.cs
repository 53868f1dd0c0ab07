/*
 * Holds one parsed INF key line: its name and the values InfFileParser builds and merges.
 * XmlSerializer maps it to an <entry> element with a name attribute and a <values> list.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;

namespace BelbeRio.DriverLib.InfParser
{
    [XmlType("entry")]
    public class InfEntry
    {
        private string name;

        private List<string> values;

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

        /// <summary>
        /// No constructor sets this list. The parser always assigns one when it creates an entry,
        /// and later merges append to that list.
        /// </summary>
        [XmlArray(ElementName = "values")]
        public List<string> Values
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return values;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                values = value;
            }
        }
    }
}
