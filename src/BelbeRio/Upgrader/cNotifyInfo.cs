using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace BelbeRio.Upgrader
{
    /// <summary>
    /// XmlElement on each list writes every item as a sibling LSDTR or LSNOTI element, with no
    /// wrapping element; item order in the file is kept in the list.
    /// </summary>
    [Serializable]
    [XmlType("NCCONF")]
    public class cNotifyInfo
    {
        /// <summary>
        ///     Defines the start days to count user install days.
        /// </summary>
        [XmlElement("ISD")]
        public int InitStartDays { get; set; }

        /// <summary>
        ///     Defines the start days to count registered user install days.
        /// </summary>
        [XmlElement("IRSD")]
        public int InitRegUserStartDays { get; set; }

        /// <summary>
        ///     Date range item list.
        /// </summary>
        [XmlElement("LSDTR")]
        public List<cDateRangeConfig> DateRangeConfig { get; set; }

        /// <summary>
        ///     Notification list items.
        /// </summary>
        [XmlElement("LSNOTI")]
        public List<Notifier> LsNotifications { get; set; }
        
    }
}
