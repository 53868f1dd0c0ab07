/*
 * Declares the callback signatures that DriverClassLibrary uses to report progress and completion
 * of driver install, scan, backup and restore work, plus three classes that only hold strings. The
 * delegates carry no logic of their own; callers supply methods with matching parameters. Each
 * class is marked for both data-contract and classic serialization, and its setters accept any
 * value, including null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using BelbeRio.Base;
using BelbeRio.Utility;

namespace BelbeRio.DriverLib
{
    public partial class DriverClassLibrary
    {
        /// <summary>
        /// When a caller invoking this delegate omits the last five arguments, they default to 0,
        /// so a handler cannot tell an omitted file size, retry count or error code from a real
        /// zero.
        /// </summary>
        public delegate void InstallProgressDelegate(int CurDrvPos, int TotalCount, string DriverName,
            INSTALL_STAGES Stage, INSTALL_TYPE installType, int stagePercentage, int driverID, long totalFileSize = 0,
            long downloadFileSize = 0, int retry = 0, int errorCode = 0);

        public delegate void InstallCompleteDelegate(int UpdatedDrvCount, int TotaldriverCount, int DrvFailCount,
            bool bRestartRequire, bool aborted, bool bIsallInstFail, List<int> DriverIds, List<int> ComponentsIds);

        public delegate void DriverInstallStartDelegate();

        public delegate void ImageDownloadComplete();

        public delegate void ScanProgressDelegate(int CurDrvPos, int TotalCount, string DriverName, int Stage,
            bool bDriver);

        public delegate void ScanCompleteDelegate(ServiceReturnCode returnCode, bool userCancelled);

        public delegate void ScanStartDelegate();

        public delegate void BackupProgressDelegate(int CurDrvPos, int TotalCount, string DriverName);

        public delegate void BackupCompleteDelegate(int count, string BackupDate, int bkpFailCount, int backupSuccess,
            bool bAbort);

        public delegate void RestoreProgressDelegate(int CurDrvPos, int TotalCount, string DriverName);

        public delegate void RestoreCompleteDelegate(int count, bool bRestartReq, int failedcount);

        public delegate void InstallUntrustedDelegate(int updated, int remaining);

        #region delegates

        public delegate void delItemFound(ScanResult oFoundItem);

        #endregion

    }

    /// <summary>
    /// DataContractSerializer writes only the [DataMember] property, under the name Drivers, while
    /// [Serializable] formatters write the private field _drivers, so renaming either one changes
    /// one of the two stored forms.
    /// </summary>
    [Serializable]
    [DataContract]
    public class DriversModel
    {
        string _drivers;

        [DataMember]
        public string Drivers
        {
            get { return _drivers; }
            set { _drivers = value; }
        }
    }

    /// <summary>
    /// The same split applies here: the four property names are the data-contract names, and the
    /// four private field names are the names used by classic serialization.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SystemInfoViewModel
    {

        string _systemType;
        [DataMember]
        public string SystemType
        {
            get
            {
                return _systemType;
            }
            set
            {
                _systemType = value;
            }
        }

        string _boardManufacturer;
        [DataMember]
        public string BoardManufacturer
        {
            get
            {
                return _boardManufacturer;
            }
            set
            {
                _boardManufacturer = value;
            }
        }

        string _boardProductId;
        /// <summary>
        /// The contract name is BoardProductID, with a capital ID unlike the field _boardProductId,
        /// so keep that casing to match existing data.
        /// </summary>
        [DataMember]
        public string BoardProductID
        {
            get
            {
                return _boardProductId;
            }
            set
            {
                _boardProductId = value;
            }
        }

        string _boardDetail;
        [DataMember]
        public string BoardDetail
        {
            get
            {
                return _boardDetail;
            }
            set
            {
                _boardDetail = value;
            }
        }

    }

    /// <summary>
    /// Logo and Model are stored unchanged as strings, with no checks on their content.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SystemImageViewModel
    {

        string _logo;
        string _model;

        [DataMember]
        public string Logo
        {
            get { return _logo; }
            set { _logo = value; }
        }
        [DataMember]
        public string Model
        {
            get { return _model; }
            set { _model = value; }
        }

    }

}
