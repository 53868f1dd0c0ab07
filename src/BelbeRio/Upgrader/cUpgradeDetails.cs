/*
 * Plain data classes shaped for XmlSerializer: cUpgradeDetails is the root that groups the notify,
 * upgrade-list, phone, URL, patching and nag sections, while cCapping and the action-center
 * classes describe further configuration records. None of the classes holds logic, so their values
 * are whatever the serializer reads in. The attributes replace property names with short XML names
 * such as UDETAILS, NCONF or ACTitem, and the stored XML has to use those names. Members absent
 * from the XML keep their defaults: null for strings and lists, false or 0 for bools and ints.
 */
using System;
using System.Collections.Generic;
using BelbeRio.NagBase;
using System.Xml.Serialization;

namespace BelbeRio.Upgrader
{
    /// <summary>
    /// Its members have no XmlElement, so their elements are named after the properties; Sources is
    /// written as a Sources wrapper holding one string element per entry.
    /// </summary>
    [Serializable]
    [XmlType("URLCONF")]
    public class cUrlConfig
    {
        public eUrlType UrlType { get; set; }
        public string url { get; set; }
        public List<string> Sources { get; set; }
    }

    [Serializable]
    [XmlType("UDETAILS")]
    public class cUpgradeDetails
    {
        [XmlElement("NCONFIG")]
        public cNotifyInfo NotifyConfig { get; set; }

        /// <summary>
        /// XmlElement on a list flattens it, so each cUpgrade becomes its own NCONF element
        /// directly under UDETAILS with no wrapper, and a null or empty list writes nothing.
        /// </summary>
        [XmlElement("NCONF")]
        public List<cUpgrade> LsUpdates { get; set; }

        [XmlElement("PHCONFIG")]
        public cPhoneConfig PhoneConfig { get; set; }

        [XmlElement("URLCONF")]
        public cUrlConfig UrlConfig { get; set; }


        [XmlElement("PATCHING")]
        public cPatching PatchConfig { get; set; }

        [XmlElement("TNGCONF")]
        public cNagNotifier NagNotifier { get; set; }
    }




    /// <summary>
    /// The serializer expects ISCAP, CAPPCHK, CAPTXT, CAPSTRVLDT and ISEXTSTR children; the two
    /// bool elements must hold xsd boolean text (true, false, 1 or 0), or reading throws.
    /// </summary>
    [Serializable]
    [XmlType("CAPING")]
    public class cCapping
    {
        [XmlElement("ISCAP")]
        public bool IsCapping
        {
            get;
            set;
        }

        [XmlElement("CAPPCHK")]
        public string CappingURL
        {
            get;
            set;
        }

        [XmlElement("CAPTXT")]
        public string CappingTXTURL
        {
            get;
            set;
        }

        [XmlElement("CAPSTRVLDT")]
        public string StringToValidate
        {
            get;
            set;
        }

        [XmlElement("ISEXTSTR")]
        public bool IsExactString
        {
            get;
            set;
        }

    }

    [Serializable]
    [XmlType("ACTDetails")]
    public class cActCenterDetails
    {
        /// <summary>
        /// With no XmlElement this list keeps an LsItems wrapper, and each entry inside it is named
        /// ACTitem after the item class's XmlType.
        /// </summary>
        public List<cActCenterItem> LsItems
        {
            get;
            set;
        }
    }
    [Serializable]
    [XmlType("ACTitem")]
    public class cActCenterItem
    {
        public int ProductID { get; set; }

        public string ProductName { get; set; }

        public string IconUrl { get; set; }

        public eNotifyType oNotiferType { get; set; }

        public bool bShowEnglish { get; set; }


        /// <summary>
        /// These four string lists are flattened into repeated sibling elements (IncSrc, ExSrc,
        /// oslist, exepaths), one per entry, with no wrapper.
        /// </summary>
        [XmlElement("IncSrc")]
        public List<string> InclusioncSrc { get; set; }

        [XmlElement("ExSrc")]
        public List<string> ExclusionSrc { get; set; }

        [XmlElement("oslist")]
        public List<string> LsOSList { get; set; }

        [XmlElement("exepaths")]
        public List<string> AppExePathList { get; set; }

        /// <summary>
        /// LsPriceDetails and TextDetails keep wrappers named after the property, and TextDetails
        /// entries appear as ACTKV elements.
        /// </summary>
        public List<cPriceDetail> LsPriceDetails { get; set; }

        public string DownloadURL { get; set; }

        public string ExeParams { get; set; }

        public bool DownloadURLIsWeb { get; set; }

        public bool BuyNowUrlIsWeb { get; set; }

        public string BuyNowUrl { get; set; }


        public List<cActTextItem> TextDetails { get; set; }

        public string InstalledPath { get; set; }
        /// <summary>
        /// This element must contain integer text; a non-numeric value makes deserialization throw.
        /// </summary>
        public int InstallTypeReg { get; set; }

        public string TrackUrl { get; set; }

        public string ProductEula { get; set; }
        public string ProductPrivacy { get; set; }

        public string WebsiteUrl { get; set; }
    }

    /// <summary>
    /// Every member is a string element named after its property, and nothing here keeps LangCode
    /// unique within a TextDetails list.
    /// </summary>
    [Serializable]
    [XmlType("ACTKV")]
    public class cActTextItem
    {
        public string LangCode { get; set; }

        public string InstalledDesc { get; set; }

        public string NotInstalledDesc { get; set; }

        public string InstalledDesc2 { get; set; }

        public string NotInstalledDesc2 { get; set; }

        public string DlBtnInstalledText { get; set; }

        public string DlBtnNotInstalledText { get; set; }

        public string DlBtnInstalledUrlText { get; set; }

        public string DlBtnNotInstalledUrlText { get; set; }
    }
}
