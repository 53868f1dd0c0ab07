/*
 * Stores counts, percentages and dates for the last scan and clean. Its read-only properties
 * combine the stored values each time they are read. Nothing is cached, so the stored properties
 * can be set in any order. Serializable covers the stored values, and the derived ones are rebuilt
 * from them.
 */
using System;
using BelbeRio.Base;
using System.Linq;

namespace BelbeRio.Settings
{
    [Serializable]
    public class cLastScanSettings
    {
        public int TotalErrorCount { get; set; }
        public DateTime? ScanDate { get; set; }
        public cEnumsAll.eCleanStatus CleanStatus { get; set; }
        public cEnumsAll.eCompletePending CompletePendingStatus { get; set; }
        public int CleanTotalCount { get; set; }
        public DateTime? CleanDate { get; set; }

        public int DriverPercent { get; set; }
        public int GamePercent { get; set; }

        public int TotalPercent
        {
            get
            {
                // Takes the larger percentage rather than an average. For example, DriverPercent
                // 40 and GamePercent 75 give 75.
                return new[] { DriverPercent, GamePercent }.Max();
            }
        }

        public int TotalOutdatedCount
        {
            // Adds the two outdated counts, so driver 3 and game 2 give 5.
            get { return DriverOutdatedCount + GameOutdatedCount; }
        }

        public int TotalTotalCount
        {
            // Adds the error count and the clean count, so 4 and 6 give 10.
            get { return TotalErrorCount + CleanTotalCount; }
        }

        public string ScanDateString
        {
            get
            {
                // Gives an empty string when no scan date is set. Otherwise it shows the weekday,
                // the month name, the day and year, and then a 12-hour time with an AM/PM marker,
                // using the current culture.
                if (this.ScanDate != null)
                    return this.ScanDate.Value.ToString("dddd, MMMM d, yyyy - hh:mm:ss tt");
                else
                    return "";
            }
        }
        public int DriverOutdatedCount { get; set; }
        public int GameOutdatedCount { get; set; }
        public int CleanDriverOutdatedCount { get; set; }
        public int CleanGameComponentCount { get; set; }
        public bool bDriverSeverity { get; set; }
        public int TotalDriverScanCount { get; set; }
        public int TotalComponentScanCount { get; set; }
    }
}
