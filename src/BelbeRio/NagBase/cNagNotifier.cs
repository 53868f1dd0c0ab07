/*
 * Holds the nag timer configuration that XmlSerializer reads from the upgrade XML: whether the
 * timer runs, its start and next times, the discount settings, and the install-day ranges that
 * decide which screens appear.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BelbeRio.NagBase
{
    [Serializable()]
    [XmlType("NAGCONF")]
    public class cNagNotifier
    {
        #region Private Variables

        /// <summary>
        /// Defaults give a disabled timer, zero times and no discount. Both lists start null, which
        /// GetApplicationDiscount checks before reading the per-source list.
        /// </summary>
        private bool bIsNagTimerEnable = false;
        private int nTimerThresholdDay = 0;
        private int nTimerStartTime = 0;
        private int nTimerNextTime = 0;
        private eAppDiscount oAppDiscount = eAppDiscount.None;
        private List<cAPPDiscount> lstAPPDscount = null;
        private List<cNagDayRange> lstNagDayRange = null;

        #endregion

        #region Public Properties

        [XmlElement("NGTMENBL")]
        public bool IsNagTimerEnable
        {
            get { return this.bIsNagTimerEnable; }
            set { this.bIsNagTimerEnable = value; }
        }

        [XmlElement("NGTHDY")]
        public int TimerThresholdDay
        {
            get { return this.nTimerThresholdDay; }
            set { this.nTimerThresholdDay = value; }
        }

        [XmlElement("TSTRTTM")]
        public int TimerStartTime
        {
            get { return this.nTimerStartTime; }
            set { this.nTimerStartTime = value; }
        }

        [XmlElement("TNXTTM")]
        public int TimerNextTime
        {
            get { return this.nTimerNextTime; }
            set { this.nTimerNextTime = value; }
        }


        [XmlElement("APPDIS")]
        public eAppDiscount AppDiscount
        {
            get { return this.oAppDiscount; }
            set { this.oAppDiscount = value; }
        }

        /// <summary>
        /// Because the list carries XmlElement, XmlSerializer writes each entry as its own repeated
        /// element with no wrapping element.
        /// </summary>
        [XmlElement("APPSRCDIS")]
        public List<cAPPDiscount> lstAPPDiscount
        {
            get { return this.lstAPPDscount; }
            set { this.lstAPPDscount = value; }
        }

        /// <summary>
        /// Read by cNagBase.GetNagTimerTag. If this is null, that method's loop throws, the error
        /// is logged, and an empty tag list is returned.
        /// </summary>
        [XmlElement("NGDTRNG")]
        public List<cNagDayRange> lstNagDateRange
        {
            get { return this.lstNagDayRange; }
            set { this.lstNagDayRange = value; }
        }

        #endregion


        #region Public Methods

        #endregion
    }
}
