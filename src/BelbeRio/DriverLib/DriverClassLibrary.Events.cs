/*
 * Holds the shared state of the driver management class: static text fields, helper objects, the
 * USB device list, the backup, restore and scan event accessors, Windows device and setup
 * constants, and the RegisterDeviceNotification import. Two read-only properties build filtered
 * and sorted lists from DriverList each time they are read. Each public event stores its handlers
 * in a private multicast delegate field, so subscribing the same handler twice adds it twice.
 * Pause, PauseInstall and StopInstall are plain settable flags that callers can change while an
 * operation runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;
using BelbeRio.Base;
using BelbeRio.Upgrader;
using Microsoft.Win32;
using Newtonsoft.Json;
using System.ComponentModel;
using System.ServiceProcess;
using System.Management;
using System.Timers;
using Microsoft.VisualBasic.Devices;
using System.IO.Compression;
using BelbeRio.DriverLib.Helper;
using BelbeRio.DBObjects;
using System.Security.Principal;

namespace BelbeRio.DriverLib
{
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public partial class DriverClassLibrary
    {
        /// <summary>
        /// These text fields are static, so every instance of the class shares them. They are not
        /// set here, so each one is null until it is assigned.
        /// </summary>
        private static String VERSION;
        private static String CATALOGFILE;
        private static String LAYOUTFILE;
        private static String SOURCEDISKSFILES;
        private static String DESTINATIONDIRS;
        private static String DEFAULTDESTDIR;
        private static String COPYFILES;
        private static String INCLUDE;
        private static String NEEDS;
        /// <summary>
        /// Separator for String.Split. For example, "a=b" split on '=' gives "a" and "b", and a
        /// line with no '=' gives a single element.
        /// </summary>
        private static char[] keyValueSplitter = { '=' };
        /// <summary>
        /// Separator for String.Split. For example, "x,y,z" splits into three parts, and ",," gives
        /// three empty strings unless the caller passes a split option that drops them.
        /// </summary>
        private static char[] valuesSplitter = { ',' };
        public string strInstallSummary;
        private string strDrvRpositoryPathExeNme;
        public const int ROLLBACK_FLAG_NO_UI = 0x00000001;
        DriverHelper driverHelper;
        private string _systemManufacturerLogo;
        private string _systemImage;
        public Process currentRestoreProcess;
        /// <summary>
        /// Fully qualified because System.Threading, System.Timers and System.Windows.Forms are all
        /// imported, and each one defines a Timer type.
        /// </summary>
        private System.Timers.Timer _restoreProcessTimer;
        private TimeSpan _restoreProcessInterval;
        public List<USBDeviceInfo> _uSBDeviceInfo;
        cSQliteCore cSQliteCoreObj;
        BackgroundWorker _backgroundWorkerUploadlogs;
        /// <summary>
        /// Static, so one notification handle is shared by every instance.
        /// </summary>
        static IntPtr notificationHandle;
        /// <summary>
        /// The Guid constructor accepts the value with or without braces, so this field and the
        /// next one hold equal values.
        /// </summary>
        public readonly Guid GuidDevinterfaceUSBDevice = new Guid("A5DCBF10-6530-11D2-901F-00C04FB951ED");
        public readonly Guid GuidDevinterfaceUSBDevice1 = new Guid("{A5DCBF10-6530-11D2-901F-00C04FB951ED}");
        public readonly Guid GuidDevinterfaceUSBDevice2 = new Guid("{0850302A-B344-4fda-9BE9-90576B8D46F0}");
        public readonly Guid GuidDevinterfaceUSBDevice3 = new Guid("{5f2316ad-3f27-4975-8aa3-06ba1e51320b}");
        public readonly Guid GuidDevinterfaceUSBDevice4 = new Guid("{7A4A26DB-C5F5-4d60-9805-1390D1EE39B4}");
        public readonly Guid GuidDevinterfaceUSBDevice5 = new Guid("7b978df9-b266-45fb-84e3-cc80695100bb");
        /// <summary>
        /// These class identifiers are kept as brace-wrapped lowercase strings rather than Guid
        /// values. Any comparison with them is therefore a text comparison and depends on letter
        /// case unless it ignores case.
        /// </summary>
        public const string AUDIO_INPUT_OUTPUT_GUID = "{c166523c-fe0c-4a94-a586-f1a80cfbbf3e}";
        public const string CD_DVD_DRIVE_GUID = "{4d36e965-e325-11ce-bfc1-08002be10318}";
        public const string COMPUTER_GUID = "{4d36e966-e325-11ce-bfc1-08002be10318}";
        public const string DISK_GUID = "{4d36e967-e325-11ce-bfc1-08002be10318}";
        public const string DISPLAY_ADAPTER_GUID = "{4d36e968-e325-11ce-bfc1-08002be10318}";
        public const string FIRMWARE_GUID = "{f2e7dd72-6468-4e36-b6f1-6488f42c1b52}";
        public const string HUMAN_INTERFACE_GUID = "{745a17a0-74d3-11d0-b6fe-00a0c90f57da}";
        public const string IDE_ATA_CONTROLLER_GUID = "{4d36e96a-e325-11ce-bfc1-08002be10318}";
        public const string KEYBOARD_GUID = "{4d36e96b-e325-11ce-bfc1-08002be10318}";
        public const string MOUSE_POINTING_DEVICES_GUID = "{4d36e96f-e325-11ce-bfc1-08002be10318}";
        public const string MONITORS_GUID = "{4d36e96e-e325-11ce-bfc1-08002be10318}";
        public const string NETWORK_ADAPTERS_GUID = "{4d36e972-e325-11ce-bfc1-08002be10318}";
        public const string PORTABLE_DEVICES_GUID = "{eec5ad98-8080-425f-922a-dabf3de3f69a}";
        public const string COM_PORT_GUID = "{4d36e978-e325-11ce-bfc1-08002be10318}";
        /// <summary>
        /// Printers have three identifiers here, so a printer check needs to test all three.
        /// </summary>
        public const string PRINTER_GUID1 = "{1ed2bbf9-11f0-4084-b21f-ad83a8e6dcdc}";
        public const string PRINTER_GUID2 = "{4d36e979-e325-11ce-bfc1-08002be10318}";
        public const string PRINTER_GUID3 = "{c30ecea0-11ef-4ef9-b02e-6af81e6e65c0}";
        public const string PROCESSOR_GUID = "{50127dc3-0f36-415e-a6cc-4cb3be910b65}";
        public const string SOFTWARE_DEVICES_GUID = "{62f9c741-b25a-46ce-b54c-9bccce08b6f2}";
        public const string SOUND_VIDEO_CONTROLLER_GUID = "{4d36e96c-e325-11ce-bfc1-08002be10318}";
        public const string STORAGE_CONTROLLER_GUID = "{4d36e97b-e325-11ce-bfc1-08002be10318}";
        public const string STORAGE_VOLUME_GUID = "{71a27cdd-812a-11d0-bec7-08002be2092f}";
        public const string STORAGE_VOLUME_SHADOW_COPY_GUID = "{533c5b84-ec70-11d2-9505-00c04f79deaf}";
        public const string SYSTEM_DEVICES_GUID = "{4d36e97d-e325-11ce-bfc1-08002be10318}";
        public const string USB_GUID = "{36fc9e60-c465-11cf-8056-444553540000}";
        public const string SENSOR_GUID = "{5175d334-c371-4806-b3ba-71fd53c9258d}";
        public const string WINDOWS_AUDIO_SERVICE_NAME = "Audiosrv";
        public const string WINDOWS_AUDIO_ENDPOINT_SERVICE_NAME = "AudioEndpointBuilder";
        public List<ScanResult> LsDriversFoundItems;
        bool bIsCurrBkpfileMissing;
        private bool _pause;
        private bool _pauseInstall;
        private bool _stopInstall;
        public string SystemManufacturerLogo
        {
            get { return _systemManufacturerLogo; }
            // The private setter means only this class can change the logo path. Outside code can
            // only read it.
            private set { _systemManufacturerLogo = value; }
        }

        public string SystemImage
        {
            get { return _systemImage; }
            private set { _systemImage = value; }
        }
        //Driver List

        public List<DriverInformation> BackupDrivers
        {
            get
            {
                // Keeps only drivers with a non-empty InstalledInf, then sorts by CategoryName and
                // then DriverName. Each read builds a new list, so changes to the result do not
                // affect DriverList.
                return DriverList.Where(item => !string.IsNullOrEmpty(item.InstalledInf)).OrderBy(item => item.CategoryName).ThenBy(item => item.DriverName).ToList();
            }
        }

        public List<DriverInformation> OutdatedDrivers
        {
            get
            {
                // Keeps drivers that are outdated and not ignored, sorted by CategoryName only.
                // LINQ OrderBy is stable, so drivers within one category stay in their DriverList
                // order. An empty DriverList gives an empty list.
                return DriverList.Where(item => item.IsOutdated && !item.IsIgnored).OrderBy(item => item.CategoryName).ToList();
            }
        }

        public bool Pause
        {
            get { return _pause; }
            set { _pause = value; }
        }

        public bool PauseInstall
        {
            get { return _pauseInstall; }
            set { _pauseInstall = value; }
        }

        public bool StopInstall
        {
            get { return _stopInstall; }
            set { _stopInstall = value; }
        }

        [BelbeRio.Base.Description("Backup Progress")]
        public event BackupProgressDelegate BackupProgress
        {
            // Adding to a multicast delegate keeps every handler, so each subscription runs once
            // per raise. Removing a handler that was never added does nothing.
            add { backupProgress += value; }
            remove { backupProgress -= value; }
        }

        [BelbeRio.Base.Description("Backup Completed")]
        public event BackupCompleteDelegate BackupComplete
        {
            add { backupComplete += value; }
            remove { backupComplete -= value; }
        }

        [BelbeRio.Base.Description("Restore Progress")]
        public event RestoreProgressDelegate RestoreProgress
        {
            add { restoreProgress += value; }
            remove { restoreProgress -= value; }
        }

        [BelbeRio.Base.Description("Restore Completed")]
        public event RestoreCompleteDelegate RestoreComplete
        {
            add { restoreComplete += value; }
            remove { restoreComplete -= value; }
        }

        [BelbeRio.Base.Description("Scan Start")]
        public event ScanStartDelegate DriverScanStart
        {
            add { driverScanStart += value; }
            remove { driverScanStart -= value; }
        }

        [BelbeRio.Base.Description("Scan Progress")]
        public event ScanProgressDelegate DriverScanProgress
        {
            add { driverScanProgress += value; }
            remove { driverScanProgress -= value; }
        }

        [BelbeRio.Base.Description("Scan Complete")]
        public event ScanCompleteDelegate DriverScanComplete
        {
            add { driverScanComplete += value; }
            remove { driverScanComplete -= value; }
        }

        /// <summary>
        /// These three values are all zero, so the "normal" locate and re-enumerate modes pass no
        /// option bits. A configuration manager return of 0 means success.
        /// </summary>
        public const int CM_LOCATE_DEVNODE_NORMAL = 0x00000000;
        public const int CM_REENUMERATE_NORMAL = 0x00000000;
        public const int CR_SUCCESS = 0x00000000;

        // Device constants from SetupAPI.h

        public const int INVALID_HANDLE_VALUE = -1;
        /// <summary>
        /// Unlike INVALID_HANDLE_VALUE, this value has no SetupAPI counterpart.
        /// </summary>
        public const int VALID_HANDLE_VALUE = 1;
        /// <summary>
        /// The DI_ and DNF_ values are single bits that can be combined with OR. For example,
        /// DI_QUIETINSTALL | DI_ENUMSINGLEINF gives 0x00810000.
        /// </summary>
        public const int SPDIT_COMPATDRIVER = 0x00000002;
        public const int DNF_INF_IS_SIGNED = 0x00002000;
        public const int DI_FLAGSEX_ALLOWEXCLUDEDDRVS = 0x00000800;
        public const int DI_FLAGSEX_ALWAYSWRITEIDS = 0x00000200;
        public const int DI_QUIETINSTALL = 0x00800000;
        public const int DI_ENUMSINGLEINF = 0x00010000;
        public const int DICD_GENERATE_ID = 0x00000001;
        public const uint DIF_REGISTERDEVICE = 0x00000019;

        /// <summary>
        /// INSTALLFLAG_FORCE | INSTALLFLAG_NONINTERACTIVE gives 5, asking for a forced install that
        /// shows no user interface.
        /// </summary>
        public const int INSTALLFLAG_FORCE = 0x00000001;
        public const int INSTALLFLAG_NONINTERACTIVE = 0x00000004;

        // Flags controlling installation process

        public const int DRIVER_PACKAGE_SILENT = 0x00000002;
        /// <summary>
        /// The DRIVER_PACKAGE values take separate bits (1, 2, 4, 8 and 0x10), so they combine
        /// without overlap. For example, SILENT | FORCE gives 6.
        /// </summary>
        public const int DRIVER_PACKAGE_ONLY_IF_DEVICE_PRESENT = 0x00000008;
        public const int DRIVER_PACKAGE_LEGACY_MODE = 0x00000010;
        public const int DRIVER_PACKAGE_FORCE = 0x00000004;
        public const int DRIVER_PACKAGE_REPAIR = 0x00000001;
        public const int CR_NO_SUCH_DEVINST = 13;
        /// <summary>
        /// 22 is the Device Manager problem code that marks a disabled device.
        /// </summary>
        public const int DEVICE_DISBALE_ERROR_CODE = 22;
        /// <summary>
        /// WM_DEVICECHANGE is the window message for hardware changes. Its wParam holds
        /// DBT_DEVICEARRIVAL or DBT_DEVICEREMOVECOMPLETE.
        /// </summary>
        public const int WM_DEVICECHANGE = 0x0219;
        public const int DBT_DEVICEARRIVAL = 0x8000;
        public const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
        /// <summary>
        /// Sets the filter type in the device broadcast structure passed to
        /// RegisterDeviceNotification. It limits notifications to the interface class named in that
        /// structure.
        /// </summary>
        public const int DBT_DEVTYP_DEVICEINTERFACE = 5;

        /// <summary>
        /// These private delegate fields keep the handlers for the item-found, install and
        /// image-download notifications.
        /// </summary>
        private delItemFound ScanItemFoundEvent;
        private delItemFound onItemFoundEvent;
        private DriverInstallStartDelegate InstallerStartEvent;
        private InstallProgressDelegate InstallProgressEvent;
        private InstallCompleteDelegate InstallCompleteEvent;
        private InstallUntrustedDelegate DriverInstallUntrustedEvent;
        private ImageDownloadComplete ImageCompleteEvent;


        #region Data
        bool firstUpdate;
        int totalOutDatedDriverCnt;
        int totalOutDatedCompnentCnt;
        int counter;
        bool bIsComponentInstalling;
        int curDriverDownloadId;
        int curComponentDownloadId;
        string curDownloadDriverName;
        string curDownloadComponentName;
        int retry;
        #endregion

        BackgroundWorker backgroundWorker;

        #region PInvoke 
        //notification handler
        [DllImport(@"user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        private static extern IntPtr RegisterDeviceNotification(IntPtr recipient,
                                                                 IntPtr notificationFilter,
                                                                 int flags);
        #endregion

        #region Constants
        /// <summary>
        /// The members are numbered 1 to 13 with no zero member, so default(ErrorValue) matches
        /// none of the named values.
        /// </summary>
        enum ErrorValue
        {
            WRONG_DRVTYPE = 1,
            WRONG_TREETYPE = 2,
            STARTFAILED_BUSY = 3,
            STARTFAILED_INITFAILED = 4,
            STARTFAILED_NO_ONLINE_DRIVERS = 5,
            VERSIONISBUSY = 6,
            UPLOADFAILED = 7,
            WRONG_DRVBACKUPTYPE = 8,
            MISSINGDATA_FINALBACKUP = 9,
            WRONG_INIT_DRV_BACKUP_INFO = 10,
            NOTBUSY = 11,
            STATUS_NOT_RECOGNIZED = 12,
            NO_SUCHJOB = 13
        }

        List<DriverInformation> localUSBDriverList;
        private string strLogDetails;

        #endregion

        bool IsBackupFolderWasLast;
        bool IsRestoreFolderWasLast;


    }
}
