/*
 * Backs the main window with bindable captions and state: each settable property stores its value
 * and raises change notification through the base class so bound controls refresh. The constructor
 * first loads localized captions via LoadLanguageStrings, then builds LangCollection with one
 * CountryNameModel per configured language setting. Failures in either step are logged and
 * swallowed, so construction does not fail because of them, though some captions or languages may
 * be missing.
 */
using System;
using TALREVIK.ViewModel.Utils;
using BelbeRio.Base;
using System.Collections.Generic;
using System.Linq;
using TALREVIK.Model.Common;

namespace TALREVIK.Model.FRMS
{
    public class MainWindowModel : BaseNotifyViewModel
    {
        /// <summary>
        /// Backing list for LangCollection, in the same order as the language settings it is built
        /// from.
        /// </summary>
        List<CountryNameModel> bdd;
        private int _LangIndex;
        private string testMessage;
        private string _AppVersion;
        private string _AppWebSite;
        private string _AppName;         
        private string _Overview;
        private string _Scan;
        private string _Quarantine;
        private string _Privacy;         
        private string _Settings;
        private string _Activate;
        private string _About_us;
        private string _Help;
        private string _CountryImage;
        private string _CountryName;
        private string _Id;
        #region Properties

        /// <summary>
        /// A plain List, so entries added after a view has bound to it raise no collection-change
        /// events, and this setter raises no property-change notification either.
        /// </summary>
        public List<CountryNameModel> LangCollection
        {
            get
            {
                return this.bdd;
            }
            set
            {
                this.bdd = value;
            }
        }
        public int LangIndex
        {
            get
            {
                return _LangIndex;
            }
            set
            {
                _LangIndex = value;
                OnPropertyChanged("LangCollection");
            }
        }

        /// <summary>What the engine is doing, as the main window shows it (e.g. stopping a driver install).</summary>
        public cUIEnum.eMainEngineState EngineState
        {
            get
            {
                return _EngineState;
            }
            set
            {
                _EngineState = value;
                OnPropertyChanged("EngineState");
            }
        }
        private cUIEnum.eMainEngineState _EngineState;

        public string TestMessage
        {
            get
            {
                return testMessage;
            }
            set
            {
                testMessage = value;
                OnPropertyChanged("TestMessage");
            }
        }

        public string AppVersion
        {
            get
            {
                return _AppVersion;
            }
            set
            {
                _AppVersion = value;
                OnPropertyChanged("AppVersion");
            }
        }
        public string AppWebSite
        {
            get
            {
                return _AppWebSite;
            }
            set
            {
                _AppWebSite = value;
                OnPropertyChanged("AppWebSite");
            }
        }
        public string AppName
        {
            get
            {
                return _AppName;
            }
            set
            {
                _AppName = value;
                OnPropertyChanged("AppName");
            }
        }
        public string Overview
        {
            get
            {
                return _Overview;
            }
            set
            {
                _Overview = value;
                OnPropertyChanged("Overview");
            }
        }
        public string Scan
        {
            get
            {
                return _Scan;
            }
            set
            {
                _Scan = value;
                OnPropertyChanged("Scan");
            }
        }
        public string Quarantine
        {
            get
            {
                return _Quarantine;
            }
            set
            {
                _Quarantine = value;
                OnPropertyChanged("Quarantine");
            }
        }
        public string Privacy
        {
            get
            {
                return _Privacy;
            }
            set
            {
                _Privacy = value;
                OnPropertyChanged("Privacy");
            }
        }
        public string Settings
        {
            get
            {
                return _Settings;
            }
            set
            {
                _Settings = value;
                OnPropertyChanged("Settings");
            }
        }
        public string Activate
        {
            get
            {
                return _Activate;
            }
            set
            {
                _Activate = value;
                OnPropertyChanged("Activate");
            }
        }
        public string About_us
        {
            get
            {
                return _About_us;
            }
            set
            {
                _About_us = value;
                OnPropertyChanged("About_us");
            }
        }
        public string Help
        {
            get
            {
                return _Help;
            }
            set
            {
                _Help = value;
                OnPropertyChanged("Help");
            }
        }
        public string CountryImage
        {
            get
            {
                return _CountryImage;
            }
            set
            {
                _CountryImage = value;
                OnPropertyChanged("CountryImage");
            }
        }
        public string CountryName
        {
            get
            {
                return _CountryName;
            }
            set
            {
                _CountryName = value;
                OnPropertyChanged("CountryName");
            }
        }
        public string Id
        {
            get
            {
                return _Id;
            }
            set
            {
                _Id = value;
                OnPropertyChanged("Id");
            }
        }

        /// <summary>
        /// Only writes through bIsButton_Selection_Colour raise a change notification; assigning
        /// this public field directly does not.
        /// </summary>
        public bool _bIsButton_Selection_Colour;
        public bool bIsButton_Selection_Colour
        {
            get
            {
                return _bIsButton_Selection_Colour;
            }
            set
            {
                _bIsButton_Selection_Colour = value;
                OnPropertyChanged("bIsButton_Selection_Colour");
            }
        }
        #endregion

        /// <summary>
        /// Captions are loaded before the language list is built, so a failure while building the
        /// list cannot leave the captions unset.
        /// </summary>
        public MainWindowModel()
        {
            try
            {
                LoadLanguageStrings();
                // Assigned before the settings are read, so if reading them throws, the property
                // still holds a list rather than null, keeping whatever entries were added before
                // the exception.
                LangCollection = new List<CountryNameModel>();
                // All serves as a loop here: it stops at the first false, and the lambda always
                // returns true, so every language setting is visited. For example, a setting whose
                // eLangId has value 2 becomes an entry with ID 2, its icon path as CountryLogo and
                // its FullName as CountryName.
                GlobalObjects.GENERAL_SETTINGS.LsLanguageSettings.All(X =>
                {
                    LangCollection.Add(new CountryNameModel
                    {
                        ID = (int)X.eLangId,
                        CountryLogo = X.sLangIconPath,
                        CountryName = X.FullName,
                    });
                    return true;
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("CMainWindowModel Exception", ex);
            }
        }

        /// <summary>
        /// Sets eight captions from the string resources and GlobalObjects; Quarantine, Privacy and
        /// About_us are not set here. Because each setter raises a notification, calling this again
        /// refreshes the bound captions it covers.
        /// </summary>
        internal void LoadLanguageStrings()
        {
            try
            {
                AppName = GlobalObjects.GetProductNameDesc();
                Overview = StringLoader.GetString("OVERVIEW");
                Scan = StringLoader.GetString("SCAN");
                Settings = StringLoader.GetString("SETTINGS");
                Help = StringLoader.GetString("HELP");
                Activate = StringLoader.GetString("ACTIVATE");
                // The APP_VERSION resource is used as a composite format string with the version
                // as argument {0}; if it references a higher index, string.Format throws, the
                // catch logs it, and AppWebSite, set after it, stays unset.
                AppVersion = string.Format(StringLoader.GetString("APP_VERSION"), GlobalObjects.GetApplicationVersion());
                AppWebSite = GlobalObjects.GetCompanyName();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("CMainWindowModel => LoadLanguageStrings Exception", ex);
            }
        }
    }
}
