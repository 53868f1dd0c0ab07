using System;
using System.Collections.Generic;
using System.Management;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using BelbeRio.Base;

namespace BelbeRio.Utility
{
    /// <summary>
    /// Windows System Restore: creates restore points (srclient.dll) and lists, enables and starts restores (WMI root\default)
    /// </summary>
    public static class SysRestore
    {
        private const int BEGIN_SYSTEM_CHANGE = 100;
        private const int END_SYSTEM_CHANGE = 101;
        private const int MAX_DESC_W = 256;
        private const string WMI_SCOPE = @"\\.\root\default";
        private const int RESTORE_POINT_INTERVAL_HOURS = 24;

        public enum RestoreType
        {
            ApplicationInstall = 0,
            DeviceDriverInstall = 10
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct RestorePointInfo
        {
            public int dwEventType;
            public int dwRestorePtType;
            public long llSequenceNumber;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_DESC_W)]
            public string szDescription;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct STATEMGRSTATUS
        {
            public int nStatus;
            public long llSequenceNumber;
        }

        [DllImport("srclient.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool SRSetRestorePointW(ref RestorePointInfo pRestorePtSpec, out STATEMGRSTATUS pSMgrStatus);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern uint SearchPath(string lpPath, string lpFileName, string lpExtension, int nBufferLength, StringBuilder lpBuffer, IntPtr lpFilePart);

        /// <summary>
        /// True on Windows XP and later when srclient.dll is present
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SysRestoreAvailable()
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                return false;
            }
            Version oVersion = Environment.OSVersion.Version;
            if (!((oVersion.Major == 5 && oVersion.Minor == 1) || oVersion.Major >= 6))
            {
                return false;
            }
            StringBuilder sbFileName = new StringBuilder(260);
            return SearchPath(null, "srclient.dll", null, 260, sbFileName, IntPtr.Zero) != 0;
        }

        /// <summary>
        /// True when no restore point was made in the last day (Windows skips a new one inside that time anyway)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool NeedSystemRestorePoint()
        {
            DateTime dtLimit = DateTime.Now.AddHours(-RESTORE_POINT_INTERVAL_HOURS);
            foreach (SystemRestoreInfo oInfo in GetAllRestorePoints())
            {
                if (DateTime.TryParse(oInfo.Date, out DateTime dtCreated) && dtCreated > dtLimit)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Begins a system change: Windows makes the restore point; lSeqNum is its sequence number
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool StartRestore(string sDescription, RestoreType eType, out long lSeqNum)
        {
            RestorePointInfo oInfo = new RestorePointInfo
            {
                dwEventType = BEGIN_SYSTEM_CHANGE,
                dwRestorePtType = (int)eType,
                llSequenceNumber = 0,
                szDescription = sDescription
            };
            lSeqNum = 0;
            if (!SRSetRestorePointW(ref oInfo, out STATEMGRSTATUS oStatus))
            {
                return false;
            }
            lSeqNum = oStatus.llSequenceNumber;
            return true;
        }

        /// <summary>
        /// Ends the system change begun by StartRestore
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool EndRestore(long lSeqNum)
        {
            RestorePointInfo oInfo = new RestorePointInfo
            {
                dwEventType = END_SYSTEM_CHANGE,
                dwRestorePtType = (int)RestoreType.ApplicationInstall,
                llSequenceNumber = lSeqNum,
                szDescription = string.Empty
            };
            return SRSetRestorePointW(ref oInfo, out STATEMGRSTATUS oStatus);
        }

        /// <summary>
        /// Turns System Restore on for the system drive
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool EnableSystemResoreProtection()
        {
            using (ManagementClass oRestore = new ManagementClass(new ManagementScope(WMI_SCOPE), new ManagementPath("SystemRestore"), new ObjectGetOptions()))
            using (ManagementBaseObject oParams = oRestore.GetMethodParameters("Enable"))
            {
                oParams["Drive"] = System.IO.Path.GetPathRoot(Environment.SystemDirectory);
                using (ManagementBaseObject oResult = oRestore.InvokeMethod("Enable", oParams, null))
                {
                    return Convert.ToUInt32(oResult["ReturnValue"]) == 0;
                }
            }
        }

        /// <summary>
        /// All restore points Windows keeps
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<SystemRestoreInfo> GetAllRestorePoints()
        {
            List<SystemRestoreInfo> lstPoints = new List<SystemRestoreInfo>();
            using (ManagementObjectSearcher oSearcher = new ManagementObjectSearcher(new ManagementScope(WMI_SCOPE), new ObjectQuery("SELECT * FROM SystemRestore")))
            {
                foreach (ManagementObject oPoint in oSearcher.Get())
                {
                    int nType = Convert.ToInt32(oPoint["RestorePointType"]);
                    lstPoints.Add(new SystemRestoreInfo
                    {
                        SequenceNumber = Convert.ToUInt32(oPoint["SequenceNumber"]),
                        Description = Convert.ToString(oPoint["Description"]),
                        Date = ManagementDateTimeConverter.ToDateTime(Convert.ToString(oPoint["CreationTime"])).ToString(),
                        Type = Enum.IsDefined(typeof(RestoreType), nType) ? ((RestoreType)nType).ToString() : nType.ToString()
                    });
                }
            }
            return lstPoints;
        }

        /// <summary>
        /// Schedules the restore to the given point (Windows applies it on restart); 1 when scheduled, 0 when refused
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Restore(uint nSequenceNumber)
        {
            using (ManagementClass oRestore = new ManagementClass(new ManagementScope(WMI_SCOPE), new ManagementPath("SystemRestore"), new ObjectGetOptions()))
            using (ManagementBaseObject oParams = oRestore.GetMethodParameters("Restore"))
            {
                oParams["SequenceNumber"] = nSequenceNumber;
                using (ManagementBaseObject oResult = oRestore.InvokeMethod("Restore", oParams, null))
                {
                    return Convert.ToUInt32(oResult["ReturnValue"]) == 0 ? 1 : 0;
                }
            }
        }
    }
}
