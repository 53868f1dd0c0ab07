/*
 * Maps a driver backup to XML: the root "DriverBackup" carries the date as a plain string
 * attribute and wraps BackupDriver entries in a "DriverDetails" array.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BelbeRio.DriverLib
{
    [Serializable]
    [XmlRoot(ElementName = "DriverBackup")]
    public class Backup
    {
        private string _backupDate;
        private List<BackupDriver> _drivers;

        [XmlAttribute(AttributeName = "date")]
        public string BackupDate { get => _backupDate; set => _backupDate = value; }

        [XmlArray(ElementName = "DriverDetails")]
        public List<BackupDriver> Drivers { get => _drivers; set => _drivers = value; }

        public Backup()
        {
            // Starts empty so callers can add drivers right away.
            Drivers = new List<BackupDriver>();
        }
    }
}
