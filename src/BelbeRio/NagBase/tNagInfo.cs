/*
 * Defines XML-serializable settings in which a day range bounded by DayStart and DayEnd carries a
 * list of nag details, plus a pairing of an app source string with a discount value; the short
 * XmlType and XmlElement names set the tags used in the XML. The two timer tag classes carry no
 * XML attributes and hold a detail's order, type, occurrence and validation flag plus a running
 * ShownOccurrence count.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BelbeRio.NagBase
{
    #region DayRanges
    [Serializable]
    [XmlType("NGDTRNG")]
    public class cNagDayRange
    {
        [XmlElement("DSTRT")]
        public int DayStart { get; set; }

        [XmlElement("DEND")]
        public int DayEnd { get; set; }

        /// <summary>
        /// Has no initializer, so it stays null until assigned or filled by deserialization.
        /// </summary>
        [XmlElement("NCONF")]
        public List<cNagDetails> lstNagDetails { get; set; }
    }

    [Serializable]
    [XmlType("SRCDIS")]
    public class cAPPDiscount
    {
        [XmlElement("SRC")]
        public string APPSource { get; set; }

        [XmlElement("SRSDIS")]
        public eAppDiscount AppDiscount { get; set; }
    }
    #endregion

    #region NagType
    [Serializable]
    [XmlType("NGDTLS")]
    public class cNagDetails
    {
        [XmlElement("NGORDER")]
        public int NagOrder { get; set; }

        [XmlElement("NGTYPE")]
        public eNagType NagType { get; set; }

        [XmlElement("DOCRNC")]
        public int Occurrence { get; set; }

        [XmlElement("NDVLDT")]
        public bool IsValidateCount { get; set; }
    }
    #endregion

    #region NagTimerTag
    public class cNagTimerTag
    {
        public int NagOrder { get; set; }
        public eNagType NagType { get; set; }
        public int Occurrence { get; set; }
        public int ShownOccurrence { get; set; }
        public bool IsValidateCount { get; set; }
        /// <summary>
        /// Turns true once the count reaches the target; with Occurrence 3 it is true when
        /// ShownOccurrence reaches 3, and with Occurrence 0 or less it is true from the start.
        /// </summary>
        public bool IsNagTypeShown { get { return ShownOccurrence >= Occurrence; } }
    }
    #endregion

    #region NagTimerTag
    public class cNagTimerTagOther
    {
        public int NagOrder { get; set; }
        public eNagTypeOthers NagTypeOthers { get; set; }
        public int Occurrence { get; set; }
        public int ShownOccurrence { get; set; }
        public bool IsValidateCount { get; set; }
        /// <summary>
        /// Same threshold rule as cNagTimerTag, applied to the other nag type enumeration.
        /// </summary>
        public bool IsNagTypeShown { get { return ShownOccurrence >= Occurrence; } }
    }
    #endregion
}
