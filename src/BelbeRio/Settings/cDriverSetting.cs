/*
 * Holds three driver-handling switches (accelerated download, automatic driver update, full-driver
 * creation) as a serializable settings object. Each public property reads and writes its matching
 * public field, and a new instance starts with all three set to false.
 */
using System;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace BelbeRio.Settings
{
    [Serializable]
    public class cDriverSetting
    {

        /// <summary>
        /// These backing fields are public too, so setting the field or its property changes the
        /// same value.
        /// </summary>
        public bool _AccelerateDownload;
        public bool _AutoDriverUpdate;
        public bool _CreateFullDrivers;
        /// <summary>
        /// get/set the AccelerateDownload flag
        /// </summary>
        public bool AccelerateDownload
        {
            get { return _AccelerateDownload; }
            set { _AccelerateDownload = value; }
        }
        /// <summary>
        /// get/set the AutoUpdate flag
        /// </summary>
        public bool AutoDriverUpdate
        {
            get { return _AutoDriverUpdate; }
            set { _AutoDriverUpdate = value; }
        }
        public bool CreateFullDrivers
        {
            get { return _CreateFullDrivers; }
            set { _CreateFullDrivers = value; }
        }
    }
}
