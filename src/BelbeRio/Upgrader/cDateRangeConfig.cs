using System;
using System.Xml;
using System.Xml.Serialization;

namespace BelbeRio.Upgrader
{
    /// <summary>
    /// Element names are short codes (SDR, EDR, IMP, FST, NXST), and the XML depends on them, not
    /// on property names. FirstShowTime and NextShowTime are in seconds, so 90 means one and a half
    /// minutes.
    /// </summary>
    [Serializable]
    [XmlType("DTCONF")]
    public class cDateRangeConfig
    {
        /// <summary>
        ///     Defines the start day-range
        /// </summary>
        [XmlElement("SDR")]
        public int StartDayRange { get; set; }

        /// <summary>
        ///     Defines the end day-range
        /// </summary>
        [XmlElement("EDR")]
        public int EndDayRange { get; set; }

        /// <summary>
        ///     Defines how many times an updation need to show up for user.
        /// </summary>
        [XmlElement("IMP")]
        public int Impressions { get; set; }

        /// <summary>
        ///     How many seconds will take to show up the updation first time.
        /// </summary>
        [XmlElement("FST")]
        public int FirstShowTime { get; set; }

        /// <summary>
        ///     How many seconds need to delay each update notifications to show up
        /// </summary>
        [XmlElement("NXST")]
        public int NextShowTime { get; set; }
    }
}
