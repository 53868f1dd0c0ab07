using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Xml.Serialization;
using System.IO;
using System.Web.UI;
using System.Security.AccessControl;
using System.Windows.Forms;
using System.Windows;

namespace BelbeRio.Upgrader
{
    [Serializable, XmlType("OFF")]
    public class Notifier : cUpgrade
    {
        public Notifier()
        {
        }

        [XmlElement("Id")]
        public int OfferId { get; set; }

        [XmlElement("NotifierDisplayType")]
        public eNotifyDisplayType NotifierDisplayType { get; set; }

        [XmlElement("PHL")]
        public List<cPathItem> NotifierInstallLocation { get; set; }

        [XmlElement("CHKALLPT")]
        public bool CheckAllPath { get; set; }

        [XmlElement("RepeatFreqency")]
        public Int64 RepeatFreqency { get; set; }

        [XmlElement("DelayLoadIfFound")]
        public Int64 DelayLoadIfFound { get; set; }

        [XmlElement("MaxNoOfImpressions")]
        public int MaxNoOfImpressions { get; set; }

        [XmlElement("ShowInRegistered")]
        public eNotifyType OfferType { get; set; }

        [XmlElement("NotifierViewUrl")]
        public string NotifierViewUrl { get; set; }

        [XmlElement("NotifierUrlOnClick")]
        public string NotifierUrlOnClick { get; set; }

        [XmlElement("params", IsNullable = true)]
        public string Parameters { get; set; }

        [XmlElement("TrackViewUrl", IsNullable = true)]
        public string TrackViewUrl { get; set; }

        [XmlElement("TrackAcceptedUrl", IsNullable = true)]
        public string TrackAcceptedUrl { get; set; }

        [XmlElement("AppendParams", IsNullable = true)]
        public bool? AppendParams { get; set; }

        [XmlElement("ShowAftInstDays")]
        public int ShowAfterIntallDays { get; set; }

        [XmlElement("IncSrc")]
        public List<string> InclusioncSrc { get; set; }

        [XmlElement("ExSrc")]
        public List<string> ExclusionSrc { get; set; }

        [XmlElement("oslist")]
        public List<string> LsOSList { get; set; }

        [XmlElement("cclist")]
        public List<string> LsCountrySList { get; set; }
               
        [XmlElement("ViewNotifySettings")]
        public cViewNotifySettings ViewNotifySettings { get; set; }

        [XmlElement("ViewCappSettings")]
        public cCapping oOfferCapping { get; set; }
    }

    [Serializable, XmlType("VNS")]
    public class cViewNotifySettings
    {
        public cViewNotifySettings()
        {

        }

        [XmlElement("Height")]
        public int Height { get; set; }

        [XmlElement("Width")]
        public int Width { get; set; }

        [XmlElement("NotifyDisplayStyle")]
        public eNotifyDisplayStyle NotifyDisplayStyle { get; set; }

        [XmlElement("LoadAsPage")]
        public bool LoadAsPage { get; set; }
    }

    [Serializable, XmlType("PHI")]
    public class cPathItem
    {
        public cPathItem()
        {
        }

        public string Path { get; set; }

        /// <summary>
        ///     File looked for in the Path folder (the offer's installed exe).
        /// </summary>
        public string FileName { get; set; }

        public int IsReg { get; set; }

        public bool CheckPathAsExists { get; set; }
    }
}
