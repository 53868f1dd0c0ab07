/*
 * Holds update and proxy options as plain properties over private fields. The [Serializable] mark
 * lets field-based formatters copy the backing fields. The class enforces no relation between the
 * flags, so UseProxy, UseAuthenication and AutoDetectIESettings can be set in any combination.
 */
using System;

namespace BelbeRio.Settings
{
    [Serializable()]
    public class cUpdateSettings
    {
        private bool m_AutoUpdate;
        public bool AutoUpdate
        {
            get{ return m_AutoUpdate; }
            set{m_AutoUpdate=value;}
        }
        
        private bool m_UseProxy;
        public bool UseProxy
        {
            get { return m_UseProxy; }
            set { m_UseProxy = value; }
        }
        private bool m_UseAuthenication;

        public bool UseAuthenication
        {
            get { return m_UseAuthenication; }
            set { m_UseAuthenication = value; }
        }


        private bool m_AutoDetectIESettings;
        public bool AutoDetectIESettings
        {
            get { return m_AutoDetectIESettings; }
            set { m_AutoDetectIESettings = value; }
        }

        private string m_IPAddress;
        public string IPAddress
        {
            get { return m_IPAddress; }
            set { m_IPAddress = value; }
        }

        /// <summary>
        /// Port has no range check; a new instance holds 0.
        /// </summary>
        private int m_Port;
        public int Port
        {
            get { return m_Port; }
            set { m_Port = value; }
        }

        private string m_UserName;
        public string UserName
        {
            get { return m_UserName; }
            set { m_UserName = value; }
        }

        private string m_Passoword;
        public string Passoword
        {
            get { return m_Passoword; }
            set { m_Passoword = value; }

        }

        /// <summary>
        /// FailedRetry is the only value given a non-default start, so a new instance reports 3
        /// until set. Its backing field is public, and a write through either the field or the
        /// property is seen by the other.
        /// </summary>
        public int m_FailedRetry = 3;
        public int FailedRetry
        {

            get { return m_FailedRetry; }

            set { m_FailedRetry = value; }

        }
    }
}
