
/*
 * Holds a flat set of campaign and tracking strings plus integer settings, with no logic of its
 * own; every property is a public auto-property that callers set and read directly.
 */
namespace BelbeRio.Upgrader
{
    /// <summary>
    /// Sessiona vars
    /// </summary>
    public class cParams
    {
        /// <summary>
        /// Each string property starts as null until a caller assigns it, so readers must allow for
        /// a missing value.
        /// </summary>
        public string Source { get; set; }

        public string Campaign { get; set; }

        public string Publisher { get; set; }

        public string Medium { get; set; }

        public string X_at { get; set; }

        public string X_context { get; set; }

        public string X_plt { get; set; }

        public string X_var1 { get; set; }

        public string X_lpid { get; set; }

        public string X_btnid { get; set; }

        public string X_var2 { get; set; }

        public string X_var3 { get; set; }

        public string X_referurl { get; set; }

        public string Pixel { get; set; }

        public string MSclkId { get; set; }

        public string GCLId { get; set; }

        /// <summary>
        /// The int properties start at 0 when unset; nothing here gives them a unit or checks their
        /// range.
        /// </summary>
        public int BundleIntallTime { get; set; }

        public int HideAfterInstallPage { get; set; }

        public int HideAfterUnInstallPage { get; set; }

        public int HideNonCompliantGUI { get; set; }

        public int DrvDownloadTime { get; set; }
    }
}
