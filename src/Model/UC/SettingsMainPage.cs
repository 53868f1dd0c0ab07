/*
 * Holds the display text for a settings screen as bindable properties and builds the list of
 * selectable languages. Every property except LangCollection calls the inherited OnPropertyChanged
 * with its own name in its setter, so each assignment raises one notification. The constructor
 * runs LoadLanguageStrings first, which reads each label from StringLoader.GetString using a key
 * spelled exactly like the property. It then fills LangCollection with one CountryNameModel per
 * entry in GlobalObjects.GENERAL_SETTINGS.LsLanguageSettings. Exceptions while loading labels are
 * caught and passed to GlobalObjects.AppLogger; the language-list step has no handler of its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelbeRio.Base;
using TALREVIK.ViewModel.Utils;

namespace TALREVIK.Model.UC
{
    /// <summary>
    /// Bindable model for the settings screen: most members are label strings filled by
    /// LoadLanguageStrings, plus LangIndex, LangCollection and the schedule values DateValue and
    /// TimeValue. Setters never compare old and new values, so assigning the same text again still
    /// raises a notification.
    /// </summary>
    public class SettingsModel : BaseNotifyViewModel
    {
        /// <summary>
        /// Backing list for LangCollection; it is null until the constructor assigns a new list
        /// after the labels have loaded, so LoadLanguageStrings must not read it.
        /// </summary>
        List<TALREVIK.Model.Common.CountryNameModel> _LangCollection;
        /// <summary>
        /// Starts at 0 because it is an int field; nothing in this class sets it or ties it to an
        /// entry of LangCollection.
        /// </summary>
        private int _LangIndex;
        /// <summary>
        /// TitleHead and TitleDescription are the only label fields that LoadLanguageStrings does
        /// not assign, so within this class they stay null until a caller sets them.
        /// </summary>
        private string _TitleHead;
        private string _TitleDescription;
        private string _GeneralSetting;
        private string _Startup;
        private string _CheckBoxStart_Window;
        private string _CheckBoxCloseOnExist;
        private string _CheckBoxAutoLaunch;
        private string _Customize_Your;
        private string _CheckBoxScanCompressFile;
        private string _CheckBoxFileTypeHelper;
        private string _Language;
        private string _Set_Search_Engine;
        private string _Save;
        private string _ScanAreaSetting;
        private string _ScanSetting;
        private string _Plsease_Select;
        private string _CheckBoxFileFolderCookies;
        private string _CheckBoxRegistryThreat;
        private string _CheckBoxSystemMemory;
        private string _CheckBoxStartupThreat;
        private string _CheckBoxWindowSetting;
        private string _CheckBoxBrowserSecurity;
        private string _SelectScan_Type;
        private string _CheckBoxQuickScan;
        private string _CheckDeepScan;
        private string _CheckCustomScan;
        private string _ScanLocation;
        private string _Apply;
        private string _Browse;
        private string _Remove;
        private string _ScheduleSetting;
        private string _SelectSchedule;
        private string _ScheduleType;
        private string _ReadioButtonRunOnce;
        private string _ReadioButtonDaily;
        private string _ReadioButtonWeekly;
        private string _ReadioButtonNone;
        private string _CheckBoxMonday;
        private string _CheckBoxTuesday;
        private string _CheckBoxWednesday;
        private string _CheckBoxThursday;
        private string _CheckBoxFriday;
        private string _CheckBoxSaturday;
        private string _CheckBoxSunday;
        private string _SelectTheDate;
        private string _DateEnable;
        /// <summary>
        /// DateValue is held as a string, while the matching time value below is a DateTime;
        /// neither is assigned by LoadLanguageStrings.
        /// </summary>
        private string _DateValue;
        private string _TimeEnable;
        /// <summary>
        /// Only DateTime field in the class; until set it holds default(DateTime), which is
        /// DateTime.MinValue.
        /// </summary>
        private DateTime _TimeValue;
        private string _NextSchedule;
        private string _NotScheduleSet;
        private string _StartScan;
        private string _SaveSchedule;
        private string _LogSetting;
        private string _Scan_Date;
        private string _Item_Found;
        private string _Item_Cleaned;
        private string _View_Log;
        private string _Delete;
        private string _UpdateSetting;
        private string _Configure_your;
        private string _CheckBoxAutomaticUpdate;
        private string _Update_Now;
        private string _Internet_Setting;
        private string _CheckBoxDetectInternetSetting;
        private string _CheckBoxProxySetting;
        private string _Proxy;
        private string _Port;
        private string _Authentication;
        private string _UserName;
        /// <summary>
        /// Despite the name, this field is only ever assigned the text returned by
        /// StringLoader.GetString("Password") within this class, just like the other label fields.
        /// </summary>
        private string _Password;
        
        /// <summary>
        /// Unlike every other property, the setter raises no OnPropertyChanged; the constructor
        /// assigns a new list once and then adds items to it in place, so replacing the list later
        /// would not be announced through this property.
        /// </summary>
        public List<TALREVIK.Model.Common.CountryNameModel> LangCollection
        {
            get { return _LangCollection; }
            set { _LangCollection = value; }
        }
       
        /// <summary>
        /// Setter stores the index and raises a change notification under the name "LangIndex"; no
        /// range check is made, so any int, including negative ones, is accepted.
        /// </summary>
        public int LangIndex
        {
            get { return _LangIndex; }
            set 
            {
                _LangIndex = value;
                OnPropertyChanged("LangIndex");
            }
        }
        /// <summary>
        /// Not loaded by LoadLanguageStrings; a caller must assign it for the heading to show text,
        /// and each assignment notifies under "TitleHead".
        /// </summary>
        public string TitleHead
        {
            get { return _TitleHead; }
            set
            {
                _TitleHead = value;
                OnPropertyChanged("TitleHead");
            }
        }
        /// <summary>
        /// Same pattern as TitleHead: unset by this class's loader, so it remains null unless
        /// assigned from outside.
        /// </summary>
        public string TitleDescription
        {
            get { return _TitleDescription; }
            set
            {
                _TitleDescription = value;
                OnPropertyChanged("TitleDescription");
            }
        }        
        /// <summary>
        /// First label assigned in LoadLanguageStrings; the string passed to OnPropertyChanged is
        /// the property's own name, so renaming the property without changing the literal leaves
        /// the notification under the old name.
        /// </summary>
        public string GeneralSetting
        {
            get { return _GeneralSetting; }
            set 
            {
                _GeneralSetting = value;
                OnPropertyChanged("GeneralSetting");
            }
        }
        public string Startup
        {
            get { return _Startup; }
            set
            {
                _Startup = value;
                OnPropertyChanged("Startup");
            }
        }
        /// <summary>
        /// Holds label text only; the value comes from the key "CheckBoxStart_Window" and the type
        /// is string, not bool, so no checked state is kept here.
        /// </summary>
        public string CheckBoxStart_Window
        {
            get { return _CheckBoxStart_Window; }
            set
            {
                _CheckBoxStart_Window = value;
                OnPropertyChanged("CheckBoxStart_Window");
            }
        }

        /// <summary>
        /// Loaded from the key "CheckBoxCloseOnExist", spelled the same as the property, which
        /// keeps the key and name in step.
        /// </summary>
        public string CheckBoxCloseOnExist
        {
            get { return _CheckBoxCloseOnExist; }
            set
            {
                _CheckBoxCloseOnExist = value;
                OnPropertyChanged("CheckBoxCloseOnExist");
            }
        }

        public string CheckBoxAutoLaunch
        {
            get { return _CheckBoxAutoLaunch; }
            set
            {
                _CheckBoxAutoLaunch = value;
                OnPropertyChanged("CheckBoxAutoLaunch");
            }
        }

        public string Customize_Your
        {
            get { return _Customize_Your; }
            set
            {
                _Customize_Your = value;
                OnPropertyChanged("Customize_Your");
            }
        }

        public string CheckBoxScanCompressFile
        {
            get { return _CheckBoxScanCompressFile; }
            set
            {
                _CheckBoxScanCompressFile = value;
                OnPropertyChanged("CheckBoxScanCompressFile");
            }
        }
        public string CheckBoxFileTypeHelper
        {
            get { return _CheckBoxFileTypeHelper; }
            set
            {
                _CheckBoxFileTypeHelper = value;
                OnPropertyChanged("CheckBoxFileTypeHelper");
            }
        }
        public string Language
        {
            get { return _Language; }
            set
            {
                _Language = value;
                OnPropertyChanged("Language");
            }
        }
        public string Set_Search_Engine
        {
            get { return _Set_Search_Engine; }
            set
            {
                _Set_Search_Engine = value;
                OnPropertyChanged("Set_Search_Engine");
            }
        }
        /// <summary>
        /// Button caption read from the key "Save"; the setter has no null check, so a null from
        /// the loader is stored and notified as is.
        /// </summary>
        public string Save
        {
            get { return _Save; }
            set
            {
                _Save = value;
                OnPropertyChanged("Save");
            }
        }
        public string ScanAreaSetting
        {
            get { return _ScanAreaSetting; }
            set
            {
                _ScanAreaSetting = value;
                OnPropertyChanged("ScanAreaSetting");
            }
        }
        public string ScanSetting
        {
            get { return _ScanSetting; }
            set
            {
                _ScanSetting = value;
                OnPropertyChanged("ScanSetting");
            }
        }
        public string Plsease_Select
        {
            get { return _Plsease_Select; }
            set
            {
                _Plsease_Select = value;
                OnPropertyChanged("Plsease_Select");
            }
        }
        public string CheckBoxFileFolderCookies
        {
            get { return _CheckBoxFileFolderCookies; }
            set
            {
                _CheckBoxFileFolderCookies = value;
                OnPropertyChanged("CheckBoxFileFolderCookies");
            }
        }
        public string CheckBoxRegistryThreat
        {
            get { return _CheckBoxRegistryThreat; }
            set
            {
                _CheckBoxRegistryThreat = value;
                OnPropertyChanged("CheckBoxRegistryThreat");
            }
        }
        public string CheckBoxSystemMemory
        {
            get { return _CheckBoxSystemMemory; }
            set
            {
                _CheckBoxSystemMemory = value;
                OnPropertyChanged("CheckBoxSystemMemory");
            }
        }
        public string CheckBoxStartupThreat
        {
            get { return _CheckBoxStartupThreat; }
            set
            {
                _CheckBoxStartupThreat = value;
                OnPropertyChanged("CheckBoxStartupThreat");
            }
        }
        public string CheckBoxWindowSetting
        {
            get { return _CheckBoxWindowSetting; }
            set
            {
                _CheckBoxWindowSetting = value;
                OnPropertyChanged("CheckBoxWindowSetting");
            }
        }
        public string CheckBoxBrowserSecurity
        {
            get { return _CheckBoxBrowserSecurity; }
            set
            {
                _CheckBoxBrowserSecurity = value;
                OnPropertyChanged("CheckBoxBrowserSecurity");
            }
        }
        /// <summary>
        /// Heading text for the scan-type group, read from "SelectScan_Type"; the scan-type labels
        /// that follow use the prefixes CheckBox and Check, and each is loaded under its own name.
        /// </summary>
        public string SelectScan_Type
        {
            get { return _SelectScan_Type; }
            set
            {
                _SelectScan_Type = value;
                OnPropertyChanged("SelectScan_Type");
            }
        }
        public string CheckBoxQuickScan
        {
            get { return _CheckBoxQuickScan; }
            set
            {
                _CheckBoxQuickScan = value;
                OnPropertyChanged("CheckBoxQuickScan");
            }
        }
        public string CheckDeepScan
        {
            get { return _CheckDeepScan; }
            set
            {
                _CheckDeepScan = value;
                OnPropertyChanged("CheckDeepScan");
            }
        }
        public string CheckCustomScan
        {
            get { return _CheckCustomScan; }
            set
            {
                _CheckCustomScan = value;
                OnPropertyChanged("CheckCustomScan");
            }
        }
        /// <summary>
        /// Label text from the key "ScanLocation"; it is a caption, and this class stores no path
        /// or location value.
        /// </summary>
        public string ScanLocation
        {
            get { return _ScanLocation; }
            set
            {
                _ScanLocation = value;
                OnPropertyChanged("ScanLocation");
            }
        }
        public string Apply
        {
            get { return _Apply; }
            set
            {
                _Apply = value;
                OnPropertyChanged("Apply");
            }
        }
        public string Browse
        {
            get { return _Browse; }
            set
            {
                _Browse = value;
                OnPropertyChanged("Browse");
            }
        }
        public string Remove
        {
            get { return _Remove; }
            set
            {
                _Remove = value;
                OnPropertyChanged("Remove");
            }
        }
        public string ScheduleSetting
        {
            get { return _ScheduleSetting; }
            set
            {
                _ScheduleSetting = value;
                OnPropertyChanged("ScheduleSetting");
            }
        }
        public string SelectSchedule
        {
            get { return _SelectSchedule; }
            set
            {
                _SelectSchedule = value;
                OnPropertyChanged("SelectSchedule");
            }
        }

        public string ScheduleType
        {
            get { return _ScheduleType; }
            set
            {
                _ScheduleType = value;
                OnPropertyChanged("ScheduleType");
            }
        }
        /// <summary>
        /// The ReadioButton prefix appears in the property names and the resource keys alike, so
        /// any spelling change must be made in both places or the lookup key changes.
        /// </summary>
        public string ReadioButtonRunOnce
        {
            get { return _ReadioButtonRunOnce; }
            set
            {
                _ReadioButtonRunOnce = value;
                OnPropertyChanged("ReadioButtonRunOnce");
            }
        }
        public string ReadioButtonDaily
        {
            get { return _ReadioButtonDaily; }
            set
            {
                _ReadioButtonDaily = value;
                OnPropertyChanged("ReadioButtonDaily");
            }
        }

        public string ReadioButtonWeekly
        {
            get { return _ReadioButtonWeekly; }
            set
            {
                _ReadioButtonWeekly = value;
                OnPropertyChanged("ReadioButtonWeekly");
            }
        }

        public string ReadioButtonNone
        {
            get { return _ReadioButtonNone; }
            set
            {
                _ReadioButtonNone = value;
                OnPropertyChanged("ReadioButtonNone");
            }
        }
        /// <summary>
        /// First of seven weekday labels, Monday through Sunday, each loaded under its own property
        /// name in weekday order.
        /// </summary>
        public string CheckBoxMonday
        {
            get { return _CheckBoxMonday; }
            set
            {
                _CheckBoxMonday = value;
                OnPropertyChanged("CheckBoxMonday");
            }
        }
        public string CheckBoxTuesday
        {
            get { return _CheckBoxTuesday; }
            set
            {
                _CheckBoxTuesday = value;
                OnPropertyChanged("CheckBoxTuesday");
            }
        }
        public string CheckBoxWednesday
        {
            get { return _CheckBoxWednesday; }
            set
            {
                _CheckBoxWednesday = value;
                OnPropertyChanged("CheckBoxWednesday");
            }
        }
        public string CheckBoxThursday
        {
            get { return _CheckBoxThursday; }
            set
            {
                _CheckBoxThursday = value;
                OnPropertyChanged("CheckBoxThursday");
            }
        }
        public string CheckBoxFriday
        {
            get { return _CheckBoxFriday; }
            set
            {
                _CheckBoxFriday = value;
                OnPropertyChanged("CheckBoxFriday");
            }
        }
        public string CheckBoxSaturday
        {
            get { return _CheckBoxSaturday; }
            set
            {
                _CheckBoxSaturday = value;
                OnPropertyChanged("CheckBoxSaturday");
            }
        }
        public string CheckBoxSunday
        {
            get { return _CheckBoxSunday; }
            set
            {
                _CheckBoxSunday = value;
                OnPropertyChanged("CheckBoxSunday");
            }
        }

        public string SelectTheDate
        {
            get { return _SelectTheDate; }
            set
            {
                _SelectTheDate = value;
                OnPropertyChanged("SelectTheDate");
            }
        }
        /// <summary>
        /// String label read from "DateEnable"; it is a string rather than a bool, so it carries
        /// text, not an on/off state.
        /// </summary>
        public string DateEnable
        {
            get { return _DateEnable; }
            set
            {
                _DateEnable = value;
                OnPropertyChanged("DateEnable");
            }
        }
        /// <summary>
        /// LoadLanguageStrings skips this property, so it keeps its value across reloads of the
        /// labels; it starts as null.
        /// </summary>
        public string DateValue
        {
            get { return _DateValue; }
            set
            {
                _DateValue = value;
                OnPropertyChanged("DateValue");
            }
        }
        public string TimeEnable
        {
            get { return _TimeEnable; }
            set
            {
                _TimeEnable = value;
                OnPropertyChanged("TimeEnable");
            }
        }
        /// <summary>
        /// Holds a DateTime rather than text; because LoadLanguageStrings does not touch it,
        /// changing the language never resets the chosen time.
        /// </summary>
        public DateTime TimeValue
        {
            get { return _TimeValue; }
            set
            {
                _TimeValue = value;
                OnPropertyChanged("TimeValue");
            }
        }
        /// <summary>
        /// Label from "NextSchedule"; the class computes no schedule itself, it only stores the
        /// text supplied by StringLoader.
        /// </summary>
        public string NextSchedule
        {
            get { return _NextSchedule; }
            set
            {
                _NextSchedule = value;
                OnPropertyChanged("NextSchedule");
            }
        }

        public string NotScheduleSet
        {
            get { return _NotScheduleSet; }
            set
            {
                _NotScheduleSet = value;
                OnPropertyChanged("NotScheduleSet");
            }
        }

        /// <summary>
        /// Declared here, but LoadLanguageStrings assigns it earlier, between ScanLocation and
        /// Apply; the order of assignments only changes the order in which notifications are
        /// raised.
        /// </summary>
        public string StartScan
        {
            get { return _StartScan; }
            set
            {
                _StartScan = value;
                OnPropertyChanged("StartScan");
            }
        }
        public string SaveSchedule
        {
            get { return _SaveSchedule; }
            set
            {
                _SaveSchedule = value;
                OnPropertyChanged("SaveSchedule");
            }
        }
        /// <summary>
        /// Label for the log section, read from "LogSetting"; the column captions below are loaded
        /// under their own names.
        /// </summary>
        public string LogSetting
        {
            get { return _LogSetting; }
            set
            {
                _LogSetting = value;
                OnPropertyChanged("LogSetting");
            }
        }
        public string Scan_Date
        {
            get { return _Scan_Date; }
            set
            {
                _Scan_Date = value;
                OnPropertyChanged("Scan_Date");
            }
        }
        public string Item_Found
        {
            get { return _Item_Found; }
            set
            {
                _Item_Found = value;
                OnPropertyChanged("Item_Found");
            }
        }
        public string Item_Cleaned
        {
            get { return _Item_Cleaned; }
            set
            {
                _Item_Cleaned = value;
                OnPropertyChanged("Item_Cleaned");
            }
        }
        public string View_Log
        {
            get { return _View_Log; }
            set
            {
                _View_Log = value;
                OnPropertyChanged("View_Log");
            }
        }
        public string Delete
        {
            get { return _Delete; }
            set
            {
                _Delete = value;
                OnPropertyChanged("Delete");
            }
        }
        /// <summary>
        /// Caption for the update section from "UpdateSetting"; each value in this group is display
        /// text, not a flag.
        /// </summary>
        public string UpdateSetting
        {
            get { return _UpdateSetting; }
            set
            {
                _UpdateSetting = value;
                OnPropertyChanged("UpdateSetting");
            }
        }
        public string Configure_your
        {
            get { return _Configure_your; }
            set
            {
                _Configure_your = value;
                OnPropertyChanged("Configure_your");
            }
        }
        public string CheckBoxAutomaticUpdate
        {
            get { return _CheckBoxAutomaticUpdate; }
            set
            {
                _CheckBoxAutomaticUpdate = value;
                OnPropertyChanged("CheckBoxAutomaticUpdate");
            }
        }
        public string Update_Now
        {
            get { return _Update_Now; }
            set
            {
                _Update_Now = value;
                OnPropertyChanged("Update_Now");
            }
        }
        public string Internet_Setting
        {
            get { return _Internet_Setting; }
            set
            {
                _Internet_Setting = value;
                OnPropertyChanged("Internet_Setting");
            }
        }
        public string CheckBoxDetectInternetSetting
        {
            get { return _CheckBoxDetectInternetSetting; }
            set
            {
                _CheckBoxDetectInternetSetting = value;
                OnPropertyChanged("CheckBoxDetectInternetSetting");
            }
        }
        public string CheckBoxProxySetting
        {
            get { return _CheckBoxProxySetting; }
            set
            {
                _CheckBoxProxySetting = value;
                OnPropertyChanged("CheckBoxProxySetting");
            }
        }
        /// <summary>
        /// Only assigned from StringLoader.GetString("Proxy") within this class, so it carries
        /// label text rather than a proxy address.
        /// </summary>
        public string Proxy
        {
            get { return _Proxy; }
            set
            {
                _Proxy = value;
                OnPropertyChanged("Proxy");
            }
        }
        /// <summary>
        /// Typed as string and loaded from the key "Port", so it stores caption text; no numeric
        /// parsing or range check happens here.
        /// </summary>
        public string Port
        {
            get { return _Port; }
            set
            {
                _Port = value;
                OnPropertyChanged("Port");
            }
        }
        public string Authentication
        {
            get { return _Authentication; }
            set
            {
                _Authentication = value;
                OnPropertyChanged("Authentication");
            }
        }
        public string UserName
        {
            get { return _UserName; }
            set
            {
                _UserName = value;
                OnPropertyChanged("UserName");
            }
        }
        /// <summary>
        /// Last property; like the others it stores whatever GetString returns for its key and
        /// notifies under its own name.
        /// </summary>
        public string Password
        {
            get { return _Password; }
            set
            {
                _Password = value;
                OnPropertyChanged("Password");
            }
        }

        /// <summary>
        /// Loads the labels before building the language list; the order matters only in that
        /// LangCollection is still null while the labels load.
        /// </summary>
        public SettingsModel()
        {
            // LoadLanguageStrings catches its own exceptions, so this outer handler only sees
            // something that escapes that inner catch block.
            try
            {
                LoadLanguageStrings();
            }
            catch (Exception E)
            {
                // Logs the exception and carries on, so the constructor still goes on to build the
                // language list.
                GlobalObjects.AppLogger.LogException("Error On Im Trying Load", E);
            }

            // A new list is created on every construction; nothing from an earlier instance is
            // reused.
            LangCollection = new List<Model.Common.CountryNameModel>();
            // All is used as a loop: it stops at the first false from its predicate, so the lambda
            // returns true to visit every entry. This step sits outside any try, so an exception
            // here propagates out of the constructor. An empty LsLanguageSettings leaves
            // LangCollection empty.
            GlobalObjects.GENERAL_SETTINGS.LsLanguageSettings.All(X =>
            {
                // Copies three values from each language setting: the language id converted to
                // int, the icon path and the full name; entries keep the source order, so three
                // settings yield a list of three items in the same order.
                LangCollection.Add(new Model.Common.CountryNameModel
                {
                    ID = (int)X.eLangId,
                    CountryLogo = X.sLangIconPath,
                    CountryName = X.FullName
                });
                // Returning false here would end the loop after the first entry, leaving
                // LangCollection with at most one item.
                return true;
            });
        }
        /// <summary>
        /// Reads every label from StringLoader.GetString, using a key spelled exactly like the
        /// target property, and assigns it through the property setter so each change is announced.
        /// It is internal, so code elsewhere in the assembly can call it again; each call reassigns
        /// and re-notifies every loaded label.
        /// </summary>
        internal void LoadLanguageStrings()
        {
            // One try wraps all assignments: if a lookup throws, labels earlier in the list keep
            // their new text, later ones keep their previous values, and the error is logged
            // instead of rethrown.
            try
            {
                // Sixty-seven labels are assigned in sequence from here; TitleHead,
                // TitleDescription, DateValue, TimeValue, LangIndex and LangCollection are left
                // untouched.
                GeneralSetting = StringLoader.GetString("GeneralSetting");
                Startup = StringLoader.GetString("Startup");
                CheckBoxStart_Window = StringLoader.GetString("CheckBoxStart_Window");
                CheckBoxCloseOnExist = StringLoader.GetString("CheckBoxCloseOnExist");
                CheckBoxAutoLaunch = StringLoader.GetString("CheckBoxAutoLaunch");
                Customize_Your = StringLoader.GetString("Customize_Your");
                CheckBoxScanCompressFile = StringLoader.GetString("CheckBoxScanCompressFile");
                CheckBoxFileTypeHelper = StringLoader.GetString("CheckBoxFileTypeHelper");
                Language = StringLoader.GetString("Language");
                Set_Search_Engine = StringLoader.GetString("Set_Search_Engine");
                Save = StringLoader.GetString("Save");
                ScanAreaSetting= StringLoader.GetString("ScanAreaSetting");
                ScanSetting= StringLoader.GetString("ScanSetting");
                Plsease_Select = StringLoader.GetString("Plsease_Select");
                CheckBoxFileFolderCookies = StringLoader.GetString("CheckBoxFileFolderCookies");
                CheckBoxRegistryThreat = StringLoader.GetString("CheckBoxRegistryThreat");
                CheckBoxSystemMemory = StringLoader.GetString("CheckBoxSystemMemory");
                CheckBoxStartupThreat = StringLoader.GetString("CheckBoxStartupThreat");
                CheckBoxWindowSetting = StringLoader.GetString("CheckBoxWindowSetting");
                CheckBoxBrowserSecurity = StringLoader.GetString("CheckBoxBrowserSecurity");
                SelectScan_Type = StringLoader.GetString("SelectScan_Type");
                CheckBoxQuickScan = StringLoader.GetString("CheckBoxQuickScan");
                CheckDeepScan = StringLoader.GetString("CheckDeepScan");
                CheckCustomScan = StringLoader.GetString("CheckCustomScan");
                ScanLocation = StringLoader.GetString("ScanLocation");
                // StartScan is assigned here rather than in declaration order; moving it changes
                // only when its notification is raised.
                StartScan = StringLoader.GetString("StartScan");
                Apply = StringLoader.GetString("Apply");
                Browse = StringLoader.GetString("Browse");
                Remove = StringLoader.GetString("Remove");
                ScheduleSetting = StringLoader.GetString("ScheduleSetting");
                SelectSchedule = StringLoader.GetString("SelectSchedule");
                ScheduleType = StringLoader.GetString("ScheduleType");
                ReadioButtonRunOnce = StringLoader.GetString("ReadioButtonRunOnce");
                ReadioButtonDaily = StringLoader.GetString("ReadioButtonDaily");
                ReadioButtonWeekly = StringLoader.GetString("ReadioButtonWeekly");
                ReadioButtonNone = StringLoader.GetString("ReadioButtonNone");
                CheckBoxMonday = StringLoader.GetString("CheckBoxMonday");
                CheckBoxTuesday = StringLoader.GetString("CheckBoxTuesday");
                CheckBoxWednesday = StringLoader.GetString("CheckBoxWednesday");
                CheckBoxThursday = StringLoader.GetString("CheckBoxThursday");
                CheckBoxFriday = StringLoader.GetString("CheckBoxFriday");
                CheckBoxSaturday = StringLoader.GetString("CheckBoxSaturday");
                CheckBoxSunday = StringLoader.GetString("CheckBoxSunday");
                SelectTheDate = StringLoader.GetString("SelectTheDate");
                DateEnable = StringLoader.GetString("DateEnable");
                // DateValue is skipped between DateEnable and TimeEnable, and TimeValue after it,
                // so reloading the labels keeps any date or time already stored.
                TimeEnable = StringLoader.GetString("TimeEnable");
                NextSchedule = StringLoader.GetString("NextSchedule");
                NotScheduleSet= StringLoader.GetString("NotScheduleSet");
                SaveSchedule = StringLoader.GetString("SaveSchedule");
                LogSetting = StringLoader.GetString("LogSetting");
                Scan_Date= StringLoader.GetString("Scan_Date");
                Item_Found = StringLoader.GetString("Item_Found");
                Item_Cleaned = StringLoader.GetString("Item_Cleaned");
                View_Log = StringLoader.GetString("View_Log");
                Delete = StringLoader.GetString("Delete");
                UpdateSetting = StringLoader.GetString("UpdateSetting");
                Configure_your = StringLoader.GetString("Configure_your");
                CheckBoxAutomaticUpdate = StringLoader.GetString("CheckBoxAutomaticUpdate");
                Update_Now = StringLoader.GetString("Update_Now");
                Internet_Setting = StringLoader.GetString("Internet_Setting");
                CheckBoxDetectInternetSetting = StringLoader.GetString("CheckBoxDetectInternetSetting");
                CheckBoxProxySetting = StringLoader.GetString("CheckBoxProxySetting");
                Proxy = StringLoader.GetString("Proxy");
                Port = StringLoader.GetString("Port");
                Authentication = StringLoader.GetString("Authentication");
                UserName = StringLoader.GetString("UserName");
                // Final assignment; if it completes, all sixty-seven labels have been reassigned
                // and notified in this call.
                Password = StringLoader.GetString("Password");
            }
            catch (Exception E)
            {
                // Logs the failure with its own message and returns normally, so callers,
                // including the constructor, cannot tell from the result that some labels were not
                // updated.
                GlobalObjects.AppLogger.LogException("Error on LoadLanguageStrings", E);
            }
        }
    }
}
