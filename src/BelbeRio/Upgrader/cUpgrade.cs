using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace BelbeRio.Upgrader
{
    /// <summary>
    /// ExeParams is the only IsNullable element, so a null value is written as an empty element
    /// marked xsi:nil instead of being left out; other null strings are omitted. UpdateType and
    /// Status are written as enum member names, so renaming an eUpgradeType or eDownloadStatus
    /// member stops existing XML from reading. FileLength is a long, so sizes past 2 GB fit.
    /// </summary>
    [Serializable]
    [XmlType("UPD")]
    public class cUpgrade
    {
        /// <summary>
        ///     Download url for installation file
        /// </summary>
        [XmlElement("UpdateUrl")]
        public string UpgradeUrl { get; set; }

        /// <summary>
        ///     Local Save path for installation file
        /// </summary>
        [XmlElement("LocalSavePath")]
        public string LocalSavePath { get; set; }

        /// <summary>
        ///     md5 Hash value for installation file.
        /// </summary>
        [XmlElement("Md5Hash")]
        public string Md5Hash { get; set; }

        /// <summary>
        ///     Name of the updation file, which will be displayed in notification flyout and thatnks display.
        /// </summary>
        [XmlElement("UpdateName")]
        public string UpgradeName { get; set; }

        /// <summary>
        ///     Specify the update type, can be any one from eUpgradeType enumeration.
        /// </summary>
        [XmlElement("UpdateType")]
        public eUpgradeType UpdateType { get; set; }

        /// <summary>
        ///     Status values, can be any one of eDownloadStatus enumeration.
        /// </summary>
        [XmlElement("Status")]
        public eDownloadStatus Status { get; set; }

        /// <summary>
        ///     Is this updation is a mandatory one
        /// </summary>
        [XmlElement("IsMandtory")]
        public bool IsMandtory { get; set; }

        /// <summary>
        ///     Updation file version.
        /// </summary>
        [XmlElement("UpdateVersion")]
        public string UpdateVersion { get; set; }

        /// <summary>
        ///     Length of the downloadable file.
        /// </summary>
        [XmlElement("FileLength")]
        public long FileLength { get; set; }

        /// <summary>
        ///     Patch file key
        /// </summary>
        [XmlElement("Key")]
        public string Key { get; set; }

        /// <summary>
        ///     Installation parameters, if any.
        /// </summary>
        [XmlElement("ExeParams", IsNullable = true)]
        public string ExeParams { get; set; }

        /// <summary>
        ///     Is Patch processing needs to be performed after upgradation is being performed.
        /// </summary>
        [XmlElement("AfterInstall")]
        public bool IsAfterInstall { get; set; }

        /// <summary>
        /// An int written as element DelayTime; it stays 0 when the element is absent from the XML.
        /// </summary>
        [XmlElement("DelayTime")]
        public int DelayTime { get; set; }

        /// <summary>
        ///     Country list to which this updation file to apply.
        /// </summary>
        [XmlElement("CCLIST")]
        public List<string> lstUpdateCountryList { get; set; }

        /// <summary>
        ///     Updation capping information
        /// </summary>
        [XmlElement("CAP")]
        public cCapping oCapping { get; set; }
    }
}
