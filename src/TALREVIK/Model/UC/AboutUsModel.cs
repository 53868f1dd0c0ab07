using System;
using TALREVIK.ViewModel.Utils;
using BelbeRio.Base;

namespace TALREVIK.Model.UC
{
    /// <summary>
    /// Texts of the About page (product name, version, maker) in the current language.
    /// </summary>
    public class AboutUsModel : BaseNotifyViewModel
    {
        private string _AppName;
        public string AppName
        {
            get { return _AppName; }
            set { _AppName = value; OnPropertyChanged("AppName"); }
        }

        private string _AppVersion;
        public string AppVersion
        {
            get { return _AppVersion; }
            set { _AppVersion = value; OnPropertyChanged("AppVersion"); }
        }

        private string _AppWebSite;
        public string AppWebSite
        {
            get { return _AppWebSite; }
            set { _AppWebSite = value; OnPropertyChanged("AppWebSite"); }
        }

        private string _Processor;
        public string Processor
        {
            get { return _Processor; }
            set { _Processor = value; OnPropertyChanged("Processor"); }
        }

        private string _PhysicalRAM;
        public string PhysicalRAM
        {
            get { return _PhysicalRAM; }
            set { _PhysicalRAM = value; OnPropertyChanged("PhysicalRAM"); }
        }

        public AboutUsModel()
        {
            LoadLanguageStrings();
        }

        internal void LoadLanguageStrings()
        {
            try
            {
                AppName = GlobalObjects.GetProductNameDesc();
                AppVersion = string.Format(StringLoader.GetString("APP_VERSION"), GlobalObjects.GetApplicationVersion());
                AppWebSite = GlobalObjects.GetCompanyName();
                Processor = StringLoader.GetString("Processor");
                PhysicalRAM = StringLoader.GetString("str_physicalRAM");
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("AboutUsModel => LoadLanguageStrings Exception", ex);
            }
        }
    }
}
