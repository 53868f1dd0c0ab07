/*
 * Holds the state of a scan's progress: overall current and total counters, from which a
 * rounded-up percentage is derived, along with the current path, section labels and separate
 * current/total counters for several areas.
 */
using System;
using System.Web.Script.Serialization;

namespace BelbeRio.Upgrader
{
    public class cProgressArgs
    {

        public Int64 TotalProgressValue { get; set; }

        public decimal CurrentProgressPercent
        {
            get
            {
                // Either counter being zero reports 1 rather than 0, and checking
                // TotalProgressValue here avoids dividing by zero.
                if (CurrentProgressValue == 0 || TotalProgressValue == 0)
                    return 1;
                else
                    return Math.Ceiling(Convert.ToDecimal((Convert.ToDecimal(CurrentProgressValue) / Convert.ToDecimal(TotalProgressValue)) * 100));
            }
        }

        public Int64 CurrentProgressValue { get; set; }

        public string CurrentScanPath { get; set; }

        public string ScanSectionText { get; set; }
        public Base.eSubTypes ScanSubSection { get; set; }
        public Base.eBaseSections MainScanSection { get; set; }
        public Base.eSuperSections SuperScanSection { get; set; }
        public int TotalItemsScanned { get; set; }
        public int CurrentSectionItemFound { get; set; }

        public int SecurityCurrentValue { get; set; }
        public int SecurityTotalValue { get; set; }

        public int RegCurrentValue { get; set; }
        public int RegTotaltValue { get; set; }

        public int WebCurrentValue { get; set; }
        public int WebTotaltValue { get; set; }

        public string strDrvOperationHeading { get; set; }


    }
}
