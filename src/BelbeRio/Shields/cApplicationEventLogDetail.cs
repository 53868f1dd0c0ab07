/*
 * Holds the details of one Application event log entry as strings, each behind a property that
 * stores values without checks. cEventViewerMonitor fills in the exe path, name, provider, event
 * ID and icon. It leaves sAppErrorMessage and sAppCrashDate unset, so they stay null in the
 * details it raises.
 */
namespace BelbeRio.Shields
{
    public class cApplicationEventLogDetail
    {
        private string sAppName_prm = null;
        private string sAppErrorMessage_prm = null;
        private string sAppExePath_prm = null;
        private string sAppCrashDate_prm = null;
        /// <summary>
        /// Icon of the exe as Base64 text, taken from cIconExtractor.GetBase64StringforIcon.
        /// </summary>
        private string sIconBase64_prm = null;
        /// <summary>
        /// Filled from the file's CompanyName version field.
        /// </summary>
        private string sProviderName_prm = null;
        /// <summary>
        /// Decimal text of the low 16 bits of the entry's InstanceId.
        /// </summary>
        private string sEventID_prm = null;

        public string sAppName {
            get
            {
                return sAppName_prm;
            }
            set
            {
                sAppName_prm = value;
            }
        }
        public string sAppErrorMessage {
            get
            {
                return sAppErrorMessage_prm;
            }
            set
            {
                sAppErrorMessage_prm = value;
            }
        }
        public string sAppExePath {
            get
            {
                return sAppExePath_prm;
            }
            set
            {
                sAppExePath_prm = value;
            }
        }
        public string sAppCrashDate {
            get
            {
                return sAppCrashDate_prm;
            }
            set
            {
                sAppCrashDate_prm = value;
            }
        }
        public string sIconBase64 {
            get
            {
                return sIconBase64_prm;
            }
            set
            {
                sIconBase64_prm = value;
            }
        }
        public string sProviderName {
            get
            {
                return sProviderName_prm;
            }
            set
            {
                sProviderName_prm = value;
            }
        }
        public string sEventID {
            get
            {
                return sEventID_prm;
            }
            set
            {
                sEventID_prm = value;
            }
        }

        /// <summary>
        /// Every field starts as null.
        /// </summary>
        public cApplicationEventLogDetail()
        {
            // do nothing
        }
    }
}
